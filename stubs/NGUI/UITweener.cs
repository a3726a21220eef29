// Stand-in for NGUI's tweens (UITweener, TweenScale, TweenAlpha, TweenPosition, TweenRotation) and EventDelegate:
// a tween runs in its Update with the frame loop after its delay, sets the final value at its end, calls onFinished
// and (Style.Once) disables itself.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	private readonly Callback mCallback;

	private EventDelegate(Callback callback) { mCallback = callback; }

	/// <summary>Keeps one of each callback.</summary>
	public static void Add(List<EventDelegate> list, Callback callback)
	{
		if (list.FindIndex(del => del.mCallback == callback) < 0) list.Add(new EventDelegate(callback));
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		return list.RemoveAll(del => del.mCallback == callback) > 0;
	}

	public static void Execute(List<EventDelegate> list)
	{
		for (int i = 0; i < list.Count; i++) list[i].mCallback();
	}
}

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public float delay;
	public float duration = 1f;
	public Style style = Style.Once;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	private float mElapsed;

	protected abstract void Sample(float fFactor);

	public void ResetToBeginning()
	{
		mElapsed = 0f;
		Sample(0f);
	}

	public void PlayForward()
	{
		// Only enables the tween. NGUI's PlayForward also sets the play direction, and this stub
		// has no reverse play.
		enabled = true;
	}

	/// <summary>Reuses the tweener on the object (or adds one), sets the duration and restarts it.</summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.mElapsed = 0f;
		comp.enabled = true;
		return comp;
	}

	void Update()
	{
		mElapsed += Time.deltaTime;
		if (mElapsed < delay) return;
		// The factor is used as it is. NGUI's UITweener also passes it through its easing method
		// and animation curve, which this stub lacks.
		float fFactor = duration > 0f ? (mElapsed - delay) / duration : 1f;
		if (style == Style.Loop) Sample(fFactor % 1f);
		else if (style == Style.PingPong) Sample(1f - Mathf.Abs(fFactor % 2f - 1f));
		else if (fFactor < 1f) Sample(fFactor);
		else
		{
			Sample(1f);
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Sample(float fFactor) { transform.localScale = Vector3.Lerp(from, to, fFactor); }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = go.transform.localScale;
		comp.to = scale;
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float fFactor) { transform.localPosition = Vector3.Lerp(from, to, fFactor); }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = go.transform.localPosition;
		comp.to = pos;
		return comp;
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float fFactor) { transform.localEulerAngles = Vector3.Lerp(from, to, fFactor); }
}

/// <summary>Tweens the alpha of the UIWidget on the object (or below it).</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	private UIWidget Widget { get { return gameObject.GetComponentInChildren<UIWidget>(); } }

	protected override void Sample(float fFactor)
	{
		UIWidget widget = Widget;
		if (widget != null) widget.alpha = Mathf.Lerp(from, to, fFactor);
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		UIWidget widget = comp.Widget;
		comp.from = widget != null ? widget.alpha : 1f;
		comp.to = alpha;
		return comp;
	}
}
