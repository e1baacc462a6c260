// Stand-in for Unity's Transform and RectTransform: a hierarchy where the world position is the
// parent's plus the local one (translation only), Euler angles, scale and sibling order.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentField;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Vector3 localEulerAngles { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent { get => parentField; set => SetParent(value, true); }
		public Transform root => parentField == null ? this : parentField.root;
		public int childCount => children.Count;
		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }
		public Transform Find(string n)
		{
			// Matches direct children by exact name only; Unity's Find also follows paths such as
			// "a/b".
			foreach (var c in children) if (c.name == n) return c;
			return null;
		}

		public Vector3 position
		{
			get => parentField == null ? localPosition : parentField.position + localPosition;
			set => localPosition = parentField == null ? value : value - parentField.position;
		}
		public Vector3 eulerAngles
		{
			get => parentField == null ? localEulerAngles : parentField.eulerAngles + localEulerAngles;
			set => localEulerAngles = parentField == null ? value : value - parentField.eulerAngles;
		}
		public Quaternion rotation { get => Quaternion.Euler(eulerAngles); set => eulerAngles = value.eulerAngles; }
		public Vector3 lossyScale => parentField == null ? localScale : Vector3.Scale(parentField.lossyScale, localScale);

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 world = position, angles = eulerAngles;
			bool wasActive = gameObject.activeInHierarchy;
			parentField?.children.Remove(this);
			parentField = p;
			p?.children.Add(this);
			if (worldPositionStays) { position = world; eulerAngles = angles; }
			if (Engine.loading || gameObject.isAsset) return;
			if (!wasActive && gameObject.activeInHierarchy) Engine.Activate(gameObject);
			else if (wasActive && !gameObject.activeInHierarchy) Engine.Deactivate(gameObject);
		}
		public void SetAsLastSibling() { if (parentField != null) { parentField.children.Remove(this); parentField.children.Add(this); } }
		/// <summary>
		/// Adds the angles to localEulerAngles, where Unity's Rotate composes the rotation with the
		/// current one.
		/// </summary>
		public void Rotate(Vector3 euler) { localEulerAngles += euler; }
		public void Rotate(float x, float y, float z) { localEulerAngles += new Vector3(x, y, z); }

		internal void CopyFrom(Transform old)
		{
			localPosition = old.localPosition; localEulerAngles = old.localEulerAngles; localScale = old.localScale;
			parentField = old.parentField;
			if (parentField != null) parentField.children[parentField.children.IndexOf(old)] = this;
			children.AddRange(old.children);
			foreach (var c in children) c.parentField = this;
		}
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; }
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
	}
}
