// Stand-in for Unity's player loop (host side, not Unity API): keeps the live objects, calls their
// messages by reflection, runs frames of a fixed step with coroutines, end-of-frame destroys and scene
// loads, builds scenes through builders registered by name, and deep-copies objects for Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		static readonly List<GameObject> mObjects = new List<GameObject>();
		static readonly List<Coroutine> mCoroutines = new List<Coroutine>();
		static readonly List<Object> mPendingDestroy = new List<Object>();
		static readonly Dictionary<string, MethodInfo> mMethodCache = new Dictionary<string, MethodInfo>();
		internal static readonly Dictionary<string, Action> mScenes = new Dictionary<string, Action>();
		internal static string mPendingScene;
		internal static AsyncOperation mPendingOperation;

		public static bool Building { get; private set; }
		public static int FrameCount { get; private set; }
		/// <summary>The name of the scene loaded last.</summary>
		public static string SceneName { get; private set; }

		#region Objects
		internal static void Register(GameObject go) { mObjects.Add(go); }

		internal static IEnumerable<GameObject> LiveObjects()
		{
			foreach (GameObject go in mObjects.ToArray())
				if (!go.mDestroyed && !go.mIsPrefab) yield return go;
		}

		/// <summary>The live scene roots, in creation order.</summary>
		public static List<GameObject> Roots()
		{
			List<GameObject> roots = new List<GameObject>();
			foreach (GameObject go in LiveObjects()) if (go.transform.parent == null) roots.Add(go);
			return roots;
		}

		public static string PathOf(GameObject go)
		{
			return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
		}

		/// <summary>Runs a builder as a scene load does: objects made in it wake together at its end, with
		/// the references the builder set already in place.</summary>
		public static void Build(Action builder)
		{
			int iFirst = mObjects.Count;
			Building = true;
			try { builder(); }
			finally { Building = false; }
			foreach (GameObject go in mObjects.GetRange(iFirst, mObjects.Count - iFirst))
				if (go.activeInHierarchy)
					foreach (Component c in go.mComponents.ToArray()) if (!c.mAwoken) Wake(c);
		}

		/// <summary>Marks a tree as an asset: it never wakes, updates or is found, and Instantiate copies it.</summary>
		public static GameObject MakePrefab(GameObject root)
		{
			root.mIsPrefab = true;
			root.mDontDestroy = true;
			foreach (Transform child in root.transform.mChildren) MakePrefab(child.gameObject);
			return root;
		}

		internal static void Wake(Component c)
		{
			c.mAwoken = true;
			Send(c, "Awake");
			if (!(c is Behaviour b) || b.mEnabled) Send(c, "OnEnable");
		}

		internal static void ActiveChanged(GameObject go, bool bActive)
		{
			foreach (Component c in go.mComponents.ToArray())
			{
				if (bActive && !c.mAwoken) Wake(c);
				else if (c.mAwoken && (!(c is Behaviour b) || b.mEnabled)) Send(c, bActive ? "OnEnable" : "OnDisable");
			}
			if (!bActive) mCoroutines.ForEach(co => { if (co.mOwner.gameObject == go) co.mDone = true; });
			foreach (Transform child in go.transform.mChildren.ToArray())
				if (child.gameObject.mActiveSelf) ActiveChanged(child.gameObject, bActive);
		}

		/// <summary>Calls a message by name, private ones too; an exception is logged, as Unity does.</summary>
		internal static void Send(Component c, string method)
		{
			// Only parameterless methods are found, and a returned IEnumerator is dropped. So a
			// Start written as a coroutine runs none of its body, where Unity runs it as a
			// coroutine.
			Type type = c.GetType();
			string key = type.FullName + ":" + method;
			if (!mMethodCache.TryGetValue(key, out MethodInfo info))
			{
				for (Type t = type; info == null && t != null && t != typeof(Component); t = t.BaseType)
					info = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				mMethodCache[key] = info;
			}
			if (info == null) return;
			try { info.Invoke(c, null); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
		}
		#endregion

		#region Destroy
		internal static void ScheduleDestroy(Object obj) { if (obj) mPendingDestroy.Add(obj); }

		internal static void DestroyNow(Object obj)
		{
			// A Transform passed here is skipped silently, where Unity logs an error for
			// destroying one.
			if (obj is GameObject go)
			{
				if (go.mDestroyed) return;
				foreach (Transform child in go.transform.mChildren.ToArray()) DestroyNow(child.gameObject);
				if (go.activeInHierarchy)
					foreach (Component c in go.mComponents) if (c.mAwoken && (!(c is Behaviour b) || b.mEnabled)) Send(c, "OnDisable");
				foreach (Component c in go.mComponents) if (c.mAwoken) Send(c, "OnDestroy");
				go.transform.SetParentSilently(null);
				go.mDestroyed = true;
				foreach (Component c in go.mComponents) c.mDestroyed = true;
				mObjects.Remove(go);
				mCoroutines.ForEach(co => { if (co.mOwner.mDestroyed) co.mDone = true; });
			}
			else if (obj is Component comp && !comp.mDestroyed && !(comp is Transform))
			{
				if (comp.mAwoken && comp.gameObject.activeInHierarchy) Send(comp, "OnDisable");
				if (comp.mAwoken) Send(comp, "OnDestroy");
				comp.mDestroyed = true;
				comp.gameObject.mComponents.Remove(comp);
			}
		}
		#endregion

		#region Coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { mOwner = owner, mRoutine = routine };
			mCoroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine co in mCoroutines) if (co.mOwner == owner && (routine == null || co.mRoutine == routine)) co.mDone = true;
		}

		static void Step(Coroutine co)
		{
			try
			{
				if (!co.mRoutine.MoveNext()) { co.mDone = true; return; }
			}
			catch (Exception e) { co.mDone = true; Debug.LogError(e); return; }
			co.mWait = co.mRoutine.Current;
			co.mResumeFrame = FrameCount + 1;
			if (co.mWait is WaitForSeconds w) co.mResumeTime = Time.time + w.mSeconds;
		}

		static bool Ready(Coroutine co)
		{
			if (FrameCount < co.mResumeFrame) return false;
			switch (co.mWait)
			{
				case WaitForSeconds _: return Time.time >= co.mResumeTime - 0.0001f;
				case Coroutine inner: return inner.mDone;
				case WWW www: return www.isDone;
				case AsyncOperation op: return op.isDone;
				default: return true;
			}
		}
		#endregion

		#region Frames
		/// <summary>One frame: Start of new behaviours, Update, coroutines, OnGUI, then destroys and scene load.</summary>
		public static void Frame()
		{
			// Only Start, Update and OnGUI are sent, with OnGUI once a frame. Unity also sends
			// FixedUpdate and LateUpdate, and calls OnGUI for each GUI event.
			FrameCount++;
			Time.time += Time.deltaTime;
			List<MonoBehaviour> behaviours = Running();
			foreach (MonoBehaviour mb in behaviours)
				if (!mb.mStarted && Runs(mb)) { mb.mStarted = true; Send(mb, "Start"); }
			foreach (MonoBehaviour mb in behaviours) if (mb.mStarted && Runs(mb)) Send(mb, "Update");
			foreach (Coroutine co in mCoroutines.ToArray()) if (!co.mDone && Ready(co)) Step(co);
			mCoroutines.RemoveAll(co => co.mDone);
			foreach (MonoBehaviour mb in Running()) if (mb.mStarted && Runs(mb)) Send(mb, "OnGUI");
			GUILayout.mClicked = null;
			EndOfFrame();
		}

		/// <summary>Runs frames for that many seconds.</summary>
		public static void Run(float fSeconds)
		{
			for (int i = Mathf.RoundToInt(fSeconds / Time.deltaTime); i > 0; i--) Frame();
		}

		static bool Runs(MonoBehaviour mb) { return !mb.mDestroyed && mb.mAwoken && mb.mEnabled && mb.gameObject.activeInHierarchy; }

		static List<MonoBehaviour> Running()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in LiveObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.mComponents) if (c is MonoBehaviour mb) list.Add(mb);
			return list;
		}

		static void EndOfFrame()
		{
			while (mPendingDestroy.Count > 0)
			{
				Object obj = mPendingDestroy[0];
				mPendingDestroy.RemoveAt(0);
				DestroyNow(obj);
			}
			if (mPendingScene == null) return;
			string strScene = mPendingScene;
			AsyncOperation op = mPendingOperation;
			mPendingScene = null;
			foreach (GameObject go in Roots()) if (!go.mDontDestroy) DestroyNow(go);
			SceneName = strScene;
			Build(mScenes[strScene]);
			op.isDone = true;
		}

		/// <summary>Destroys everything at once and forgets all engine state (for tests).</summary>
		public static void Reset()
		{
			foreach (GameObject go in mObjects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
			mObjects.Clear();
			mCoroutines.Clear();
			mPendingDestroy.Clear();
			mPendingScene = null;
			SceneName = null;
			Resources.mAssets.Clear();
			PlayerPrefs.DeleteAll();
			UnityEngine.Advertisements.Advertisement.mInitialized = false;
			Time.time = 0f;
		}
		#endregion

		#region Instantiate
		internal static Object Clone(Object original)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(src, null, map);
			copy.name = src.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
			WakeTree(copy);
			return original is GameObject ? copy : map[original];
		}

		static void WakeTree(GameObject go)
		{
			if (Building || !go.activeInHierarchy) return;
			foreach (Component c in go.mComponents.ToArray()) if (!c.mAwoken) Wake(c);
			foreach (Transform child in go.transform.mChildren.ToArray()) WakeTree(child.gameObject);
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			go.mActiveSelf = src.mActiveSelf;
			if (parent != null) go.transform.SetParentSilently(parent);
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.mComponents)
				if (!(c is Transform)) map[c] = go.AddRaw(c.GetType());
			foreach (Transform child in src.transform.mChildren) CopyTree(child.gameObject, go.transform, map);
			return go;
		}

		/// <summary>Copies what Unity serializes: public and [SerializeField] fields of plain values, object
		/// references (re-pointed inside the copy), and arrays or lists of them.</summary>
		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			// Lists, string arrays and [Serializable] classes are not copied, so the clone keeps
			// what its own initializers made. Unity copies these too.
			for (Type t = src.GetType(); t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					Type ft = f.FieldType;
					object value = f.GetValue(src);
					if (ft.IsValueType || ft == typeof(string)) f.SetValue(dst, value);
					else if (typeof(Object).IsAssignableFrom(ft)) f.SetValue(dst, Remap(value, map));
					else if (value is Array arr && (arr.GetType().GetElementType().IsValueType || typeof(Object).IsAssignableFrom(arr.GetType().GetElementType())))
					{
						Array copy = (Array)arr.Clone();
						for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
						f.SetValue(dst, copy);
					}
				}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			return value is Object o && map.TryGetValue(o, out Object mapped) ? mapped : value;
		}
		#endregion
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour mOwner;
		internal IEnumerator mRoutine;
		internal object mWait;
		internal int mResumeFrame;
		internal float mResumeTime;
		internal bool mDone;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float mSeconds;
		public WaitForSeconds(float seconds) { mSeconds = seconds; }
	}

	public class AsyncOperation
	{
		/// <summary>
		/// Only isDone is kept. Unity's AsyncOperation also has progress, allowSceneActivation and
		/// a completed event.
		/// </summary>
		public bool isDone { get; internal set; }
	}
}
