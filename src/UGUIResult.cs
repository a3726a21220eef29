/*
 * Result panel shown when a level ends. SetDisplay fills the title and content, shows Next only on
 * success, and scales the panel in. Back loads UIHome and Retry reloads Sudoku. Ads asks the
 * AdsManager for a rewarded ad. Next stores the following level number in PlayerPrefs and reloads
 * Sudoku. Share builds a message and sends it through a native iOS function or an Android share
 * intent.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using System.Runtime.InteropServices;

/// <summary>
/// 结果。
/// </summary>
public class UGUIResult : MonoBehaviour
{
	[SerializeField]
	private Image mImage = null;
	[SerializeField]
	private Button mBackButton = null;
	[SerializeField]
	private Button mRetryButton = null;
	[SerializeField]
	private Button mAdsButton = null;
	[SerializeField]
	private Button mNextButton = null;
	[SerializeField]
	private Button mShareButton = null;

	[SerializeField]
	private Text mTitleText = null;
	[SerializeField]
	private Text mContentText = null;

	/// <summary>
	/// "__Internal" binds to a native function linked into the iOS player rather than to a separate
	/// library.
	/// </summary>
	[DllImport("__Internal", EntryPoint = "do_Share")]
	static extern int do_Share(string title, string msg);

	void OnDestroy()
	{
		mImage = null;
		mBackButton = null;
		mRetryButton = null;
		mAdsButton = null;
		mNextButton = null;
		mShareButton = null;
		mTitleText = null;
		mContentText = null;
	}

	void Start ()
	{
	}

	private void OnEnable()
	{
		// Listeners are added on enable and removed on disable, so each button has one handler
		// while the panel is active.
		mBackButton.onClick.AddListener (HandleBackEvent);
		mRetryButton.onClick.AddListener (HandleRetryEvent);
		mAdsButton.onClick.AddListener (HandleAdsEvent);
		mNextButton.onClick.AddListener (HandleNextEvent);
		mShareButton.onClick.AddListener(HandleShareEvent);
	}

	private void OnDisable()
	{
		mBackButton.onClick.RemoveListener (HandleBackEvent);
		mRetryButton.onClick.RemoveListener (HandleRetryEvent);
		mAdsButton.onClick.RemoveListener (HandleAdsEvent);
		mNextButton.onClick.RemoveListener (HandleNextEvent);
		mShareButton.onClick.RemoveListener(HandleShareEvent);
	}

	public void SetDisplay(string strTitle, string strContent, bool bSucc)
	{
        LMMonoSignleton<SoundManager>.GetInstance().PlaySoud(enSound.KEY_SHOW);

        // Scale is reset to zero before activation so the grow tween starts from nothing.
        mImage.transform.localScale = new Vector3 (0f, 0f, 0f);
		mTitleText.text = strTitle;
		mContentText.text = strContent;

		if (bSucc)
		{
			// Next is offered only after a successful result.
			mNextButton.gameObject.SetActive(true);
		}
		else
		{
			mNextButton.gameObject.SetActive(false);
		}

		this.gameObject.SetActive (true);
		mImage.rectTransform.DOScale (new Vector3 (1f, 1f, 1f), 0.25f);
	}

	/// <summary>
	/// 处理返回事件。
	/// </summary>
	private void HandleBackEvent()
	{
        LMMonoSignleton<SoundManager>.GetInstance().PlaySoud(enSound.KEY_BTN_TAP);

        // Loads asynchronously; the panel is not closed first.
        SceneManager.LoadSceneAsync ("UIHome");
	}

	/// <summary>
	/// 处理再来一局事件。
	/// </summary>
	private void HandleRetryEvent()
	{
        LMMonoSignleton<SoundManager>.GetInstance().PlaySoud(enSound.KEY_BTN_TAP);

        SceneManager.LoadSceneAsync ("Sudoku");
	}

	/// <summary>
	/// 处理广告事件。
	/// </summary>
	private void HandleAdsEvent()
	{
        LMMonoSignleton<SoundManager>.GetInstance().PlaySoud(enSound.KEY_BTN_TAP);

        LMMonoSignleton<AdsManager>.GetInstance ().PlayRewardedAds ();
	}

	/// <summary>
	/// 处理下一个关卡。
	/// </summary>
	private void HandleNextEvent()
	{
        LMMonoSignleton<SoundManager>.GetInstance().PlaySoud(enSound.KEY_BTN_TAP);

        // Defaults to 1 when the key is absent. A stored 4 becomes 5 before Sudoku is reloaded.
        int iCurLevel = PlayerPrefs.GetInt ("_CUR_SELECTED_LEVEL_", 1);
		PlayerPrefs.SetInt ("_CUR_SELECTED_LEVEL_", iCurLevel + 1);

		SceneManager.LoadSceneAsync ("Sudoku");
	}

	/// <summary>
	/// 处理分享事件。
	/// </summary>
	private void HandleShareEvent()
	{
        LMMonoSignleton<SoundManager>.GetInstance().PlaySoud(enSound.KEY_BTN_TAP);

        Actor actor = GameManager.GetActor();
		string strShareText = LMMonoSignleton<LocManager>.GetInstance().GetText (enLanguage.KEY_SHARE_TEXT);
		// string.Format fills the localized template's placeholders with the actor's rank and a
		// store link, after a fixed prefix.
		string strMsg = "数独专家 - " + string.Format(strShareText, actor.mRank, "https://www.taptap.com/app/YOUR_APP_ID");

		// iOS shares through the native do_Share.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			do_Share ("Sudoku.io", strMsg);
			return;
		}

		// On every platform other than iOS, this builds a text/plain ACTION_SEND intent with the
		// message and a subject. Each chained Call result is disposed at once to release its Java
		// reference.
		AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");

		intentObject.Call<AndroidJavaObject> ("setAction", intentClass.GetStatic<string> ("ACTION_SEND")).Dispose ();
		intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_TEXT"), strMsg).Dispose ();
		intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_SUBJECT"), "Sudoku.io").Dispose ();
		intentObject.Call<AndroidJavaObject> ("setType", "text/plain").Dispose ();

		AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");

		// Must run before the disposals that follow, which release the activity, the UnityPlayer
		// class, the intent and the Intent class.
		currentActivity.Call ("startActivity", intentObject);

		currentActivity.Dispose ();
		unity.Dispose ();
		intentObject.Dispose ();
		intentClass.Dispose ();
	}
}
