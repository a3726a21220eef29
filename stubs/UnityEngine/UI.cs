// Stand-in for Unity's UI (UnityEngine.UI), its events (UnityEngine.Events, UnityEngine.EventSystems) and
// scene loading (UnityEngine.SceneManagement): components that hold what the screen shows and pass clicks on.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		readonly List<UnityAction> mListeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { mListeners.Add(call); }
		public void RemoveListener(UnityAction call) { mListeners.RemoveAll(l => l == call); }
		public void Invoke() { foreach (UnityAction call in mListeners.ToArray()) call(); }
	}

	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> mListeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { mListeners.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { mListeners.RemoveAll(l => l == call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in mListeners.ToArray()) call(arg0); }
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData { }

	public interface IPointerClickHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;
	using UnityEngine.EventSystems;

	public class Graphic : MonoBehaviour
	{
		[SerializeField] Color mColor = Color.white;
		public Color color { get { return mColor; } set { mColor = value; } }
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public class Text : Graphic
	{
		[SerializeField] string mText = string.Empty;
		public string text { get { return mText; } set { mText = value; } }
	}

	public class Image : Graphic
	{
		[SerializeField] Sprite mSprite;
		public Sprite sprite { get { return mSprite; } set { mSprite = value; } }
	}

	public class Outline : MonoBehaviour
	{
		[SerializeField] Color mEffectColor = Color.black;
		public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }
	}

	/// <summary>A pointer click on an active, enabled button invokes onClick.</summary>
	public class Button : MonoBehaviour, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

		public void OnPointerClick(PointerEventData eventData)
		{
			if (enabled && gameObject.activeInHierarchy) onClick.Invoke();
		}
	}

	public class InputField : MonoBehaviour
	{
		[SerializeField] string mText = string.Empty;
		public string text { get { return mText; } set { mText = value; } }
	}

	/// <summary>Scrolling moves the content and reports its new position.</summary>
	public class ScrollRect : MonoBehaviour
	{
		public class ScrollRectEvent : UnityEvent<Vector2> { }
		public RectTransform content;
		public ScrollRectEvent onValueChanged { get; } = new ScrollRectEvent();

		public void Scroll(Vector2 delta)
		{
			content.anchoredPosition = content.anchoredPosition + delta;
			onValueChanged.Invoke(content.anchoredPosition);
		}
	}

	/// <summary>While enabled, lays its children out in cells from the top left, row by row.</summary>
	public class GridLayoutGroup : MonoBehaviour
	{
		public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }
		public Constraint constraint = Constraint.FixedColumnCount;
		public int constraintCount = 1;
		public Vector2 cellSize = new Vector2(100f, 100f);
		public Vector2 spacing = Vector2.zero;

		void Update()
		{
			for (int i = 0; i < transform.childCount; i++)
			{
				int iLine = i / constraintCount, iPlace = i % constraintCount;
				int iCol = constraint == Constraint.FixedRowCount ? iLine : iPlace;
				int iRow = constraint == Constraint.FixedRowCount ? iPlace : iLine;
				((RectTransform)transform.GetChild(i)).anchoredPosition = new Vector2(
					iCol * (cellSize.x + spacing.x) + cellSize.x / 2f, -(iRow * (cellSize.y + spacing.y) + cellSize.y / 2f));
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Host side: the builder that makes the scene of that name.</summary>
		public static void RegisterScene(string sceneName, Action builder) { EngineLoop.mScenes[sceneName] = builder; }

		/// <summary>Loads at the end of the frame; an unknown name logs an error and gives null, as Unity does.</summary>
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			if (!EngineLoop.mScenes.ContainsKey(sceneName))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return null;
			}
			EngineLoop.mPendingScene = sceneName;
			EngineLoop.mPendingOperation = new AsyncOperation();
			return EngineLoop.mPendingOperation;
		}
	}
}
