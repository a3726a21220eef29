// Stand-in for DOTween (DG.Tweening): tweens on transforms and graphics that advance with the frame loop, driven by
// one "[DOTween]" object kept across scenes; at its end a tween sets the final value and calls OnComplete.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease { Linear, OutQuad }

	public enum RotateMode { Fast, FastBeyond360 }

	public abstract class Tween
	{
		internal Object mTarget;
		internal float mDuration;
		internal float mElapsed;
		internal Ease mEase = Ease.OutQuad;
		internal System.Action<float> mSetter;
		internal TweenCallback mOnComplete;

		/// <summary>Advances the tween; true at its end.</summary>
		internal bool Step(float fDelta)
		{
			mElapsed += fDelta;
			float f = mDuration > 0f ? Mathf.Clamp01(mElapsed / mDuration) : 1f;
			mSetter(mEase == Ease.OutQuad ? f * (2f - f) : f);
			return f >= 1f;
		}
	}

	public class Tweener : Tween { }

	/// <summary>Steps every live tween once a frame.</summary>
	internal class DOTweenDriver : MonoBehaviour
	{
		private static DOTweenDriver mDriver;
		private static readonly List<Tween> mTweens = new List<Tween>();

		internal static Tweener Play(Object target, float duration, System.Action<float> setter)
		{
			if (mDriver == null)
			{
				GameObject go = new GameObject("[DOTween]");
				Object.DontDestroyOnLoad(go);
				mDriver = go.AddComponent<DOTweenDriver>();
			}
			Tweener tween = new Tweener { mTarget = target, mDuration = duration, mSetter = setter };
			mTweens.Add(tween);
			return tween;
		}

		void Update()
		{
			foreach (Tween tween in mTweens.ToArray())
			{
				if (tween.mTarget == null) mTweens.Remove(tween);
				else if (tween.Step(Time.deltaTime))
				{
					mTweens.Remove(tween);
					if (tween.mOnComplete != null) tween.mOnComplete();
				}
			}
		}

		void OnDestroy()
		{
			mTweens.Clear();
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 vFrom = target.position;
			return DOTweenDriver.Play(target, duration, f => target.position = Vector3.Lerp(vFrom, endValue, f));
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 vFrom = target.localScale;
			return DOTweenDriver.Play(target, duration, f => target.localScale = Vector3.Lerp(vFrom, endValue, f));
		}

		/// <summary>Fast turns the shortest way; FastBeyond360 turns by the full difference (0 -> 360 is one spin).</summary>
		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
		{
			Vector3 vFrom = target.localEulerAngles;
			Vector3 vTo = mode == RotateMode.Fast ? vFrom + new Vector3(Shortest(endValue.x - vFrom.x), Shortest(endValue.y - vFrom.y), Shortest(endValue.z - vFrom.z)) : endValue;
			return DOTweenDriver.Play(target, duration, f => target.localEulerAngles = Vector3.Lerp(vFrom, vTo, f));
		}

		/// <summary>Scale shakes around its start, on each axis by strength within randomness (degrees), and ends there.</summary>
		public static Tweener DOShakeScale(this Transform target, float duration, float strength, int vibrato, float randomness = 90, bool fadeOut = true)
		{
			float fSpread = randomness / 180f;
			Vector3 vAmp = new Vector3(1f + Random.Range(-fSpread, fSpread), 1f + Random.Range(-fSpread, fSpread), 1f + Random.Range(-fSpread, fSpread)) * strength;
			return Vibrate(target, vAmp, duration, vibrato, 1f, fadeOut);
		}

		/// <summary>Scale punches towards start + punch and swings back (elasticity: how far past the start), ending at the start.</summary>
		public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
		{
			return Vibrate(target, punch, duration, vibrato, elasticity, true);
		}

		public static Tweener DOColor(this Graphic target, Color endValue, float duration)
		{
			Color cFrom = target.color;
			return DOTweenDriver.Play(target, duration, f => target.color = Color.Lerp(cFrom, endValue, f));
		}

		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.mEase = ease;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.mOnComplete = action;
			return t;
		}

		static float Shortest(float fDelta)
		{
			fDelta %= 360f;
			return fDelta > 180f ? fDelta - 360f : (fDelta < -180f ? fDelta + 360f : fDelta);
		}

		/// <summary>Oscillates the scale around its start by vAmp, iVibrato half-swings, ending at the start.</summary>
		static Tweener Vibrate(Transform target, Vector3 vAmp, float duration, int iVibrato, float fElasticity, bool bFadeOut)
		{
			Vector3 vFrom = target.localScale;
			Tweener tween = DOTweenDriver.Play(target, duration, f =>
			{
				float fSwing = f >= 1f ? 0f : Mathf.Sin(Mathf.PI * iVibrato * f) * (bFadeOut ? 1f - f : 1f);
				target.localScale = vFrom + vAmp * (fSwing < 0f ? fSwing * fElasticity : fSwing);
			});
			tween.mEase = Ease.Linear;
			return tween;
		}
	}
}

namespace DG.Tweening.Core
{
	// Keeps the namespace that src/ names by `using`; no type of it is used.
	internal static class CoreNamespace { }
}

namespace DG.Tweening.Plugins.Options
{
	// Keeps the namespace that src/ names by `using`; no type of it is used.
	internal static class OptionsNamespace { }
}
