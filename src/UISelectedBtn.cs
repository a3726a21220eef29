/*
 * Number button for a grid. SetDisplay shows a value at a given square size, and in edit mode the
 * button starts selected when candidateList contains the value. A click parses the value back from
 * the label, toggles the selection only in edit mode, and passes the value and state to
 * OnClickDelegate. SetNotice highlights a matching button: it plays a sound, restarts the rotation
 * tween and shows the tag for 3 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UISelectedBtn : MonoBehaviour
{
    /// <summary>
    /// 按下按钮的回调
    /// </summary>
    /// <param name="iValue">数字</param>
    public delegate void HandleClickEvent(int iValue, bool bSelected);

    #region Unity Interface
    public UILabel mValue;
    public UISprite mIcon;
    public UIWidget mWidget;
    public UISprite mTag;
    public TweenRotation mTweenRotation;
    public GameObject mSelectedObj;
    public HandleClickEvent OnClickDelegate = null;

    private bool mSelected = false;
    private bool mEditorMode = false;

    void OnDestroy()
    {
        mValue = null;
        mIcon = null;
        mWidget = null;
        mTag = null;
        mTweenRotation = null;
        OnClickDelegate = null;
        mSelectedObj = null;
    }

    public void SetNotice(int iValue)
    {
       // The label text is the only store of the value, so it must hold a number, as SetDisplay
       // writes, or int.Parse throws.
       int iNumValue =  int.Parse(mValue.text);
       if (iNumValue == iValue)
       {
           LMMonoSignleton<SoundManager>.GetInstance().PlaySoud(enSound.KEY_NOTICE);

           mTweenRotation.gameObject.SetActive(true);
           mTweenRotation.ResetToBeginning();
           mTweenRotation.PlayForward();

           mTag.gameObject.SetActive(true);
           // Stopping earlier coroutines restarts the timer, so repeated notices keep the tag
           // visible until 3 s after the last one.
           StopAllCoroutines();
           StartCoroutine(WaitTime(3));
       }
    }

    IEnumerator WaitTime(float fTime)
    {
        yield return new WaitForSeconds(fTime);
        mTag.gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示
    /// </summary>
    public void SetDisplay(int iValue, int iSize, bool isEdit,List<int> candidateList)
    {
        mEditorMode = isEdit;
        if (isEdit)
        {
            mSelected = false;
            // The scan stops at the first match, so duplicates in candidateList change nothing.
            for (int iIndex = 0; iIndex < candidateList.Count; iIndex++)
            {
                if (candidateList[iIndex] == iValue)
                {
                    mSelected = true;
                    break;
                }
            }

            if (mSelected)
            {//编辑模式下默认是选中的
                mSelectedObj.SetActive(true);
            }
            else
            {
                mSelectedObj.SetActive(false);
            }
            // Edit mode dims the icon and label more than normal mode does: 0.1 and 0.5 against
            // 0.35 and 1.0.
            mIcon.spriteName = "4";
            mIcon.alpha = 0.1f;
            mValue.alpha = 0.5f;
        }
        else
        {
            mSelectedObj.SetActive(false);
            mSelected = false;

            mIcon.spriteName = "4";
            mIcon.alpha = 0.35f;
            mValue.alpha = 1.0f;
        }

        mValue.text = iValue.ToString();
        mValue.width = iSize;
        mValue.height = iSize;

        mIcon.width = iSize;
        mIcon.height = iSize;

        mWidget.width = iSize;
        mWidget.height = iSize;

        // The notice tag is hidden and resized whenever the button is redisplayed.
        mTag.gameObject.SetActive(false);
        mTag.width = iSize;
        mTag.height = iSize;
    }
    #endregion

    #region Private Function
    public void OnClickEvent()
    {
        int iValue = int.Parse(mValue.text);

        if (mEditorMode)
        {
            mSelected = !mSelected;

            if (mSelected)
            {//编辑模式下默认是选中的
                mSelectedObj.SetActive(true);
            }
            else
            {
                mSelectedObj.SetActive(false);
            }
        }

        // Outside edit mode mSelected stays false, so the delegate receives false there.
        if (OnClickDelegate != null)
        {
            OnClickDelegate(iValue, mSelected);
        }
    }

    #endregion
}
