/*
 * An LMMonoSignleton subclass that adds no fields or methods of its own.
 */
using UnityEngine;

public class GiftTimeTracker : LMMonoSignleton<GiftTimeTracker>
{
}
