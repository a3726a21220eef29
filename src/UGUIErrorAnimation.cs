/*
 * Shows the error count. Up to three errors appear as lit icons in mImageArray; above three, the
 * icons are hidden and the number is shown as text. PlayAnimation animates the newest error, and
 * SetDefault sets the same layout without animation.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

/// <summary>
/// 错误动画。
/// </summary>
public class UGUIErrorAnimation : MonoBehaviour
{
	[SerializeField]
	private Image[] mImageArray = null;
	[SerializeField]
	private GameObject mImageRoot = null;
	[SerializeField]
	private GameObject mRoot = null;
	[SerializeField]
	private Text mRootText = null;

	/// <summary>
	/// 摧毁的时候执行。
	/// </summary>
	void OnDestroy()
	{
		for (int i = 0; i < mImageArray.Length; i++)
		{
			mImageArray [i] = null;
		}
		mImageArray = null;
		mRoot = null;
		mRootText = null;
		mImageRoot = null;
	}

	/// <summary>
	/// 播放动画。
	/// </summary>
	/// <param name="iErrorCount">错误次数。</param>
	public void PlayAnimation(int iErrorCount)
	{
		if (iErrorCount <= 3)
		{
			mImageRoot.SetActive (true);
			mRoot.SetActive (false);

			// Precondition: iErrorCount is at least 1, since counts 1 to 3 address slots 0 to 2.
			// The icon fades toward 30% alpha over 0.45s while shaking for 0.5s.
			mImageArray [iErrorCount - 1].DOColor (new Color (1f, 1f, 1f, 0.3f), 0.45f);

			TweenCallback callback = () =>
			{
				// Runs after the shake, which outlasts the fade, so the icon ends fully opaque
				// white with a final punch.
				mImageArray [iErrorCount - 1].color = new Color (1f, 1f, 1f, 1f);
                mImageArray[iErrorCount - 1].rectTransform.DOPunchScale(new Vector3(1f, 1f, 1f), 0.3f);
			};
			mImageArray [iErrorCount - 1].rectTransform.DOShakeScale(0.5f, 1f, 10).OnComplete(callback);
		}
		else
		{
			mImageRoot.SetActive (false);
			mRoot.SetActive (true);
			mRootText.text = iErrorCount.ToString ();

			// mRoot itself must carry a Text component for this shake.
			mRoot.GetComponent<Text> ().rectTransform.DOShakeScale (0.5f, 1f, 10);
		}
	}

	public void SetDefault(int iErrorCount)
	{
		if (iErrorCount <= 3)
		{
			mRoot.SetActive (false);
			mImageRoot.SetActive (true);

			for (int i = 0; i < mImageArray.Length; i++)
			{
				// Slots below the count are white and the rest black; for example, a count of 2
				// lights slots 0 and 1 and leaves slot 2 black.
				if (i < iErrorCount)
				{
					mImageArray [i].color = new Color (1f, 1f, 1f, 1f);
				}
				else
				{
					mImageArray [i].color = new Color (0f, 0f, 0f, 1f);
				}
			}
		}
		else
		{
			mImageRoot.SetActive (false);
			mRoot.SetActive (true);
			mRootText.text = iErrorCount.ToString ();
		}
	}
}
