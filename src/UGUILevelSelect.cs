/*
 * Builds the level-selection list on start. It reads the total level count from the lv/lv JSON
 * resource and stores it in PlayerPrefs. It then clears old rows, creates one cell per eight
 * levels, and shifts the content toward the row holding the current level.
 */
using UnityEngine;
using UnityEngine.UI;

public class DownloadLvJson
{
	public string id;
	public string name;
	public string difficulty;
	public string creator;
}
	
public class LvJosn
{
	public int lv_cnt;
}

public class UGUILevelSelect : MonoBehaviour
{	
	[SerializeField]
	private GameObject mRoot;
	[SerializeField]
	private GameObject mCellPrefab;

	private const float mItemHight = 700.0f;
	private const int mItemCnt = 8;

	void Start ()
	{	
		if (!PlayerPrefs.HasKey ("_CUR_LEVEL_")) {
			PlayerPrefs.SetInt ("_CUR_LEVEL_", 1);
		}

		int curMapID = PlayerPrefs.GetInt ("_CUR_LEVEL_", 1);

		Reset ();

		int iMax = 0;
		TextAsset textAsset = Resources.Load ("lv/lv") as TextAsset;
		if (textAsset != null) {			
			LvJosn lvJosn =  JsonUtility.FromJson<LvJosn>(textAsset.text);
			if (lvJosn == null) {
				Debug.LogError ("lvJosn is null !!!");
			}

			iMax = lvJosn.lv_cnt;
			PlayerPrefs.SetInt ("_MAX_LEVEL_NUM_", iMax);
							
			// Ceiling division: 20 levels give (20 + 7) / 8 = 3 cells.
			int max = (iMax + mItemCnt - 1) / mItemCnt;
			for (int i = 0; i < max; i++) {

				GameObject obj			= Instantiate (mCellPrefab);

				if (obj != null) {

					obj.transform.parent 			= mRoot.transform;
					obj.transform.localPosition 	= Vector3.zero;
					obj.transform.localScale 		= new Vector3 (1.0f, 1.0f, 1.0f);

					UGUILevelSelectCell levelSelectCell 		= obj.GetComponent<UGUILevelSelectCell> ();
					if (levelSelectCell != null) {
						for (int j = 0; j < mItemCnt; j++) {
							int index = i * mItemCnt + j;

							// Numbers count down from the top: with 3 cells, cell 0 slot j = 0 is
							// level 24 and cell 2 j = 7 is level 1; levels above iMax get null and
							// are hidden.
							int curLevelNum 	= max * mItemCnt - index;

							string level  = PlayerPrefs.GetString ("_LEVEL_PASS_TIME_" + curLevelNum, string.Empty);

							LevelItemData itemData 		= new LevelItemData ();
							itemData.bPass 				= (curLevelNum < curMapID) ? true : false;
							itemData.iLevelNum 			= curLevelNum;
							itemData.strTime 			= level;
							itemData.iCurLevelNum 		= curMapID;
							// mItemCnt - j - 1 reverses the order inside a cell, so slot 0 gets
							// the lowest number, e.g. level 17 in cell 0.
							levelSelectCell.SetDisplay (mItemCnt-j-1, (curLevelNum <= iMax) ? itemData : null);

						}
					}
				}
			}
		}

		ScrollRect scrollRect = GetComponent<ScrollRect> ();
		if (scrollRect != null) {
			Transform contentTrans = scrollRect.content.transform;
			if (contentTrans != null) {
				// cnt is ceil(curMapID / 8): level 9 gives 2, so the content y drops by one
				// 700-unit step.
				int cnt = curMapID / mItemCnt;
				int remain = curMapID - cnt * mItemCnt;
				if (remain > 0) {
					cnt += 1;
				}
				contentTrans.localPosition = new Vector3 (0.0f, contentTrans.localPosition.y - (cnt - 1) * mItemHight, 0.0f);
			}
		}
	}

	void Reset()
	{
		for(int i=0; i < mRoot.transform.childCount; ++i)
		{			
			// Destroy takes effect at the end of the frame, so childCount and child indexes stay
			// stable through this loop.
			Destroy (mRoot.transform.GetChild (i).gameObject);
		}
	}

	private void OnEnable()
	{
	}

	private void OnDisable()
	{
	}


	private void OnDestroy()
	{
		mRoot 		= null;
		mCellPrefab = null;
	}

}
