/*
 * Drives one level-select button. SetDisplay fills it from a LevelItemData: a passed layout
 * showing the level number and time, or an unpassed layout whose number is highlighted and tagged
 * with the player's nickname when it is the current level. A click looks for a "<level>_orign.txt"
 * file under persistentDataPath. If one exists, an OK/Cancel box asks about it and its callback
 * records the answer in "_DEL_SAVE_"; if not, the click sets "_DEL_SAVE_" to 0 itself. Either way,
 * only levels at or below the current one store "_CUR_SELECTED_LEVEL_" and load the "Sudoku"
 * scene.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UGUILevelSelectItem : MonoBehaviour
{
    #region === Fields ====

    [SerializeField]
    private Text mCoreLevelNumText;
    [SerializeField]
    private GameObject mPassLevelObj;
    [SerializeField]
    private Text mPassLevelNumText;
    [SerializeField]
    private Text mPassLevelTimeText;
    [SerializeField]
    private Button mButton;
    [SerializeField]
    private Image mPosImage;

    /// <summary>
    /// Passed levels draw their number and time in this grey; unpassed levels use mUnPassColor,
    /// except the current level, which uses mCurSelectColor.
    /// </summary>
    private Color mPassColor = new Color(200 / 255F, 200 / 255F, 200 / 255F, 1F);
    private Color mUnPassColor = new Color(150 / 255F, 150 / 255F, 150 / 255F, 1F);
    private Color mCurSelectColor = new Color(255 / 255F, 255 / 255F, 255 / 255F, 1F);


    private LevelItemData mLevelItemData;

    #endregion

    #region === MonoBehaviour ===

    void Start()
    {
    }

    void OnEnable()
    {
        // Adding on enable and removing on disable keeps exactly one click subscription across
        // repeated enable/disable cycles.
        mButton.onClick.AddListener(HandleLevelItemEvent);
    }

    void OnDisable()
    {
        mButton.onClick.RemoveListener(HandleLevelItemEvent);
    }

    void OnDestroy()
    {
        mCoreLevelNumText = null;
        mPassLevelObj = null;
        mPassLevelNumText = null;
        mPassLevelTimeText = null;
        mButton = null;
        mPosImage = null;
    }

    #endregion

    #region === Private Func ===

    /// <summary>
    /// Must run before any click, because both click handlers read mLevelItemData.
    /// </summary>
    public void SetDisplay(LevelItemData levelItem)
    {
        mLevelItemData = levelItem;
        if (levelItem.bPass)
        {
            mCoreLevelNumText.gameObject.SetActive(false);
            mPassLevelObj.SetActive(true);
            mPosImage.gameObject.SetActive(false);
            mPassLevelNumText.color = mPassColor;
            mPassLevelNumText.text = levelItem.iLevelNum.ToString();
            mPassLevelTimeText.color = mPassColor;
            mPassLevelTimeText.text = levelItem.strTime;
        } else
        {
            mPassLevelObj.SetActive(false);
            mCoreLevelNumText.gameObject.SetActive(true);
            mCoreLevelNumText.text = levelItem.iLevelNum.ToString();
            // Example: with iCurLevelNum 12, item 12 gets white text and the position marker,
            // while item 13 gets grey text and no marker.
            mCoreLevelNumText.color = levelItem.iCurLevelNum == levelItem.iLevelNum ? mCurSelectColor : mUnPassColor;
            mPosImage.gameObject.SetActive(levelItem.iCurLevelNum == levelItem.iLevelNum);
            if (mPosImage.gameObject.activeSelf)
            {
                // The marker's first child is expected to exist; if that child has no Text
                // component, the nickname is simply not written.
                Transform child = mPosImage.transform.GetChild(0);
                Text usernameText = child.GetComponent<Text>();
                if (usernameText != null) {
                    Actor actor = GameManager.GetActor();
                    usernameText.text = actor.mNickName;
                }
            }
        }
    }

    private void HandleLevelItemEvent()
    {
        string strPath = Application.persistentDataPath;
        // Example: level 7 checks "<persistentDataPath>/7_orign.txt".
        string strFile = strPath + "/" + mLevelItemData.iLevelNum + "_orign.txt";
        if (File.Exists(strFile))
        {
            GameObject msgObj = UGUITools.Push(UGUITools.S_MESSAGEBOX);
            if (msgObj != null)
            {
                UGUIMessageBox msgBox = msgObj.GetComponent<UGUIMessageBox>();
                if (msgBox != null)
                {
                    msgBox.SetDisplay(enMessageBoxType.OK_CANCEL, LMMonoSignleton<LocManager>.GetInstance().GetText(enLanguage.KEY_SAVE_TITLE_TEXT), HandleOnMessageBoxEvent);
                }
            }
        }
        else
        {
            // With no file there is nothing to ask about, so the flag is cleared before loading.
            PlayerPrefs.SetInt("_DEL_SAVE_", 0);
            // Levels above the current level do nothing on click.
            if (mLevelItemData.iLevelNum <= mLevelItemData.iCurLevelNum)
            {
                PlayerPrefs.SetInt("_CUR_SELECTED_LEVEL_", mLevelItemData.iLevelNum);
                SceneManager.LoadSceneAsync("Sudoku");
            }
        }
    }

    private void HandleOnMessageBoxEvent(enMessageBoxType type, GameObject obj)
    {
        // Only OK stores 1; Cancel or any other type stores 0.
        if (type == enMessageBoxType.OK)
        {
            PlayerPrefs.SetInt("_DEL_SAVE_", 1);
        }
        else
        {
            PlayerPrefs.SetInt("_DEL_SAVE_", 0);
        }
        if (mLevelItemData.iLevelNum <= mLevelItemData.iCurLevelNum)
        {
            // Only this path updates GameManager.mLevelFlag; the no-file path in
            // HandleLevelItemEvent loads the scene without calling SetLevel.
            SetLevel(mLevelItemData.iLevelNum);
            PlayerPrefs.SetInt("_CUR_SELECTED_LEVEL_", mLevelItemData.iLevelNum);
            SceneManager.LoadSceneAsync("Sudoku");
        }
        // The box is popped whether or not a scene load started.
        UGUITools.Pop();
    }

    /// <summary>
    /// Maps a level number to a band from 1 to 15 using half-open ranges. Example: 450 gives 2, 800
    /// gives 4, 19999 gives 15. Negative values give 1, and 20000 or above matches no branch, so
    /// mLevelFlag keeps its previous value.
    /// </summary>
    private void SetLevel(int iLevel) {
        if (iLevel < 100) {
            GameManager.mLevelFlag = 1;
        } else if (iLevel >= 100 && iLevel < 500) {
            GameManager.mLevelFlag = 2;
        } else if (iLevel >= 500 && iLevel < 800) {
            GameManager.mLevelFlag = 3;
        } else if (iLevel >= 800 && iLevel < 1100) {
            GameManager.mLevelFlag = 4;
        } else if (iLevel >= 1100 && iLevel < 1500) {
            GameManager.mLevelFlag = 5;
        } else if (iLevel >= 1500 && iLevel < 2500) {
            GameManager.mLevelFlag = 6;
        } else if (iLevel >= 2500 && iLevel < 5000) {
            GameManager.mLevelFlag = 7;
        } else if (iLevel >= 5000 && iLevel < 7500) {
            GameManager.mLevelFlag = 8;
        } else if (iLevel >= 7500 && iLevel < 10000) {
            GameManager.mLevelFlag = 9;
        } else if (iLevel >= 10000 && iLevel < 12000) {
            GameManager.mLevelFlag = 10;
        } else if (iLevel >= 12000 && iLevel < 13000) {
            GameManager.mLevelFlag = 11;
        } else if (iLevel >= 13000 && iLevel < 15000) {
            GameManager.mLevelFlag = 12;
        } else if (iLevel >= 15000 && iLevel < 17000) {
            GameManager.mLevelFlag = 13;
        } else if (iLevel >= 17000 && iLevel < 19000) {
            GameManager.mLevelFlag = 14;
        } else if (iLevel >= 19000 && iLevel < 20000) {
            GameManager.mLevelFlag = 15;
        }
    }

    private void HandleCompleteRewardedAdsEvent(bool bFinish)
    {
        // Unsubscribes first, so each subscription handles at most one ad result. Only a finished
        // ad resets "_RESTART_CNT_" to 0.
        LMMonoSignleton<AdsManager>.GetInstance().onCompleteRewardedAdsEvent -= HandleCompleteRewardedAdsEvent;
        if (bFinish) {
            PlayerPrefs.SetInt("_RESTART_CNT_", 0);
        }
    }

    #endregion
}
