/*
 * Names the four edges of a grid by row and column bounds.
 */
using UnityEngine;

public enum EdgeType
{
	EdgeType_MinRow = 0,
	EdgeType_MaxRow = 1,
	EdgeType_MinCol = 2,
	EdgeType_MaxCol = 3
}
