// Stand-in for Unity's Transform and RectTransform: a parent/child tree with local position, scale and
// Euler angles (rotation is kept but does not turn points); every GameObject here carries a RectTransform.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform mParent;
		internal readonly List<Transform> mChildren = new List<Transform>();
		[SerializeField] internal Vector3 mLocalPosition;
		[SerializeField] internal Vector3 mLocalScale = Vector3.one;
		[SerializeField] internal Vector3 mLocalEuler;

		public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }
		public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; } }
		public Vector3 localEulerAngles { get { return mLocalEuler; } set { mLocalEuler = value; } }
		public Vector3 lossyScale { get { return mParent == null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale); } }

		public Vector3 position
		{
			get { return mParent == null ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
			set { mLocalPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
		}

		public Vector3 TransformPoint(Vector3 point) { return position + Vector3.Scale(lossyScale, point); }

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 s = lossyScale, d = point - position;
			return new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
		}

		public Transform parent { get { return mParent; } set { SetParent(value); } }
		public Transform root { get { return mParent == null ? this : mParent.root; } }

		/// <summary>
		/// Keeps the local position, scale and angles, so the world position moves with the new
		/// parent; Unity's SetParent and parent setter keep the world position instead.
		/// </summary>
		public void SetParent(Transform newParent)
		{
			bool bWas = gameObject.activeInHierarchy;
			SetParentSilently(newParent);
			if (bWas != gameObject.activeInHierarchy) EngineLoop.ActiveChanged(gameObject, !bWas);
		}

		internal void SetParentSilently(Transform newParent)
		{
			if (mParent != null) mParent.mChildren.Remove(this);
			mParent = newParent;
			if (newParent != null) newParent.mChildren.Add(this);
		}

		public int childCount { get { return mChildren.Count; } }
		public Transform GetChild(int index) { return mChildren[index]; }

		/// <summary>A child by name, or a path of names separated by '/'.</summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.mChildren.Find(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		List<Transform> Siblings { get { return mParent != null ? mParent.mChildren : null; } }
		public int GetSiblingIndex() { return Siblings == null ? 0 : Siblings.IndexOf(this); }

		public void SetSiblingIndex(int index)
		{
			// A root object keeps its place, unlike Unity, where root objects are reordered in the
			// scene.
			if (Siblings == null) return;
			Siblings.Remove(this);
			Siblings.Insert(Mathf.Clamp(index, 0, Siblings.Count), this);
		}

		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
	}

	/// <summary>Anchors sit at the parent's centre, so the anchored position is the local x and y.</summary>
	public sealed class RectTransform : Transform
	{
		[SerializeField] internal Vector2 mSizeDelta = new Vector2(100f, 100f);

		public Vector2 anchoredPosition
		{
			get { return new Vector2(mLocalPosition.x, mLocalPosition.y); }
			set { mLocalPosition = new Vector3(value.x, value.y, mLocalPosition.z); }
		}

		public Vector2 sizeDelta { get { return mSizeDelta; } set { mSizeDelta = value; } }
		public Rect rect { get { return new Rect(-mSizeDelta.x / 2f, -mSizeDelta.y / 2f, mSizeDelta.x, mSizeDelta.y); } }
	}
}
