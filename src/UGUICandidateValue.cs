/*
 * Keeps one cell's set of toggled candidate digits. Each digit shows or hides the Text whose
 * GameObject name matches it. SetDisplay toggles a digit, CheckValue only removes one, and
 * ClearValue empties the set and hides every Text. GetValue encodes which slots are visible as a
 * digit string.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

/// <summary>
/// 候选值。
/// </summary>
public class UGUICandidateValue : MonoBehaviour
{
	[SerializeField]
	private Text[] malueTextArray = null;

	/// <summary>
	/// Used as a set: key and value are both the digit, and presence means that candidate is
	/// currently shown.
	/// </summary>
	private Dictionary<int, int> mDic = new Dictionary<int, int> ();

	private void OnEnable()
	{
	}

	private void OnDisable()
	{
	}

	/// <summary>
	/// 摧毁的时候执行。
	/// </summary>
	void OnDestroy()
	{
		for (int i = 0; i < malueTextArray.Length; i++)
		{
			malueTextArray [i] = null;
		}
		malueTextArray = null;
	}

	/// <summary>
	/// 设置显示。
	/// </summary>
	public void SetDisplay(int iValue)
	{
		bool bActive = false;
		// Toggle: a digit already present is removed and its Text hidden, and a new digit is added
		// and shown, so calling twice with 5 returns to the starting state.
		if (mDic.ContainsKey (iValue))
		{
			bActive = false;

			mDic.Remove (iValue);
		}
		else
		{
			bActive = true;

			mDic.Add (iValue, iValue);
		}

		for (int i = 0; i < malueTextArray.Length; i++)
		{
			// A Text is found by its GameObject name equal to the digit's string; for example, 5
			// matches an object named "5". Only the first match is changed, and a digit with no
			// match changes the set but nothing on screen.
			if (malueTextArray [i].gameObject.name.Equals (iValue.ToString ()))
			{
				malueTextArray [i].gameObject.SetActive (bActive);

				break;
			}
		}
	}

	public void CheckValue(int iValue)
	{
		bool bCheckOK = false;
		if (mDic.ContainsKey (iValue))
		{
			bCheckOK = true;

			mDic.Remove (iValue);
		}

		// A digit not in the set is ignored, so its Text is left as it is.
		if (bCheckOK)
		{
			for (int i = 0; i < malueTextArray.Length; i++)
			{
				if (malueTextArray [i].gameObject.name.Equals (iValue.ToString ()))
				{
					malueTextArray [i].gameObject.SetActive (false);

					break;
				}
			}
		}
	}

	/// <summary>
	/// 清除显示。
	/// </summary>
	public void ClearValue()
	{
		mDic.Clear ();

		for (int i = 0; i < malueTextArray.Length; i++)
		{
			malueTextArray [i].gameObject.SetActive (false);
		}
	}

	public string GetValue()
	{
		string strValue = string.Empty;

		for (int i = 0; i < malueTextArray.Length; i++)
		{
			if (malueTextArray [i].gameObject.activeSelf)
			{
				// The digit written is the slot position i + 1, not the GameObject name. With nine
				// slots where slots 0 and 2 are active, the result is "103000000".
				strValue += i + 1;
				continue;
			}

			strValue += 0;
		}

		return strValue;
	}
}
