/*
 * A row of level slots. SetDisplay shows the slot at the given index when it has data, hides it
 * when the data is null, and ignores indexes past the array. ScrollCellIndex numbers eight slots
 * upward from (s_Level_Limit - idx) * 8 + 1, reads each pass time from PlayerPrefs and renames the
 * cell.
 */
using UnityEngine;

public class UGUILevelSelectCell : MonoBehaviour
{
	[SerializeField]
	UGUILevelSelectItem[] 		mItemArray;

	void Start()
	{		
	}

	private void OnEnable()
	{
	}

	private void OnDisable()
	{
	}


	private void OnDestroy()
	{
		for (int i = 0; i < mItemArray.Length; i++) {
			mItemArray [i] = null;
		}
		mItemArray = null;
	}
	
	public void SetDisplay(int iIndex, LevelItemData levelItem)
	{
		if (iIndex < mItemArray.Length) {
			// 没有数据的格子（最上面一格里超出关卡数的）隐藏
			mItemArray [iIndex].gameObject.SetActive (levelItem != null);
			if (levelItem != null) {
				mItemArray [iIndex].SetDisplay (levelItem);
			}
		}
	}

	void ScrollCellIndex(int idx)
	{
		// With idx 9998 and limit 9999, the base is 8, so the slots show levels 9 to 16.
		int iMaxIndex		= UGUIConfig.s_Level_Limit - idx;
		int curBaseNum 		= iMaxIndex * 8;

		int curMapID = PlayerPrefs.GetInt ("_CUR_LEVEL_", 1);
		for (int i = 0; i < 8; ++i) {
			int curLevelNum = curBaseNum + i + 1;
					
			string level  = PlayerPrefs.GetString ("_LEVEL_PASS_TIME_" + curLevelNum, string.Empty);

			LevelItemData itemData 	= new LevelItemData ();
			itemData.bPass 			= (curLevelNum < curMapID) ? true : false;
			itemData.iLevelNum 		= curLevelNum;
			itemData.strTime 		= level;
			itemData.iCurLevelNum 	= curMapID;
			SetDisplay (i, itemData);


		}
		gameObject.name 	= "Cell " + idx.ToString ();
	}
}
