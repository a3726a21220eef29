/*
 * Shows an operation-tips panel whose background unfolds vertically with a sound, and on
 * OnBackEvent folds it back before hiding it.
 */
using UnityEngine;

public class UIOperTips : MonoBehaviour
{
    #region Unity Interface
    public UISprite mBkg;

    void OnDestroy()
    {
        mBkg = null;
    }

    public void SetDisplay()
    {
        // Collapsing the background before activation keeps the first visible frame folded.
        mBkg.transform.localScale = new Vector3(1, 0, 1);

        gameObject.SetActive(true);

        mBkg.width = LMUITools.Instance.m_realWidth;

        TweenScale TweenObj = TweenScale.Begin(mBkg.gameObject, 0.2f, new Vector3(1, 0, 1));
        // Removing OnFinished stops a handler left by an earlier close from hiding the panel when
        // this opening tween ends.
        EventDelegate.Remove(TweenObj.onFinished, OnFinished);
        TweenObj.to = new Vector3(1, 1, 1);

        LMMonoSignleton<SoundManager>.GetInstance().PlaySoud(enSound.KEY_SHOW);
    }

    public void OnBackEvent()
    {
        TweenScale TweenObj = TweenScale.Begin(mBkg.gameObject, 0.2f, new Vector3(1, 1, 1));
        TweenObj.to = new Vector3(1, 0, 1);

        EventDelegate.Add(TweenObj.onFinished, OnFinished);

        LMMonoSignleton<SoundManager>.GetInstance().PlaySoud(enSound.KEY_SHOW);
    }

    void OnFinished()
    {
        gameObject.SetActive(false);
    }
    #endregion
}
