/*
 * Display record for one level: passed flag, number, saved time, current level.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelItemData
{
	public bool 		bPass 			= false;
	public int 			iLevelNum;
	public string 		strTime 		= string.Empty;
	public int 			iCurLevelNum 	= 1;
}
