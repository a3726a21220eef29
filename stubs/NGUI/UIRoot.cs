// Stand-in for NGUI's UIRoot, UICamera (its screen-resize event) and NGUITools.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles }

	public Scaling scalingStyle = Scaling.Flexible;
	public int manualHeight = 720;
}

public class UICamera : MonoBehaviour
{
	public delegate void OnScreenResize();
	public static OnScreenResize onScreenResize;

	private int mWidth;
	private int mHeight;

	void Start()
	{
		mWidth = Screen.width;
		mHeight = Screen.height;
	}

	/// <summary>Raises onScreenResize when the screen size has changed.</summary>
	void Update()
	{
		if (mWidth == Screen.width && mHeight == Screen.height) return;
		mWidth = Screen.width;
		mHeight = Screen.height;
		if (onScreenResize != null) onScreenResize();
	}
}

public static class NGUITools
{
	/// <summary>No audio device here: the clip is logged.</summary>
	public static void PlaySound(AudioClip clip)
	{
		Debug.Log("PlaySound " + clip.name);
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}
}
