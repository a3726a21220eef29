// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour):
// objects live in the EngineLoop, get their messages by reflection and die at the end of a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool mDestroyed;
		private string mName = string.Empty;

		public virtual string name { get { return mName; } set { mName = value; } }

		static bool IsNull(Object obj) { return ReferenceEquals(obj, null) || obj.mDestroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object obj) { return !IsNull(obj); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj, float t = 0f) { EngineLoop.ScheduleDestroy(obj); }

		public static T Instantiate<T>(T original) where T : Object { return (T)EngineLoop.Clone(original); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.mDontDestroy = true;
		}

		/// <summary>Active scene objects only.</summary>
		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in EngineLoop.LiveObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.mComponents)
						if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object { return FindObjectOfType(typeof(T)) as T; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> mComponents = new List<Component>();
		internal bool mActiveSelf = true;
		internal bool mDontDestroy;
		internal bool mIsPrefab;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			// Unity gives a new GameObject a plain Transform; here component 0 is always a
			// RectTransform, so casting any object's transform to RectTransform succeeds.
			RectTransform trans = new RectTransform();
			trans.mGameObject = this;
			mComponents.Add(trans);
			EngineLoop.Register(this);
		}

		public Transform transform { get { return (Transform)mComponents[0]; } }
		public bool activeSelf { get { return mActiveSelf; } }
		public bool activeInHierarchy
		{
			get { return mActiveSelf && !mDestroyed && !mIsPrefab && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (mActiveSelf == value) return;
			bool bWas = activeInHierarchy;
			mActiveSelf = value;
			if (bWas != activeInHierarchy) EngineLoop.ActiveChanged(this, !bWas);
		}

		public T GetComponent<T>() { foreach (Component c in mComponents) if (c is T t) return t; return default(T); }
		public Component GetComponent(Type type) { foreach (Component c in mComponents) if (type.IsInstanceOfType(c)) return c; return null; }
		public T[] GetComponents<T>() { List<T> list = new List<T>(); foreach (Component c in mComponents) if (c is T t) list.Add(t); return list.ToArray(); }

		public T GetComponentInChildren<T>()
		{
			T found = GetComponent<T>();
			for (int i = 0; found == null && i < transform.childCount; i++)
				if (transform.GetChild(i).gameObject.activeInHierarchy) found = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
			return found;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = AddRaw(type);
			if (!EngineLoop.Building && activeInHierarchy) EngineLoop.Wake(c);
			return c;
		}

		internal Component AddRaw(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.mGameObject = this;
			mComponents.Add(c);
			return c;
		}

		/// <summary>Calls the method, whatever its visibility, on every component.</summary>
		public void SendMessage(string methodName)
		{
			foreach (Component c in mComponents.ToArray()) EngineLoop.Send(c, methodName);
		}

		/// <summary>An active object by name, or by a path such as "Canvas/Button".</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in EngineLoop.LiveObjects())
				if (go.activeInHierarchy && (name.Contains("/") ? EngineLoop.PathOf(go).EndsWith(name) : go.name == name)) return go;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject mGameObject;
		internal bool mAwoken;

		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject.transform; } }
		public override string name { get { return mGameObject.name; } set { mGameObject.name = value; } }
		public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return mGameObject.GetComponent(type); }
	}

	public class Behaviour : Component
	{
		[SerializeField] internal bool mEnabled = true;

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				if (mAwoken && gameObject.activeInHierarchy) EngineLoop.Send(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool mStarted;

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine); }
		public void StopCoroutine(IEnumerator routine) { EngineLoop.StopCoroutines(this, routine); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.mDone = true; }
		public void StopAllCoroutines() { EngineLoop.StopCoroutines(this, null); }
	}
}
