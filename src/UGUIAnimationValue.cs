/*
 * Moves a Text to a target with DOTween, then passes the caller's context to the caller's
 * callback. The caller then picks DoSuccessAnimation (punch scale) or DoErrorAnimation (shake,
 * then return home). While mIsAnimation is set, further DoAnimation calls are ignored. Only the
 * success call or the end of the error return clears it. DoInit puts the Text back at the local
 * position cached in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Carries row, column, value and cell back to the callback unchanged.
/// </summary>
public class AnimationContext
{
	public int iRow;
	public int iCol;
	public int iValue;
	public UGUICellItem mUGUICellItem;
}
/// <summary>
/// UGUI 动画
/// </summary>
public class UGUIAnimationValue : MonoBehaviour
{
	[SerializeField]private Text mTextMoveAnimation;
	[HideInInspector]public HandleAnimationEvent OnAnimationEvent;
	private AnimationContext mAnimationContext;
	private	bool		mIsAnimation 	= false;
	private Vector3	mCachePos 		= Vector3.zero;

	private float mSpeed = 8f;



	public	delegate void 	HandleAnimationEvent(UGUIAnimationValue animationValue ,AnimationContext context);
	
	private void Start()
	{
		// Cached so that DoInit can restore the starting spot.
		mCachePos = mTextMoveAnimation.transform.localPosition;
	}

	private void OnDestroy()
	{
		mTextMoveAnimation = null;
		OnAnimationEvent = null;
	}

	public void DoAnimation(Vector3 pos,HandleAnimationEvent callBack,AnimationContext context = null)
	{
		if(mIsAnimation)
			return;
		mIsAnimation 		= true;
		mAnimationContext 	= context;
		OnAnimationEvent 	= callBack;
		mTextMoveAnimation.gameObject.SetActive (true);

		// Distance is measured from this object, not from the Text's current spot. A distance of 4
		// at speed 8 takes 0.5 seconds.
		float disSpan = (this.transform.position - pos).magnitude;
		float time = disSpan / mSpeed;
		mTextMoveAnimation.rectTransform.DOMove (pos, time).SetEase (Ease.OutQuad).OnComplete (HandleMoveOnCompleteEvent);

	}

	public bool IsAnimationShow()
	{
		return mIsAnimation;
	}

	public void DoErrorAnimation()
	{
		// This does not check or set mIsAnimation, so the flag stays set until the return move
		// finishes.
		mTextMoveAnimation.rectTransform.DOShakeScale (0.4f, 1.0f, 10, 90, true).OnComplete (HandleErrorCompleteEvent);
	}

	void HandleErrorCompleteEvent ()
	{
		mTextMoveAnimation.rectTransform.DOMove (this.transform.position, 0.4f).SetEase(Ease.OutQuad).OnComplete(()=>
		{
			mIsAnimation = false;
		});
	}

	void HandleMoveOnCompleteEvent ()
	{
		if (OnAnimationEvent != null) 
		{
			OnAnimationEvent (this, mAnimationContext);
		}
	}

	public Tweener DoSuccessAnimation()
	{ 
		// The flag is cleared at once, before the punch ends. The Tweener is returned so callers
		// can chain on it.
		mIsAnimation = false;
		return mTextMoveAnimation.rectTransform.DOPunchScale (new Vector3 (1, 1, 1), 0.3f, 10, 1);
	}

	public void DoInit()
	{
		mTextMoveAnimation.transform.localPosition = mCachePos;
	}


}
