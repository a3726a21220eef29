/*
 * A list cell that shows a head sprite chosen by index and reports that index to a caller-supplied
 * callback when its button is clicked. SetDisplay sets the index and callback used by clicks.
 */
using UnityEngine;
using UnityEngine.UI;

public class UGUIProfileItem : MonoBehaviour
{
	#region Public Menber
	public OnCellEvent onCellEvent;
	public delegate void OnCellEvent(int iIndex);
	#endregion

	#region Private Menber
	[SerializeField]
	private Button mButton;
	[SerializeField]
	private Image mHeadImage;
	[SerializeField]
	private GameObject mSelectMark;


	private int mIndex;
	#endregion

	#region Unity Function
	void Start ()
	{
	}

	void OnEnable ()
	{
		// Pairing this with the removal in OnDisable keeps one listener per enable cycle, so
		// re-enabling never fires the callback twice.
		mButton.onClick.AddListener (HandleClickEvent);
	}

	void OnDisable ()
	{
		mButton.onClick.RemoveListener (HandleClickEvent);
	}

	void OnDestroy()
	{
		onCellEvent = null;

		mButton = null;
		mHeadImage = null;
		mSelectMark = null;
	}
	#endregion

	#region Public Function
	public void Selected(bool bSelected)
	{
		mSelectMark.SetActive (bSelected);
	}

	public void SetDisplay(int iIndex, OnCellEvent callback)
	{
		mIndex = iIndex;
		onCellEvent = callback;

		// Index 3 loads the Resources asset at "Head/3".
		Sprite flagSprite = Resources.Load<Sprite>("Head/" + iIndex);
		mHeadImage.sprite = flagSprite;
	}
	#endregion

	#region Private Function
	#endregion

	#region Event Function
	private void HandleClickEvent()
	{
		// A click before SetDisplay supplies a callback is ignored.
		if (onCellEvent != null)
		{
			onCellEvent(mIndex);
		}
	}
	#endregion
}
