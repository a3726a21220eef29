/*
 * Static grid size and level-limit settings; UGUILevelSelectCell reads s_Level_Limit to number its
 * slots.
 */
using UnityEngine;

public class UGUIConfig {
	public static int s_DrawMap_Row		= 9;
	public static int s_DrawMap_Col		= 9;

	public static int s_Level_Limit		= 9999;

}
