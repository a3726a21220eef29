/*
 * Runs an information panel whose background unfolds vertically, after which the home button and
 * title fade in. Closing reverses this, hides the panel and runs any armed callback. SetDisplay
 * and OnBack swap the finish handler on the background's scale tween, because TweenScale.Begin
 * reuses the tween on that object. OnHomeEvent arms HandleHomeEvent, so the home event is raised
 * only after the panel is hidden.
 */
using UnityEngine;

public class UIInfoTips : MonoBehaviour
{
    public delegate void HandleCallbackDelegate();

    #region Unity Interface
    public UISprite mBkg;
    public GameObject mHomeBtn;
    public GameObject mTitle;
    public UISprite mBtnSprite;

    public HandleCallbackDelegate OnHomeCallback = null;
    public HandleCallbackDelegate OnNextCallback = null;

    void OnDestroy()
    {
        mBkg = null;
        mHomeBtn = null;
        mTitle = null;
        OnHomeCallback = null;
        OnNextCallback = null;
        mBtnSprite = null;
    }

    public void SetDisplay()
    {
        LMMonoSignleton<SoundManager>.GetInstance().PlaySoud(enSound.KEY_SHOW);
        
        // The background is collapsed to zero height before activation, so the first visible frame
        // shows it folded.
        mBkg.transform.localScale = new Vector3(1, 0, 1);

        gameObject.SetActive(true);

        // Widths come from LMUITools, so its Awake must have run before this is called.
        mBkg.width = LMUITools.Instance.m_realWidth;
        mBtnSprite.width = LMUITools.Instance.m_realWidth;

        TweenScale TweenObj = TweenScale.Begin(mBkg.gameObject, 0.3f, new Vector3(1, 0, 1));
        TweenObj.to = new Vector3(1, 1, 1);

        // Removing the close handler stops this opening tween from hiding the panel and firing
        // callbacks when it ends.
        EventDelegate.Remove(TweenObj.onFinished, OnEndFinished);
        EventDelegate.Add(TweenObj.onFinished, OnStartFinished);
    }

    void OnStartFinished()
    {
        mBkg.transform.localScale = new Vector3(1, 1, 1);

        TweenAlpha TweenHomeObj = TweenAlpha.Begin(mHomeBtn, 0.4f, 0f);
        TweenHomeObj.to = 1;

        TweenAlpha TweenTitleObj = TweenAlpha.Begin(mTitle, 0.4f, 0f);
        TweenTitleObj.to = 1;
    }

    public void OnBackEvent()
    {
        // Hides the panel at once, with no animation and no callbacks.
        gameObject.SetActive(false);
    }

    public void OnBack()
    {
        TweenAlpha TweenHomeObj = TweenAlpha.Begin(mHomeBtn, 0.3f, 1f);
        TweenHomeObj.to = 0;

        TweenAlpha TweenTitleObj = TweenAlpha.Begin(mTitle, 0.3f, 1f);
        TweenTitleObj.to = 0;

        TweenScale TweenObj = TweenScale.Begin(mBkg.gameObject, 0.3f, new Vector3(1, 1, 1));
        TweenObj.to = new Vector3(1, 0, 1);

        EventDelegate.Remove(TweenObj.onFinished, OnStartFinished);
        EventDelegate.Add(TweenObj.onFinished, OnEndFinished);
    }

    void OnEndFinished()
    {
        gameObject.SetActive(false);

        // The next callback runs before the home callback. Each handler clears its own field
        // before raising its event, so it fires once per close.
        if (OnNextCallback != null)
        {
            OnNextCallback();
        }

        if (OnHomeCallback != null)
        {
            OnHomeCallback();
        }
    }

    public void OnHomeEvent()
    {
        OnHomeCallback = HandleHomeEvent;
        OnNextCallback = null;
        OnBack();

        // The sound plays while the fade-out and fold tweens that OnBack started are running.
        LMMonoSignleton<SoundManager>.GetInstance().PlaySoud(enSound.KEY_SHOW);
    }

    void HandleHomeEvent()
    {
        OnHomeCallback = null;
        LMMonoSignleton<GlobalEventManager>.GetInstance().SetEvent((int)GlobalEventDef.EVENT_GLOBAL_HOME, null);
    }

    void HandleNextEvent()
    {
        OnNextCallback = null;
        LMMonoSignleton<GlobalEventManager>.GetInstance().SetEvent((int)GlobalEventDef.EVENT_GLOBAL_NEXT, null);
    }

    #endregion
}
