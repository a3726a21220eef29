/*
 * Defines the message box kinds and the dialog that shows them. SetDisplay stores the callback,
 * lays out the buttons for the kind, plays a sound, and scales the panel in from zero. OK and
 * Cancel taps report their kind and this GameObject to the callback. Close shrinks the panel and
 * then calls UGUITools.Pop. CloseMessageBox clears the callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

/// <summary>
/// 消息框类型。
/// </summary>
public enum enMessageBoxType : int
{
	/// <summary>
	/// 确定。
	/// </summary>
	OK			=	1,
	/// <summary>
	/// 确定和取消。
	/// </summary>
	OK_CANCEL	=	OK | 2,
	/// <summary>
	/// 取消。
	/// </summary>
	CANCEL		=	4,
}

/// <summary>
/// 消息框。
/// </summary>
public class UGUIMessageBox : MonoBehaviour
{
	public delegate void OnMessageBoxEvent(enMessageBoxType type, GameObject obj);

	[SerializeField]
	private Button mOkButton = null;
	[SerializeField]
	private Button mCancelButton = null;

	[SerializeField]
	private Text mContentText = null;

	[SerializeField]
	private Image mImage = null;

	[SerializeField]
	private Button mCloseButton = null;

	private OnMessageBoxEvent mMessageBoxEvent = null;

	private enMessageBoxType mMessageBoxType = enMessageBoxType.OK;

	void Awake ()
	{
	}

	void Start ()
	{
	}

	private void OnEnable()
	{
		// Adding in OnEnable and removing in OnDisable keeps one listener per button while the box
		// is enabled.
		mOkButton.onClick.AddListener (HandleOkEvent);
		mCancelButton.onClick.AddListener (HandleCancelEvent);
		mCloseButton.onClick.AddListener (HandleCloseEvent);
	}

	private void OnDisable()
	{
		mOkButton.onClick.RemoveListener (HandleOkEvent);
		mCancelButton.onClick.RemoveListener (HandleCancelEvent);
		mCloseButton.onClick.RemoveListener (HandleCloseEvent);
	}

	///<summary>
	/// 摧毁的时候执行。
	///</summary>
	private void OnDestroy()
	{
		mMessageBoxEvent = null;
		mOkButton = null;
		mCancelButton = null;
		mContentText = null;
		mImage = null;
		mCloseButton = null;
	}

	/// <summary>
	/// 设置显示内容。
	/// </summary>
	public void SetDisplay(enMessageBoxType type, string strContent, OnMessageBoxEvent callback)
	{
		mMessageBoxEvent = callback;
		mMessageBoxType = type;
		// OK hides Cancel and centres the OK button at x 0. OK_CANCEL shows Cancel and moves OK to
		// x -160. Any other kind, such as CANCEL, leaves the previous layout in place.
		switch (type)
		{
		case enMessageBoxType.OK:
			mCancelButton.gameObject.SetActive (false);
			mOkButton.transform.localPosition = new Vector3 (0f, -114f, 0f);
			break;
		case enMessageBoxType.OK_CANCEL:
			mCancelButton.gameObject.SetActive (true);
			mOkButton.transform.localPosition = new Vector3 (-160f, -114f, 0f);
			break;
		}

        LMMonoSignleton<SoundManager>.GetInstance().PlaySoud(enSound.KEY_SHOW);

        // Reset to zero scale before activation, so the 0.25s grow always starts from nothing,
        // even when the box is reused.
        mImage.transform.localScale = new Vector3 (0f, 0f, 0f);
		mContentText.text = strContent;
		this.gameObject.SetActive (true);
		mImage.rectTransform.DOScale (new Vector3 (1f, 1f, 1f), 0.25f);
	}

	public void CloseMessageBox()
	{
		// Later OK or Cancel taps still play their sound but call no one.
		mMessageBoxEvent = null;
	}

	/// <summary>
	/// 处理确认事件。
	/// </summary>
	private void HandleOkEvent()
	{
        LMMonoSignleton<SoundManager>.GetInstance().PlaySoud(enSound.KEY_BTN_TAP);

        if (mMessageBoxEvent != null)
		{
			// Reports OK even when the box was shown as OK_CANCEL; Cancel reports CANCEL.
			mMessageBoxEvent (enMessageBoxType.OK, this.gameObject);
		}
	}

	/// <summary>
	/// 处理取消事件。
	/// </summary>
	private void HandleCancelEvent()
	{
        LMMonoSignleton<SoundManager>.GetInstance().PlaySoud(enSound.KEY_BTN_TAP);

        if (mMessageBoxEvent != null)
		{
			mMessageBoxEvent (enMessageBoxType.CANCEL, this.gameObject);
		}
	}

	/// <summary>
	/// 处理Close事件。
	/// </summary>
	void HandleCloseEvent()
	{
        LMMonoSignleton<SoundManager>.GetInstance().PlaySoud(enSound.KEY_SHOW);

        // UGUITools.Pop runs only after the 0.25s shrink completes.
        mImage.rectTransform.DOScale(new Vector3(0f, 0f, 0f), 0.25f).OnComplete (() =>
		{
			UGUITools.Pop ();
		});
	}
}
