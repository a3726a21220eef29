/*
 * Builds a list of level entries from bundled data and sends its two buttons to other scenes. On
 * Start it sets the background sprite from a saved index and reads the level count from the
 * "LvInfo" asset. SetData then clears mRootObj's children and instantiates one prefab item per
 * level, filling each item from that level's own asset plus saved progress. Button listeners are
 * added in OnEnable and removed in OnDisable, so re-enabling the object does not register them
 * twice.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIDownload : MonoBehaviour 
{
	// state
    [SerializeField]
    private Button          mBackButton     = null;
    [SerializeField]
    private Button          mEditorButton   = null;

    [SerializeField]
    private GameObject      mRootObj        = null;
    [SerializeField]
    private GameObject      mPrefabItem     = null;

    [SerializeField]
    private Image           mBkgImage       = null;
    
    #region Init
    
    void Start () 
	{
        // With no saved index this is 0, so the sprite "bkg/0" is loaded.
        int index               = PlayerPrefs.GetInt("_BKG_INDEX_", 0);
        this.mBkgImage.sprite   = Resources.Load<Sprite>("bkg/" + index);


        TextAsset asset = AssetBundleManager.GetAssetObject(enResType.enResType_Bytes, "LvInfo") as TextAsset;
        // If the asset or its JSON is missing, no items are built.
        if(asset != null)
        {
            LvJosn sJosn = JsonUtility.FromJson<LvJosn>(asset.text);
            if(sJosn != null)
            {
                int iCnt = sJosn.lv_cnt;
                this.SetData(iCnt);
            }
        }
    }

    void OnEnable()
    {
        this.mBackButton.onClick.AddListener(this.HandleBackEvent);
        this.mEditorButton.onClick.AddListener(this.HandleEditorEvent);
    }

    void OnDisable()
    {
        this.mBackButton.onClick.RemoveListener(this.HandleBackEvent);
        this.mEditorButton.onClick.RemoveListener(this.HandleEditorEvent);
    }

    void OnDestroy()
    {
        this.mBackButton    = null;
        this.mEditorButton  = null;
        this.mRootObj       = null;
        this.mPrefabItem    = null;
        this.mBkgImage      = null;
    }

    #endregion

    // private
    void Reset()
    {
        // Destroy takes effect at the end of the frame, so childCount stays fixed during the loop
        // and every child is visited.
        for(int index = 0; index < this.mRootObj.transform.childCount; ++index)
        {
            Destroy(this.mRootObj.transform.GetChild(index).gameObject);
        }
    }


    void SetData(int iCnt)
    {
        // Seeds the current level to 0 on first run, so each item reads a stored value.
        if (!PlayerPrefs.HasKey("_CUR_USER_LEVEL_"))
        {
            PlayerPrefs.SetInt("_CUR_USER_LEVEL_", 0);
        }

        this.Reset();

        PlayerPrefs.SetInt("_MAX_USER_LEVEL_NUM_", iCnt);

        for(int index = 0; index < iCnt; ++index)
        {
            GameObject temp = Instantiate(this.mPrefabItem);
            if(temp != null)
            {
                // Assigning parent keeps the world position, so the next two lines reset local
                // position and scale to the parent's frame.
                temp.transform.parent           = this.mRootObj.transform;
                temp.transform.localPosition    = Vector3.zero;
                temp.transform.localScale       = new Vector3(1.0f, 1.0f, 1.0f);

                var downloadItem = temp.GetComponent<UGUIDownloadItem>();
                if(downloadItem != null)
                {
                    var data = this.GetDownloadLvJson(index);
                    // For an index with no level asset, the item stays in the list but SetDisplay
                    // is never called.
                    if(data != null)
                    {
                        var item                = new DownloadItemData();
                        item.strFlag            = data.difficulty;
                        item.strName            = data.creator;
                        item.iLevelIndex        = index;
                        // The key is per level, for example index 3 reads
                        // "_USER_LEVEL_PASS_TIME_3", and it is empty when nothing is saved.
                        item.strTime            = PlayerPrefs.GetString("_USER_LEVEL_PASS_TIME_" + index, string.Empty);
                        item.iCurUserLevelIndex = PlayerPrefs.GetInt("_CUR_USER_LEVEL_", 0);

                        downloadItem.SetDisplay(item);
                    }
                }

            }
        }
    }

    DownloadLvJson GetDownloadLvJson(int iIndex)
    {
        // Each level's data is a separate asset named by its index, such as "0" or "1".
        TextAsset asset = AssetBundleManager.GetAssetObject(enResType.enResType_Bytes, iIndex.ToString()) as TextAsset;
        if(asset != null)
        {
            return JsonUtility.FromJson<DownloadLvJson>(asset.text);
        }

        return null;
    }
    #region event
    void HandleBackEvent()
    {
        LMMonoSignleton<SoundManager>.GetInstance().PlaySoud(enSound.KEY_BTN_TAP);

        // Loading in the default single mode replaces the current scene.
        SceneManager.LoadSceneAsync("UIHome");
    }
    
    void HandleEditorEvent()
    {
        LMMonoSignleton<SoundManager>.GetInstance().PlaySoud(enSound.KEY_BTN_TAP);

        SceneManager.LoadSceneAsync("SudokuEditer");
    }
    #endregion

}
