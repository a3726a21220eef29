/*
 * Pops a panel in or out by scaling mImage, playing the same sound both ways. Showing resets the
 * scale to zero, activates the panel and grows it to 1 over 0.25s. Hiding shrinks it and
 * deactivates the panel in the tween's completion callback.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

/// <summary>
/// 显示动画。
/// </summary>
public class UGUIShowAnimation : MonoBehaviour
{
	[SerializeField]
	private Image mImage = null;

	/// <summary>
	/// 摧毁的时候执行。
	/// </summary>
	void OnDestroy()
	{
		mImage = null;
	}

	/// <summary>
	/// 设置显示。
	/// </summary>
	/// <param name="bShow">If set to <c>true</c> b show.</param>
	public void SetDisplay(bool bShow)
	{
        LMMonoSignleton<SoundManager>.GetInstance().PlaySoud(enSound.KEY_SHOW);

        if (bShow)
		{
			mImage.transform.localScale = new Vector3 (0f, 0f, 0f);

			this.gameObject.SetActive (true);
			mImage.rectTransform.DOScale (new Vector3 (1f, 1f, 1f), 0.25f);
		}
		else
		{
			TweenCallback callback = () =>
			{
				this.gameObject.SetActive(false);
			};
			// Deactivation waits for the shrink to finish; deactivating at once would hide the
			// panel before the animation could be seen.
			mImage.rectTransform.DOScale (new Vector3 (0f, 0f, 0f), 0.25f).OnComplete (callback);
		}
	}
}
