/*
 * Shows one downloaded user level in a list and starts it on click. SetDisplay copies the creator
 * name, the flag sprite loaded from Resources under Flag/, and the pass time, then sets the
 * background color and playability by comparing the level's index with the player's current
 * user-level index. A click on an entry whose index is at or below that index plays a tap sound,
 * stores the index in PlayerPrefs under _CUR_SELECTED_USER_LEVEL_ and loads the Level scene
 * asynchronously.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DownloadItemData
{
	public string strFlag;
	public string strName;
	public int iCurUserLevelIndex;
	public int iLevelIndex;
	public string strTime;
}

public class UGUIDownloadItem : MonoBehaviour
{
	[SerializeField]
	private Image 		mFlagImage;
	[SerializeField]
	private Text 		mNameText;
	[SerializeField]
	private Text 		mPassTimeText;

	private Image 		mBkgImage;
	private Button 		mBkgButton;

	private int 		mID;
	private bool 		mCanPlay;

	private void Start()
	{
		if (mBkgImage == null) {
			mBkgImage = GetComponent<Image> ();
		}
		if (mBkgButton == null) {
			mBkgButton = GetComponent<Button> ();
		}
	}

	private void OnEnable()
	{
		// OnEnable can run before Start, so the Button is fetched here as well before the listener
		// is added.
		if (mBkgButton == null) {
			mBkgButton = GetComponent<Button> ();
		}
		mBkgButton.onClick.AddListener (HandleItemEvent);
	}

	private void OnDisable()
	{
		mBkgButton.onClick.RemoveListener (HandleItemEvent);
	}

	private void OnDestroy()
	{
		mFlagImage 		= null;
		mNameText 		= null;
		mPassTimeText 	= null;
	}


	public void SetDisplay(DownloadItemData itemData)
	{
		if (mBkgImage == null) {
			mBkgImage = GetComponent<Image> ();
		}
		if (mBkgButton == null) {
			mBkgButton = GetComponent<Button> ();
		}

		mID 			= itemData.iLevelIndex;
		mCanPlay 		= (itemData.iLevelIndex <= itemData.iCurUserLevelIndex) ? true : false;

		// Below the current index the level is passed and its time shown; equal means the next
		// level, still playable; above is locked and not playable.
		if (itemData.iLevelIndex < itemData.iCurUserLevelIndex) {
			mPassTimeText.gameObject.SetActive (true);
			mBkgImage.color			= new Color(119.0f/255.0f, 120.0f/255.0f, 242.0f/255.0f, 1.0f);
		} else if (itemData.iLevelIndex == itemData.iCurUserLevelIndex) {
			mPassTimeText.gameObject.SetActive (false);
			mBkgImage.color			= new Color(125.0f/255.0f, 244.0f/255.0f, 175.0f/255.0f, 1.0f);
		} else {
			mBkgImage.color			= new Color(64.0f/255.0f, 64.0f/255.0f, 92.0f/255.0f, 1.0f);
			mPassTimeText.gameObject.SetActive (false);
		}
		mNameText.text			= "作者：" + itemData.strName;

		Sprite flagSpriteTex 	= Resources.Load<Sprite> ("Flag/" + itemData.strFlag + "@3x");
		mFlagImage.sprite		= flagSpriteTex;
		mPassTimeText.text		= itemData.strTime;
	}

	private void HandleItemEvent()
	{
		if (mCanPlay) {
			LMMonoSignleton<SoundManager>.GetInstance().PlaySoud(enSound.KEY_BTN_TAP);
			PlayerPrefs.SetInt("_CUR_SELECTED_USER_LEVEL_", mID);
			SceneManager.LoadSceneAsync("Level");
		}
	}

}
