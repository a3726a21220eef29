/*
 * Drives the home screen: it opens and closes popup canvases, toggles the music and sound
 * settings, picks backgrounds, shares, and starts the asset-bundle download. Settings persist in
 * PlayerPrefs, and Start reads them to set the labels and background before signing in to the
 * social platform. OnEnable subscribes every button handler and OnDisable removes them, so the
 * pair must stay symmetric. Purchase restore and rewarded ads are asynchronous: a handler
 * subscribes to the manager's event and starts the request, and the response handler unsubscribes
 * itself. _Index_Temp carries the chosen background until the ad result arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Runtime.InteropServices;

public class UGUIHome : MonoBehaviour
{
    [SerializeField] private Button mDownLoadButton = null;
    [SerializeField] private Button mEditorButton = null;
    [SerializeField] private Button mRemoveAdsButton = null;
    [SerializeField] private Button mSettingButton = null;

    [SerializeField] private Canvas mAdsCanvas = null;
    [SerializeField] private Button mBuyButton = null;
    [SerializeField] private Button mRestoreButton = null;
    [SerializeField] private Button mGiveButton = null;
    [SerializeField] private Button mAdsCanvasCloseButton = null;

    [SerializeField] private Canvas mDownlodCanvas = null;
    [SerializeField] private Button mDownlodCanvasCloseButton = null;
    [SerializeField] private Button mDownlodCanvasOkButton = null;

    [SerializeField] private Canvas mDownlodProgressCanvas = null;
    [SerializeField] private Text mDownlodProgressCanvasText = null;

    [SerializeField] private Canvas mSettingCanvas = null;
    [SerializeField] private Button mSettingCanvasCloseButton = null;
    [SerializeField] private Button mSettingCanvasSoundButton = null;
    [SerializeField] private Button mSettingCanvasMusicButton = null;
    [SerializeField] private Button mSettingCanvasAboutButton = null;
    [SerializeField] private Text mSettingCanvasSoundText = null;
    [SerializeField] private Text mSettingCanvasMusicText = null;
    [SerializeField] private Button[] mBkgButtonArray = null;
    [SerializeField] private Image mBkgImage = null;

    [SerializeField] private Canvas mShowAdsCanvas = null;
    [SerializeField] private Button mShowAdsCanvasClose = null;
    [SerializeField] private Button mShowAdsCanvasDrop = null;
    [SerializeField] private Button mShowAdsCanvasGive = null;


    [SerializeField] private Button mShareButton = null;

    [SerializeField] private Canvas mTipsCanvas = null;
    [SerializeField] private Text mTipsContent = null;

    /// <summary>
    /// Binds to a native function linked into the iOS player; it is only called when running on
    /// iPhone.
    /// </summary>
    [DllImport("__Internal")]
    private static extern int do_Share(string title, string msg);

    /// <summary>
    /// Passed with mStrRealUrlDirectory to AssetBundleManager.InitlizeAssetBundle. As serialized
    /// fields, values set in the Inspector replace these defaults.
    /// </summary>
    [SerializeField] private string mStrPreUrlDirectory = "https://downloads.sudoku-app.example/Download";
    [SerializeField] private string mStrRealUrlDirectory = "https://downloads.sudoku-app.example/Download";

    /// <summary>
    /// Background index chosen by the last click. It is kept so HandleCompleteRewardedAdsEvent can
    /// apply it once the rewarded ad finishes.
    /// </summary>
    private int _Index_Temp = 0;

    void Start()
    {
        // When nothing is saved, music defaults to 0 and sound to 1. In both settings 0 pairs with
        // the ON label and 1 with the OFF label, matching what the toggle handlers write.
        int iMusic = PlayerPrefs.GetInt("_MUSIC_", 0);
        if (iMusic == 0)
        {
            mSettingCanvasMusicText.text = LMMonoSignleton<LocManager>.GetInstance().GetText (enLanguage.KEY_HOME_SETTING_MUSICON);
        }
        else
        {
            mSettingCanvasMusicText.text = LMMonoSignleton<LocManager>.GetInstance().GetText(enLanguage.KEY_HOME_SETTING_MUSICOFF);
        }

        int iSound = PlayerPrefs.GetInt("_SOUND_", 1);
        if (iSound == 0)
        {
            mSettingCanvasSoundText.text = LMMonoSignleton<LocManager>.GetInstance().GetText (enLanguage.KEY_HOME_SETTING_SOUNDON);
        }
        else
        {
            mSettingCanvasSoundText.text = LMMonoSignleton<LocManager>.GetInstance().GetText (enLanguage.KEY_HOME_SETTING_SOUNDOFF);
        }

        // The saved index both marks the matching button via SetBkg and names the sprite loaded
        // from Resources. For example, index 2 loads "bkg/2".
        int iIndex = PlayerPrefs.GetInt("_BKG_INDEX_", 0);
        SetBkg(iIndex);

        mBkgImage.sprite = Resources.Load<Sprite>("bkg/" + iIndex);

        // Authentication completes asynchronously and reports through ProcessAuthentication.
        Social.localUser.Authenticate(ProcessAuthentication);
    }

    void ProcessAuthentication(bool success) {
        if (success) {
            // Move to default game mode
            string localUserName = Social.localUser.userName;

            Actor a = GameManager.GetActor();
            // Only the nickname "Admin" is replaced by the platform user name, so any other
            // nickname already set is kept.
            if (a.mNickName.Equals("Admin"))
            {
                a.SetNickName(localUserName);
            }
        } else {
            Debug.Log("Authenticated Failed");
        }
    }

    void OnEnable()
    {
        mDownLoadButton.onClick.AddListener(HandleDownloadEvent);
        mEditorButton.onClick.AddListener(HandleEditorEvent);
        mRemoveAdsButton.onClick.AddListener(HandleRemoveAdsEvent);
        mSettingButton.onClick.AddListener(HandleSettingEvent);

        mBuyButton.onClick.AddListener(HandleBuyEvent);
        mRestoreButton.onClick.AddListener(HandleRestoreEvent);
        mGiveButton.onClick.AddListener(HandleGiveEvent);
        mAdsCanvasCloseButton.onClick.AddListener(HandleCloseAdsCanvasEvent);

        mDownlodCanvasCloseButton.onClick.AddListener(HandleCloseDowndloadCanvasEvent);
        mDownlodCanvasOkButton.onClick.AddListener(HandleOkDowndloadCanvasEvent);

        mSettingCanvasCloseButton.onClick.AddListener(HandleSettingCanvasCloseEvent);
        mSettingCanvasSoundButton.onClick.AddListener(HandleSettingCanvasSoundEvent);
        mSettingCanvasMusicButton.onClick.AddListener(HandleSettingCanvasMusicEvent);
        mSettingCanvasAboutButton.onClick.AddListener(HandleSettingCanvasAboutEvent);

        // Background buttons use EventTriggerListener, whose onClick passes the clicked
        // GameObject, so one handler can tell the buttons apart by object name.
        for (int i = 0; i < mBkgButtonArray.Length; i++)
        {
            EventTriggerListener.Get(mBkgButtonArray[i].gameObject).onClick += HandleBkgBtnClickEvent;
        }

        mShowAdsCanvasClose.onClick.AddListener(HandleShowAdsCanvasCloseEvent);
        mShowAdsCanvasDrop.onClick.AddListener(HandleShowAdsCanvasDropEvent);
        mShowAdsCanvasGive.onClick.AddListener(HandleShowAdsCanvasGiveEvent);
        mShareButton.onClick.AddListener(HandleShareEvent);
    }

    void OnDisable()
    {
        mDownLoadButton.onClick.RemoveListener(HandleDownloadEvent);
        mEditorButton.onClick.RemoveListener(HandleEditorEvent);
        mRemoveAdsButton.onClick.RemoveListener(HandleRemoveAdsEvent);
        mSettingButton.onClick.RemoveListener(HandleSettingEvent);

        mBuyButton.onClick.RemoveListener(HandleBuyEvent);
        mRestoreButton.onClick.RemoveListener(HandleRestoreEvent);
        mGiveButton.onClick.RemoveListener(HandleGiveEvent);
        mAdsCanvasCloseButton.onClick.RemoveListener(HandleCloseAdsCanvasEvent);

        mDownlodCanvasCloseButton.onClick.RemoveListener(HandleCloseDowndloadCanvasEvent);
        mDownlodCanvasOkButton.onClick.RemoveListener(HandleOkDowndloadCanvasEvent);

        mSettingCanvasCloseButton.onClick.RemoveListener(HandleSettingCanvasCloseEvent);
        mSettingCanvasSoundButton.onClick.RemoveListener(HandleSettingCanvasSoundEvent);
        mSettingCanvasMusicButton.onClick.RemoveListener(HandleSettingCanvasMusicEvent);
        mSettingCanvasAboutButton.onClick.RemoveListener(HandleSettingCanvasAboutEvent);

        // Mirrors OnEnable so that re-enabling does not attach a second handler to each button.
        for (int i = 0; i < mBkgButtonArray.Length; i++)
        {
            EventTriggerListener.Get(mBkgButtonArray[i].gameObject).onClick -= HandleBkgBtnClickEvent;
        }

        mShowAdsCanvasClose.onClick.RemoveListener(HandleShowAdsCanvasCloseEvent);
        mShowAdsCanvasDrop.onClick.RemoveListener(HandleShowAdsCanvasDropEvent);
        mShowAdsCanvasGive.onClick.RemoveListener(HandleShowAdsCanvasGiveEvent);
        mShareButton.onClick.RemoveListener(HandleShareEvent);
    }

    void OnDestroy()
    {
        mDownLoadButton = null;
        mEditorButton = null;
        mRemoveAdsButton = null;
        mSettingButton = null;

        mAdsCanvas = null;
        mBuyButton = null;
        mRestoreButton = null;
        mGiveButton = null;
        mAdsCanvasCloseButton = null;

        mDownlodCanvas = null;
        mDownlodCanvasCloseButton = null;
        mDownlodCanvasOkButton = null;

        mDownlodProgressCanvas = null;
        mDownlodProgressCanvasText = null;

        mSettingCanvas = null;
        mSettingCanvasCloseButton = null;
        mSettingCanvasSoundButton = null;
        mSettingCanvasMusicButton = null;
        mSettingCanvasAboutButton = null;
        mSettingCanvasSoundText = null;
        mSettingCanvasMusicText = null;

        for (int i = 0; i < mBkgButtonArray.Length; i++)
        {
            mBkgButtonArray[i] = null;
        }
        mBkgButtonArray = null;
        mBkgImage = null;

        mShowAdsCanvas = null;
        mShowAdsCanvasClose = null;
        mShowAdsCanvasDrop = null;
        mShowAdsCanvasGive = null;

        mShareButton = null;

        mTipsCanvas = null;
        mTipsContent = null;

        // GetInstanceWithoutCreate avoids creating the ads singleton during teardown just to
        // unsubscribe. The handler can still be attached if an ad started from this screen never
        // reported back.
        if (LMMonoSignleton<AdsManager>.GetInstanceWithoutCreate() != null)
        {
            LMMonoSignleton<AdsManager>.GetInstanceWithoutCreate().onCompleteRewardedAdsEvent -= HandleCompleteRewardedAdsEvent;
        }
    }

    /// <summary>
    /// Marks the selected background button. For each button, the first child carrying an Image is
    /// shown when the button's array position equals iIndex and hidden otherwise; the break leaves
    /// later Image children untouched. An index outside the array hides every mark.
    /// </summary>
    private void SetBkg(int iIndex)
    {
        for (int i = 0; i < mBkgButtonArray.Length; i++)
        {
            for (int j = 0; j < mBkgButtonArray[i].transform.childCount; j++)
            {
                Transform tempTrans = mBkgButtonArray[i].transform.GetChild(j);
                if (tempTrans.GetComponent<Image>())
                {
                    if (i == iIndex)
                    {
                        tempTrans.gameObject.SetActive(true);
                    }
                    else
                    {
                        tempTrans.gameObject.SetActive(false);
                    }
                    break;
                }
            }
        }
    }

    private void HandleShareEvent()
    {
        Actor actor = GameManager.GetActor();
        string shareText = LMMonoSignleton<LocManager>.GetInstance().GetText(enLanguage.KEY_SHARE_TEXT);
        // The localized share text is a format string that takes the player's rank as {0} and a
        // store link as {1}. The result is prefixed with the game's title.
        string strMsg = "数独专家 - " + string.Format(shareText, actor.mRank, "https://www.taptap.com/app/65020");

        //iOS走原生的do_Share
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            do_Share("Sudoku.io", strMsg);
            return;
        }

        //unity的android部分代码
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND")).Dispose();

        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), strMsg).Dispose();
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Sudoku.io").Dispose();
        intentObject.Call<AndroidJavaObject>("setType", "text/plain").Dispose();
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);

        currentActivity.Dispose();
        unity.Dispose();
        intentObject.Dispose();
        intentClass.Dispose();
    }

    private void HandleBkgBtnClickEvent(GameObject obj)
    {
        LMMonoSignleton<SoundManager>.GetInstance().PlaySoud(enSound.KEY_BTN_TAP);

        // The button's GameObject name must parse as an integer, or int.Parse throws. That number
        // is the background index, and SetBkg treats it as a position in mBkgButtonArray, so names
        // and array order have to agree.
        _Index_Temp = int.Parse(obj.name);

        // Once a rewarded ad has been watched for backgrounds (flag 1), any later pick applies
        // immediately. Otherwise the settings canvas is hidden and the ad prompt is shown, and the
        // pick waits for HandleShowAdsCanvasGiveEvent and the ad result.
        int iGive = PlayerPrefs.GetInt("_GIVE_ADS_SETTING_BKG_", 0); // 1 则是已经看过视频广告了
        if (iGive == 1)
        {
            mBkgImage.sprite = Resources.Load<Sprite>("bkg/" + _Index_Temp);
            SetBkg(_Index_Temp);
            PlayerPrefs.SetInt("_BKG_INDEX_", _Index_Temp);
        }
        else
        {
            if (mSettingCanvas != null)
            {
                mSettingCanvas.gameObject.SetActive(false);
            }

            if (mShowAdsCanvas != null)
            {
                UGUIShowAnimation uguiScaleAnim = mShowAdsCanvas.GetComponent<UGUIShowAnimation>();
                if (uguiScaleAnim != null)
                {
                    uguiScaleAnim.SetDisplay(true);
                }
            }
        }
    }

    // 完成奖励视频
    private void HandleCompleteRewardedAdsEvent(bool bFinish)
    {
        // Unsubscribes first, so each ad request triggers this handler once whether or not the ad
        // finished. Only a finished ad applies _Index_Temp, saves it, and sets the flag that lets
        // later picks skip the ad.
        LMMonoSignleton<AdsManager>.GetInstance().onCompleteRewardedAdsEvent -= HandleCompleteRewardedAdsEvent;
        if (bFinish)
        {
            mBkgImage.sprite = Resources.Load<Sprite>("bkg/" + _Index_Temp);
            SetBkg(_Index_Temp);
            PlayerPrefs.SetInt("_BKG_INDEX_", _Index_Temp);
            PlayerPrefs.SetInt("_GIVE_ADS_SETTING_BKG_", 1);
        }
    }

    private void HandleDownloadEvent()
    {
        LMMonoSignleton<SoundManager>.GetInstance().PlaySoud(enSound.KEY_BTN_TAP);

        // With no network the download notice canvas opens instead. Otherwise the progress canvas
        // shows while AssetBundleManager reports through OnAssetBundleProgress and finishes with
        // OnAssetBundleInitFinish.
        if (Application.internetReachability == NetworkReachability.NotReachable) 
        {
            if (mDownlodCanvas != null)
            {
                UGUIShowAnimation uGUIShowAnimation = mDownlodCanvas.GetComponent<UGUIShowAnimation>();
                if (uGUIShowAnimation != null)
                {
                    uGUIShowAnimation.SetDisplay(true);
                }
            }
        }
        else
        {
            if (mDownlodProgressCanvas != null)
            {
                mDownlodProgressCanvas.gameObject.SetActive(true);
            }
            AssetBundleManager.InitlizeAssetBundle(mStrPreUrlDirectory, mStrRealUrlDirectory, OnAssetBundleInitFinish, OnAssetBundleProgress);
        }
    }

    private void HandleEditorEvent()
    {
        LMMonoSignleton<SoundManager>.GetInstance().PlaySoud(enSound.KEY_BTN_TAP);
        // Loads the UIRank scene asynchronously; under the default single load mode this screen is
        // unloaded with it.
        SceneManager.LoadSceneAsync("UIRank");
    }

    private void HandleRemoveAdsEvent()
    {
        if (mAdsCanvas != null)
        {
            UGUIShowAnimation uguiScaleAnim = mAdsCanvas.GetComponent<UGUIShowAnimation>();
            if (uguiScaleAnim != null)
            {
                uguiScaleAnim.SetDisplay(true);
            }
        }
    }

    private void HandleSettingEvent()
    {
        if (mSettingCanvas != null)
        {
            UGUIShowAnimation uguiScaleAnim = mSettingCanvas.GetComponent<UGUIShowAnimation>();
            if (uguiScaleAnim != null)
            {
                uguiScaleAnim.SetDisplay(true);
            }
        }
    }

    private void HandleBuyEvent()
    {
        LMMonoSignleton<SoundManager>.GetInstance().PlaySoud(enSound.KEY_BTN_TAP);
        // When the saved purchase flag is 1, the button only plays the tap sound and sends no
        // purchase request.
        int iPurchaseSucc = PlayerPrefs.GetInt("_PURCHASE_SUCCESS_", 0);
        if (iPurchaseSucc == 0)
        {
            LMMonoSignleton<IAPManager>.GetInstance().BuyNonConsumable();
        }
    }

    private void HandleRestoreEvent()
    {
        LMMonoSignleton<SoundManager>.GetInstance().PlaySoud(enSound.KEY_BTN_TAP);

        // The ads canvas is swapped for the tips canvas while the restore runs.
        // HandleRestoreEvent(bool) or WaitAndPrint swaps them back.
        if (mAdsCanvas != null)
        {
            mAdsCanvas.gameObject.SetActive(false);
        }

        if (mTipsCanvas != null)
        {
            mTipsCanvas.gameObject.SetActive(true);
        }

        // Removing before adding keeps a single subscription if the button is pressed again before
        // the previous restore reports.
        IAPManager.onRestoreEvent -= HandleRestoreEvent;
        IAPManager.onRestoreEvent += HandleRestoreEvent;
        LMMonoSignleton<IAPManager>.GetInstance().RestorePurchases();
    }

    /// <summary>
    /// Handles the restore result. Success swaps the canvases back at once; failure does so after
    /// one second through WaitAndPrint. Either way the handler unsubscribes itself, so a later
    /// restore must subscribe again.
    /// </summary>
    private void HandleRestoreEvent(bool bSucc)
    {
		Debug.Log("HandleRestoreEvent : " + bSucc);
        if (bSucc)
        {
            if (mAdsCanvas != null)
            {
                mAdsCanvas.gameObject.SetActive(true);
            }

            if (mTipsCanvas != null)
            {
                mTipsCanvas.gameObject.SetActive(false);
            }
        }
        else
        {
            StartCoroutine(WaitAndPrint(1f));
        }
        IAPManager.onRestoreEvent -= HandleRestoreEvent;
    }

    /// <summary>
    /// Restores the ads canvas and hides the tips after waitTime seconds of scaled time. The
    /// coroutine stops if this GameObject is deactivated or destroyed first.
    /// </summary>
    private IEnumerator WaitAndPrint(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        if (mAdsCanvas != null)
        {
            mAdsCanvas.gameObject.SetActive(true);
        }

        if (mTipsCanvas != null)
        {
            mTipsCanvas.gameObject.SetActive(false);
        }
    }

    private void HandleGiveEvent()
    {
        LMMonoSignleton<SoundManager>.GetInstance().PlaySoud(enSound.KEY_BTN_TAP);
        // Unlike HandleShowAdsCanvasGiveEvent, this subscribes no completion handler before the ad
        // starts.
        LMMonoSignleton<AdsManager>.GetInstance().PlayRewardedAds();
    }

    private void HandleCloseAdsCanvasEvent()
    {
        if (mAdsCanvas != null)
        {
            UGUIShowAnimation uguiScaleAnim = mAdsCanvas.GetComponent<UGUIShowAnimation>();
            if (uguiScaleAnim != null)
            {
                uguiScaleAnim.SetDisplay(false);
            }
        }
    }

    private void HandleCloseDowndloadCanvasEvent()
    {
        if (mDownlodCanvas != null)
        {
            UGUIShowAnimation uguiScaleAnim = mDownlodCanvas.GetComponent<UGUIShowAnimation>();
            if (uguiScaleAnim != null)
            {
                uguiScaleAnim.SetDisplay(false);
            }
        }
    }

    private void HandleOkDowndloadCanvasEvent()
    {
        // Closes the download notice with the same hide animation as the close button.
        if (mDownlodCanvas != null)
        {
            UGUIShowAnimation uguiScaleAnim = mDownlodCanvas.GetComponent<UGUIShowAnimation>();
            if (uguiScaleAnim != null)
            {
                uguiScaleAnim.SetDisplay(false);
            }
        }
    }

    private void HandleSettingCanvasCloseEvent()
    {
        if (mSettingCanvas != null)
        {
            UGUIShowAnimation uguiScaleAnim = mSettingCanvas.GetComponent<UGUIShowAnimation>();
            if (uguiScaleAnim != null)
            {
                uguiScaleAnim.SetDisplay(false);
            }
        }
    }

    private void HandleSettingCanvasMusicEvent()
    {
        LMMonoSignleton<SoundManager>.GetInstance().PlaySoud(enSound.KEY_BTN_TAP);
        // The saved value flips between 0 and 1. Writing 1 unmutes background music and shows the
        // OFF label; writing 0 mutes it and shows the ON label, matching the pairs Start reads.
        int iMusic = PlayerPrefs.GetInt("_MUSIC_", 0);
        if (iMusic == 0)
        {
            PlayerPrefs.SetInt("_MUSIC_", 1);
            mSettingCanvasMusicText.text = LMMonoSignleton<LocManager>.GetInstance().GetText (enLanguage.KEY_HOME_SETTING_MUSICOFF);

            LMMonoSignleton<SoundManager>.GetInstance().MuteBackground(false);
        }
        else
        {
            PlayerPrefs.SetInt("_MUSIC_", 0);
            mSettingCanvasMusicText.text = LMMonoSignleton<LocManager>.GetInstance().GetText (enLanguage.KEY_HOME_SETTING_MUSICON);

            LMMonoSignleton<SoundManager>.GetInstance().MuteBackground(true);
        }
    }

    private void HandleSettingCanvasSoundEvent()
    {
        LMMonoSignleton<SoundManager>.GetInstance().PlaySoud(enSound.KEY_BTN_TAP);
        // Same flip as music but with a default of 1. Only the label and the saved value change
        // here; no sound-manager call is made.
        int iSound = PlayerPrefs.GetInt("_SOUND_", 1);
        if (iSound == 0)
        {
            PlayerPrefs.SetInt("_SOUND_", 1);
            mSettingCanvasSoundText.text = LMMonoSignleton<LocManager>.GetInstance().GetText (enLanguage.KEY_HOME_SETTING_SOUNDOFF);
        }
        else
        {
            PlayerPrefs.SetInt("_SOUND_", 0);
            mSettingCanvasSoundText.text = LMMonoSignleton<LocManager>.GetInstance().GetText (enLanguage.KEY_HOME_SETTING_SOUNDON);
        }
    }

    private void HandleSettingCanvasAboutEvent()
    {
        LMMonoSignleton<SoundManager>.GetInstance().PlaySoud(enSound.KEY_BTN_TAP);
        Application.OpenURL("https://www.sudoku-app.example");
    }

    private void HandleShowAdsCanvasCloseEvent()
    {
        LMMonoSignleton<SoundManager>.GetInstance().PlaySoud(enSound.KEY_BTN_TAP);

        if (mShowAdsCanvas != null)
        {
            UGUIShowAnimation uguiScaleAnim = mShowAdsCanvas.GetComponent<UGUIShowAnimation>();
            if (uguiScaleAnim != null)
            {
                uguiScaleAnim.SetDisplay(false);
            }
        }

        // Closing the ad prompt brings the settings canvas back with its show animation, undoing
        // the direct hide done in HandleBkgBtnClickEvent.
        if (mSettingCanvas != null)
        {
            UGUIShowAnimation uguiScaleAnim = mSettingCanvas.GetComponent<UGUIShowAnimation>();
            if (uguiScaleAnim != null)
            {
                uguiScaleAnim.SetDisplay(true);
            }
        }
    }

    private void HandleShowAdsCanvasDropEvent()
    {
        LMMonoSignleton<SoundManager>.GetInstance().PlaySoud(enSound.KEY_BTN_TAP);

        if (mShowAdsCanvas != null)
        {
            UGUIShowAnimation uguiScaleAnim = mShowAdsCanvas.GetComponent<UGUIShowAnimation>();
            if (uguiScaleAnim != null)
            {
                uguiScaleAnim.SetDisplay(false);
            }
        }

        // Dropping the prompt does the same as closing it, and the pending _Index_Temp is left
        // unapplied.
        if (mSettingCanvas != null)
        {
            UGUIShowAnimation uguiScaleAnim = mSettingCanvas.GetComponent<UGUIShowAnimation>();
            if (uguiScaleAnim != null)
            {
                uguiScaleAnim.SetDisplay(true);
            }
        }
    }

    private void HandleShowAdsCanvasGiveEvent()
    {
        LMMonoSignleton<SoundManager>.GetInstance().PlaySoud(enSound.KEY_BTN_TAP);

        if (mShowAdsCanvas != null)
        {
            UGUIShowAnimation uguiScaleAnim = mShowAdsCanvas.GetComponent<UGUIShowAnimation>();
            if (uguiScaleAnim != null)
            {
                uguiScaleAnim.SetDisplay(false);
            }
        }

        if (mSettingCanvas != null)
        {
            // Reactivates settings directly, mirroring the direct SetActive(false) used when the
            // prompt opened.
            mSettingCanvas.gameObject.SetActive(true);
        }

        // Removing before adding keeps one subscription if the prompt is confirmed again before an
        // earlier ad reports. HandleCompleteRewardedAdsEvent removes it when the result arrives.
        LMMonoSignleton<AdsManager>.GetInstance().onCompleteRewardedAdsEvent -= HandleCompleteRewardedAdsEvent;
        LMMonoSignleton<AdsManager>.GetInstance().onCompleteRewardedAdsEvent += HandleCompleteRewardedAdsEvent;
        LMMonoSignleton<AdsManager>.GetInstance().PlayRewardedAds();
    }

    protected void OnAssetBundleInitFinish(bool bOK, string strErrMsg)
    {
        // On failure the progress canvas stays open with a fixed message and no scene change; on
        // success it hides before UIDownload loads.
        if (bOK)
        {
            if (mDownlodProgressCanvas != null)
            {
                mDownlodProgressCanvas.gameObject.SetActive(false);
            }
            SceneManager.LoadSceneAsync("UIDownload");
        }
        else
        {            
            mDownlodProgressCanvasText.text = "文件下载失败！！！";
        }
    }

    protected void OnAssetBundleProgress(DownLoadProgress downLoadProgress)
    {
        // Appends the progress counts to the localized tip. For example, index 3 of 10 files gives
        // the tip followed by "(3kb / 10kb)".
        mDownlodProgressCanvasText.text = LMMonoSignleton<LocManager>.GetInstance().GetText(enLanguage.KEY_DOWNLOAD_TIPS) + "(" + downLoadProgress.iFileIndex + "kb" + " / " + downLoadProgress.iTotalFileCount + "kb" + ")" ;
    }
}
