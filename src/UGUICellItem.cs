/*
 * UGUICellItemData carries one cell's row, column, value and flags, and UGUICellItem draws it.
 * SetDisplay stores the data, sets the text, optionally plays a pop-and-spin tween, shades
 * alternate 3x3 boxes, and hides the candidate panel once a value exists. Selection and notice
 * states are kept only as the active flags of overlay images, which IsSelected and
 * IsSameNoticeShow read back. A button click is forwarded through onCellClick, with the listener
 * added in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// iValue 0 stands for an empty cell, since SetDisplay shows empty text for it.
/// </summary>
public class UGUICellItemData
{
	public int iRow;
	public int iCol;
	public int iValue;
	public int iCandidate;
	public bool bInputValue;
	public bool bShowAnimation;
}

/// <summary>
/// 9X9单元格子。
/// </summary>
public class UGUICellItem : MonoBehaviour
{
	public delegate void OnCellClickEvent(GameObject gameObject);

	/// <summary>
	/// Called with this cell's GameObject, not its data; when null, clicks do nothing.
	/// </summary>
	[HideInInspector]
	public OnCellClickEvent onCellClick = null;

	[SerializeField]
	private Button mCellItemButton = null;
	[SerializeField]
	private Image mCellItemBkgImage = null;
	[SerializeField]
	private Text mCellItemValueText = null;
	[SerializeField]
	private UGUICandidateValue mCandidateValue = null;

	[SerializeField]
	private Image mCellItemSelectedImage = null;
	[SerializeField]
	private Image mCellItemSameNoticeImage = null;
	[SerializeField]
	private Image mCellItemNoticeImage = null;

	private UGUICellItemData mUGUICellItemData = null;

	private void OnEnable()
	{
		mCellItemButton.onClick.AddListener (HandleCellItemClickEvent);
	}

	private void OnDisable()
	{
		mCellItemButton.onClick.RemoveListener (HandleCellItemClickEvent);
	}

	/// <summary>
	/// 摧毁的时候执行。
	/// </summary>
	void OnDestroy()
	{
		mCellItemButton = null;
		mCellItemBkgImage = null;
		mCellItemValueText = null;
		mCandidateValue = null;

		mCellItemSelectedImage = null;
		mCellItemSameNoticeImage = null;

		mCellItemNoticeImage = null;

		onCellClick = null;
	}

	public void SetCellItemColor(UGUICellItemData data)
	{
		// A nonzero value not flagged as input is drawn black. Input values and empty cells are
		// drawn grey. The text needs an Outline component, whose colour is kept equal to the text
		// colour.
		if (data.iValue > 0 && !data.bInputValue)
		{
			Color cValue = new Color (0f, 0f, 0f, 1f);
			mCellItemValueText.color = cValue;

			Outline outLineUICellItemValue = mCellItemValueText.GetComponent<Outline> ();
			outLineUICellItemValue.effectColor = cValue;
		}
		else
		{
			Color cValue = new Color (0.4f, 0.4f, 0.4f, 1f);
			mCellItemValueText.color = cValue;

			Outline outLineUICellItemValue = mCellItemValueText.GetComponent<Outline> ();
			outLineUICellItemValue.effectColor = cValue;
		}
	}

	/// <summary>
	/// 设置显示。
	/// </summary>
	/// <param name="data">Data.</param>
	public void SetDisplay(UGUICellItemData data)
	{
		mUGUICellItemData = data;

		// Zero becomes an empty string, which HasValue then reports as no value.
		mCellItemValueText.text = data.iValue == 0 ? string.Empty : data.iValue.ToString ();

		if (data.bShowAnimation)
		{
			// The text grows to 1.25 over 0.4s and then, in the completion callback, shrinks back
			// to 1 over 0.6s. A full 360-degree spin over 1s runs alongside; FastBeyond360 makes
			// the tween turn all the way instead of treating 360 as no change.
			TweenCallback callback = () =>
			{
				mCellItemValueText.rectTransform.DOScale(new Vector3(1f, 1f, 1f), 0.6f);
			};
			mCellItemValueText.rectTransform.DOScale (new Vector3 (1.25f, 1.25f, 1.25f), 0.4f).OnComplete (callback);
			mCellItemValueText.rectTransform.DOLocalRotate (new Vector3 (0f, 0f, 360f), 1f, RotateMode.FastBeyond360);
		}

		// Shades the four edge-middle boxes (top-middle, middle-left, middle-right, bottom-middle)
		// and leaves the corners and the centre white. For example, row 4, column 1 falls in
		// middle-left and turns grey, while row 4, column 4 is the centre and stays white.
		if ((data.iRow >= 0 && data.iRow < 3 && (data.iCol > 2 && data.iCol < 6)) ||
			(data.iRow >= 3 && data.iRow < 6 && (data.iCol >= 0 && data.iCol < 3)) ||
			(data.iRow >= 3 && data.iRow < 6 && (data.iCol >= 6 && data.iCol < 9)) ||
			(data.iRow >= 6 && data.iRow < 9 && (data.iCol >= 3 && data.iCol < 6)))
		{
			mCellItemBkgImage.color = new Color (200/255f, 200/255f, 200/255f, 180/255f);
		}
		else
		{
			mCellItemBkgImage.color = new Color (1f, 1f, 1f, 1f);
		}

		// Only a positive value clears and hides the candidates; a value of 0 leaves the candidate
		// panel as it was.
		if (data.iValue > 0)
		{
			mCandidateValue.ClearValue ();
			mCandidateValue.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Same pop-and-spin tween as in SetDisplay, played without touching the stored data.
	/// </summary>
	public void PlayAnimation()
	{
		TweenCallback callback = () =>
		{
			mCellItemValueText.rectTransform.DOScale(new Vector3(1f, 1f, 1f), 0.6f);
		};
		mCellItemValueText.rectTransform.DOScale (new Vector3 (1.25f, 1.25f, 1.25f), 0.4f).OnComplete (callback);
		mCellItemValueText.rectTransform.DOLocalRotate (new Vector3 (0f, 0f, 360f), 1f, RotateMode.FastBeyond360);
	}

	/// <summary>
	/// 是否有值。
	/// </summary>
	/// <returns><c>true</c>, if value was hased, <c>false</c> otherwise.</returns>
	public bool HasValue()
	{
		// Judged from the displayed text, not from the stored data.
		if (mCellItemValueText.text != null && mCellItemValueText.text.Length > 0)
			return true;

		return false;
	}

	public UGUICellItemData GetData()
	{
		return mUGUICellItemData;
	}

	/// <summary>
	/// 是否被选中。
	/// </summary>
	/// <returns><c>true</c>, if selected was ised, <c>false</c> otherwise.</returns>
	public bool IsSelected()
	{
		// Selection state exists only as the selected overlay's active flag.
		return mCellItemSelectedImage.gameObject.activeSelf;
	}

	public void Selected(bool bSelected)
	{
		mCellItemSelectedImage.gameObject.SetActive (bSelected);
	}

	/// <summary>
	/// 要提示。
	/// </summary>
	public void SetNotice(bool bShowNotice)
	{
		if (bShowNotice)
		{
			mCellItemNoticeImage.gameObject.SetActive (true);
		}
		else
		{
			mCellItemNoticeImage.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// 要相同的提示。
	/// </summary>
	public void SetSameNotice(bool bSelected)
	{
		if (bSelected)
		{
			mCellItemSameNoticeImage.gameObject.SetActive (true);
		}
		else
		{
			mCellItemSameNoticeImage.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// 是否应该显示相同的值。
	/// </summary>
	/// <returns><c>true</c>, if same notice should be shown, <c>false</c> otherwise.</returns>
	public bool IsSameNoticeShow()
	{
		return mCellItemSameNoticeImage.gameObject.activeSelf;
	}

	/// <summary>
	/// Activates the candidate panel first, then toggles the digit in it.
	/// </summary>
	public void SetEditCandidate(int iValue)
	{
		mCandidateValue.gameObject.SetActive (true);
		mCandidateValue.SetDisplay (iValue);
	}

	public void CheckCandidateValue(int iValue)
	{
		// Only removes the digit if present; it never adds one.
		mCandidateValue.CheckValue (iValue);
	}

	public string GetCandidateValue()
	{
		return mCandidateValue.GetValue ();
	}

	/// <summary>
	/// 处理按钮事件。
	/// </summary>
	private void HandleCellItemClickEvent()
	{
		if (onCellClick != null)
			onCellClick (this.gameObject);
	}
}
