/*
 * Fills mRootObj with 15 UGUIProfileItem head cells, indexed 0 to 14, and tracks the chosen one.
 * SetData marks the player's current mHeadIconID. Clicks reach HandleCellEvent, which moves the
 * mark and updates mHeadIndex. UGUIProfile reads the choice through GetHeadIndex when saving.
 */
using UnityEngine;
using System.Collections.Generic;

public class UGUIHeadSelect : MonoBehaviour
{
	#region Public Menber
	#endregion

	#region Private Menber

	[SerializeField]
	private GameObject mRootObj;
	[SerializeField]
	private GameObject mPrefabItem;

	private List<UGUIProfileItem> mCacheList = new List<UGUIProfileItem>();
	/// <summary>
	/// Starts as the player's stored index. If that value is outside 0 to 14, no cell is marked,
	/// but GetHeadIndex still returns it until a click.
	/// </summary>
	private int mHeadIndex;
	#endregion

	#region Unity Function
	void Start ()
	{
		SetData ();
	}

	void OnEnable ()
	{
	}

	void OnDisable ()
	{
	}

	void OnDestroy()
	{
		mRootObj = null;
		mPrefabItem = null;
	}
	#endregion

	#region Public Function
	private void Reset ()
	{
		// Object.Destroy takes effect at the end of the frame, so childCount stays fixed during
		// this loop and every existing child is removed.
		for (int i = 0; i < mRootObj.transform.childCount; i++)
		{
			Object.Destroy (mRootObj.transform.GetChild (i).gameObject);
		}
	}


	public int GetHeadIndex()
	{
		return mHeadIndex;
	}
	#endregion

	#region Private Function
	private void SetData ()
	{
		Actor player = GameManager.GetActor ();
		int iSelectIndex = player.mHeadIconID;
		mHeadIndex = iSelectIndex;
		mCacheList.Clear ();

		Reset ();
		// Cell i loads sprite Head/i, so the sprites Head/0 through Head/14 are used.
		int iCount = 15;
		for (int i = 0; i < iCount; i++)
		{
			GameObject newObj = GameObject.Instantiate (mPrefabItem);
			if (newObj != null)
			{
				newObj.transform.parent = mRootObj.transform;
				newObj.transform.localPosition = Vector3.zero;
				newObj.transform.localScale = new Vector3 (1, 1, 1);

				UGUIProfileItem item = newObj.GetComponent<UGUIProfileItem> ();
				if (item != null)
				{
					item.SetDisplay (i, HandleCellEvent);

					if (iSelectIndex == i)
					{
						item.Selected (true);
					}
					else
					{
						item.Selected (false);
					}
					mCacheList.Add (item);
				}
			}
		}
	}
	#endregion

	#region Event Function
	private void HandleCellEvent(int iIndex)
	{
		LMMonoSignleton<SoundManager>.GetInstance().PlaySoud(enSound.KEY_BTN_TAP);


		// Positions in mCacheList match the SetDisplay indices only when every instantiated prefab
		// had a UGUIProfileItem.
		for (int i = 0; i < mCacheList.Count; i++)
		{
			if (i == iIndex)
			{
				mCacheList[i].Selected (true);
			}
			else
			{
				mCacheList[i].Selected (false);
			}
		}
		mHeadIndex = iIndex;
	}
	#endregion
}
