/*
 * Tip panel with one text. SetDisplay plays a sound, activates the panel from zero scale, grows
 * it, and sets the text. The back button shrinks it over 0.2s, and OnComplete then deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

/// <summary>
/// 提示。
/// </summary>
public class UGUITips : MonoBehaviour
{
	[SerializeField]
	private Button mBackButton = null;
	[SerializeField]
	private Image mImage = null;
	[SerializeField]
	private Text mText = null;

	void OnDestroy()
	{
		mBackButton = null;
		mImage = null;
		mText = null;
	}

	void Start ()
	{
	}

	private void OnEnable()
	{
		mBackButton.onClick.AddListener (HandleBackEvent);
	}

	private void OnDisable()
	{
		mBackButton.onClick.RemoveListener (HandleBackEvent);
	}

	/// <summary>
	/// The default empty string clears any earlier tip text.
	/// </summary>
	public void SetDisplay(string strContent = "")
	{
        LMMonoSignleton<SoundManager>.GetInstance().PlaySoud(enSound.KEY_SHOW);

        mImage.transform.localScale = new Vector3 (0f, 0f, 0f);

		this.gameObject.SetActive (true);
		mImage.rectTransform.DOScale (new Vector3 (1f, 1f, 1f), 0.25f);

		mText.text = strContent;
	}

	/// <summary>
	/// 处理返回事件。
	/// </summary>
	private void HandleBackEvent()
	{
        LMMonoSignleton<SoundManager>.GetInstance().PlaySoud(enSound.KEY_SHOW);

		// The panel stays active until the shrink ends, when OnComplete deactivates it.
		mImage.rectTransform.DOScale (new Vector3 (0f, 0f, 0f), 0.2f).OnComplete (OnComplete);
	}

	private void OnComplete()
	{
		this.gameObject.SetActive(false);
	}
}
