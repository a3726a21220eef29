/*
 * Displays one selectable flag cell. SetDisplay fills its image and caption from a FlagItem and
 * stores a callback, and a button click passes the stored flag ID to that callback. The click
 * listener is added in OnEnable and removed in OnDisable, so it is attached only while the object
 * is active.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using LMGame;

public class UGUIFlagItem : MonoBehaviour
{
    [SerializeField]
    private Button mButton;
    [SerializeField]
    GameObject mSelectMark;
    
    [SerializeField]
    private Image mFlagImage;
    [SerializeField]
    private Text mNameText;

    public string mFlagID;

    public OnCellEvent onCellEvent;
    public delegate void OnCellEvent(string strFlagID);

    void Start()
    {
    }

    void OnEnable()
    {
        mButton.onClick.AddListener(HandleClickEvent);
    }

    void OnDisable()
    {
        mButton.onClick.RemoveListener(HandleClickEvent);
    }

    void OnDestroy()
    {
        onCellEvent = null;

        mButton = null;
        mSelectMark = null;
        mFlagImage = null;
        mNameText = null;
    }

    public void Selected(bool bSelected)
    {
        mSelectMark.SetActive(bSelected);
    }

    public void SetDisplay(FlagItem flagItem, OnCellEvent callback)
    {
        this.onCellEvent = callback;
        mFlagID = flagItem.mID;
        // Loads the sprite from a Resources path built from the ID. For example, ID "fr" gives
        // "Flag/fr@3x". Resources.Load returns null when no sprite exists there.
        Sprite flagSprite = Resources.Load<Sprite>("Flag/" + flagItem.mID + "@3x");
        mFlagImage.sprite = flagSprite;

        // Any of the three Chinese system languages shows mDes; every other language shows mName.
        if (Application.systemLanguage == SystemLanguage.ChineseTraditional ||
            Application.systemLanguage == SystemLanguage.ChineseSimplified || 
            Application.systemLanguage == SystemLanguage.Chinese)
        {
            mNameText.text = flagItem.mDes;
        }
        else
        {
            mNameText.text = flagItem.mName;
        }
    }

    private void HandleClickEvent()
    {
        // The callback is null until SetDisplay runs and again after OnDestroy, so a click at
        // those times does nothing.
        if (onCellEvent != null)
        {
            onCellEvent(mFlagID);
        }
    }
}
