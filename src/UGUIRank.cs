/*
 * Ranking scene. Start shows the saved background and the player's head, flag, nickname, score and
 * rank, then SetData fills mRootObj with one UGUIRankItem per entry of RankManager.GetRankList.
 * Back returns to UIHome and the edit button opens UIProfile. Both buttons in UIProfile load this
 * scene again, so Start re-reads the updated Actor.
 */
using UnityEngine;
using UnityEngine.UI;
using LMGame;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class UGUIRank : MonoBehaviour
{
	#region Public Menber
	#endregion

	#region Private Menber
	[SerializeField]
	private Button mBackButton;
	[SerializeField]
	private Button mEditorButton;
	[SerializeField]
	private GameObject mRootObj;
	[SerializeField]
	private GameObject mPrefabItem;

	[SerializeField] 
	private Image mHeadImage;
	[SerializeField] 
	private Image mFlagImage;
	[SerializeField] 
	private Text mNickNameText;
	[SerializeField] 
	private Text mRankText;
	[SerializeField] 
	private Text mScoreText;
	[SerializeField]
	private Image mBkgImage;
	#endregion

	#region Unity Function
	void Start ()
	{
		int iIndex = PlayerPrefs.GetInt ("_BKG_INDEX_", 0);
		mBkgImage.sprite = Resources.Load<Sprite> ("bkg/" + iIndex);

		Actor player = GameManager.GetActor ();
		// Head sprites are keyed by the numeric head index, the same Head/<index> path
		// UGUIProfileItem uses.
		Sprite headSprite = Resources.Load<Sprite> ("Head/" + player.mHeadIconID);
		mHeadImage.sprite = headSprite;

		// The flag path is the flag ID plus @3x, so flag ID X loads Flag/X@3x. UGUIRankItem uses
		// the same rule.
		Sprite flagSprite = Resources.Load<Sprite> ("Flag/" + player.mFlag + "@3x");
		mFlagImage.sprite = flagSprite;

		mNickNameText.text = player.mNickName;
		mScoreText.text = player.mScore.ToString ();
		// Rank gets a leading #, so 7 shows as #7.
		mRankText.text = "#" + player.mRank.ToString ();

		SetData ();
	}

	void OnEnable ()
	{
		// Paired with the removals in OnDisable, so each handler is registered at most once while
		// the object is enabled.
		mBackButton.onClick.AddListener (HandleBackEvent);
		mEditorButton.onClick.AddListener(HandleEditorEvent);
	}

	void OnDisable ()
	{
		mBackButton.onClick.RemoveListener (HandleBackEvent);
		mEditorButton.onClick.RemoveListener(HandleEditorEvent);
	}

	void OnDestroy()
	{
		mBackButton = null;
		mEditorButton = null;
		mRootObj = null;
		mPrefabItem = null;

		mHeadImage = null;
		mFlagImage = null;
		mNickNameText = null;
		mRankText = null;
		mScoreText = null;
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
		// Clears existing rows first, so rebuilding does not leave duplicate entries.
		Reset ();
		List<RKItem> rankList = LMMonoSignleton<RankManager> .GetInstance().GetRankList ();
		int icount = rankList.Count;
		for (int i = 0; i < icount; i++)
		{
			GameObject newObj = GameObject.Instantiate (mPrefabItem);
			if (newObj != null)
			{
				newObj.transform.parent = mRootObj.transform;
				newObj.transform.localPosition = Vector3.zero;
				newObj.transform.localScale = new Vector3 (1, 1, 1);

				UGUIRankItem icon = newObj.GetComponent<UGUIRankItem> ();
				if (icon != null)
				{
					// Positions are 1-based and follow the list order from GetRankList, so entry 0
					// is shown as 1.
					icon.SetDisplay (i + 1 , rankList[i]);
				}
			}
		}
	}
	#endregion

	#region Event Function
	private void HandleBackEvent()
	{
		LMMonoSignleton<SoundManager>.GetInstance().PlaySoud(enSound.KEY_BTN_TAP);
		SceneManager.LoadSceneAsync ("UIHome");
	}

	private void HandleEditorEvent()
	{
		LMMonoSignleton<SoundManager>.GetInstance().PlaySoud(enSound.KEY_BTN_TAP);
		SceneManager.LoadSceneAsync ("UIProfile");
	}
	#endregion
}
