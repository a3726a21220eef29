/*
 * Profile editor scene. It shows the saved background, a nickname field, a head picker and a flag
 * list, and it writes edits to the player Actor on save. Start copies the player's nickname and
 * flag into the UI, then SetData builds one UGUIFlagItem per entry of RankManager.GetFlagList and
 * marks the current flag. Flag clicks reach HandleCellEvent, and the head choice lives in the
 * child UGUIHeadSelect. Save applies the head index, nickname and flag, and both Save and Back
 * load UIRank.
 */
using UnityEngine;
using UnityEngine.UI;
using LMGame;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class UGUIProfile : MonoBehaviour
{
	#region Public Menber
	/// <summary>
	/// Pending flag ID. It is copied from the player in Start, overwritten by clicks, and written
	/// to the Actor only in HandleSaveEvent.
	/// </summary>
	public string mSelectFlagID;
	#endregion

	#region Private Menber
	[SerializeField]
	private Button mBackButton;
	[SerializeField]
	private Button mSaveButton;
	[SerializeField]
	private GameObject mRootObj;
	[SerializeField]
	private GameObject mPrefabItem;
	[SerializeField]
	private UGUIHeadSelect mHeadSelect;
	[SerializeField]
	private InputField mNickNameInputField;
	[SerializeField]
	private Image mBkgImage;

	private List<UGUIFlagItem> mCacheList = new List<UGUIFlagItem>();
	#endregion

	#region Unity Function
	void Start ()
	{
		// With nothing stored the index is 0, so the sprite path becomes bkg/0.
		int iIndex = PlayerPrefs.GetInt ("_BKG_INDEX_", 0);
		mBkgImage.sprite = Resources.Load<Sprite> ("bkg/" + iIndex);

		Actor player = GameManager.GetActor ();
		mNickNameInputField.text = player.mNickName;
		mSelectFlagID = player.mFlag;
		SetData ();
	}

	void OnEnable ()
	{
		// Listeners are added here and removed in OnDisable, so re-enabling never registers them
		// twice.
		mBackButton.onClick.AddListener (HandleBackEvent);
		mSaveButton.onClick.AddListener (HandleSaveEvent);
	}

	void OnDisable ()
	{
		mBackButton.onClick.RemoveListener (HandleBackEvent);
		mSaveButton.onClick.RemoveListener (HandleSaveEvent);
	}

	void OnDestroy()
	{
		mBackButton = null;
		mSaveButton = null;
		mRootObj = null;
		mPrefabItem = null;
		mHeadSelect = null;
		mNickNameInputField = null;
		mBkgImage = null;
	}
	#endregion

	#region Public Function
	private void Reset ()
	{
		for (int i = 0; i < mRootObj.transform.childCount; i++)
		{
			Object.Destroy (mRootObj.transform.GetChild (i).gameObject);
		}
	}
	#endregion

	#region Private Function
	private void SetData ()
	{
		Actor player = GameManager.GetActor ();
		string strFlag = player.mFlag;
		mCacheList.Clear ();

		Reset ();
		List<FlagItem> flagList = LMMonoSignleton<RankManager>.GetInstance ().GetFlagList ();
		int icount = flagList.Count;
		for (int i = 0; i < icount; i++)
		{
			GameObject newObj = GameObject.Instantiate (mPrefabItem);
			if (newObj != null)
			{
				newObj.transform.parent = mRootObj.transform;
				newObj.transform.localPosition = Vector3.zero;
				newObj.transform.localScale = new Vector3 (1, 1, 1);

				UGUIFlagItem item = newObj.GetComponent<UGUIFlagItem> ();
				if (item != null)
				{
					item.SetDisplay (flagList[i], HandleCellEvent);

					// Compares by string value. If no entry matches the player's flag, no item is
					// marked.
					if (strFlag.Equals(flagList[i].mID))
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
	private void HandleCellEvent(string strFlagID)
	{
		LMMonoSignleton<SoundManager>.GetInstance().PlaySoud(enSound.KEY_BTN_TAP);
		for (int i = 0; i < mCacheList.Count; i++)
		{
			// Matches on each item's own mFlagID rather than its position, so items sharing an ID
			// are all marked together.
			if (strFlagID.Equals(mCacheList[i].mFlagID))
			{
				mCacheList[i].Selected (true);
			}
			else
			{
				mCacheList[i].Selected (false);
			}
		}
		mSelectFlagID = strFlagID;
	}

	private void HandleBackEvent()
	{
		LMMonoSignleton<SoundManager>.GetInstance().PlaySoud(enSound.KEY_BTN_TAP);
		// Nothing is written to the Actor here, so pending head, nickname and flag choices are
		// discarded.
		SceneManager.LoadSceneAsync ("UIRank");
	}

	private void HandleSaveEvent()
	{
		LMMonoSignleton<SoundManager>.GetInstance().PlaySoud(enSound.KEY_BTN_TAP);
		int iHeadIndex = mHeadSelect.GetHeadIndex ();
		// Takes the text as typed, so an empty field saves an empty nickname.
		string strNickName = mNickNameInputField.text;

		Actor player = GameManager.GetActor ();
		player.SetHeadIconID (iHeadIndex);
		player.SetNickName (strNickName);
		player.SetFlag (mSelectFlagID);


		SceneManager.LoadSceneAsync ("UIRank");
	}
	#endregion
}
