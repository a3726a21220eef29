/*
 * Kinds of start menu entries, numbered from zero in declared order.
 */
using UnityEngine;

public enum enGameMenuItemType
{
	Deafult,
	StartGame,
	Info,
	Setting,
	Evaluate, 
	Rank,
	Achievement,
	Shop
}
