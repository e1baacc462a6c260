// Stand-in for Unity's UnityEngine.Object: names, Instantiate (a field-copying clone), Destroy at the
// end of the frame, DestroyImmediate, DontDestroyOnLoad, and destroyed objects comparing equal to null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string nameField = "";
		// A component's name is its GameObject's, as in Unity.
		public string name
		{
			get => this is Component c && c.gameObject != null ? c.gameObject.name : nameField;
			set { if (this is Component c && c.gameObject != null) c.gameObject.name = value; else nameField = value; }
		}
		internal bool destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
		public override bool Equals(object o) { return o is Object u ? this == u : (o == null && destroyed); }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// Gives the short type name, as in "Card (Button)"; Unity's ToString gives the full name,
		/// as in "Card (UnityEngine.UI.Button)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, null, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, null, null, parent); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, position, rotation, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Clone(original, position, rotation, parent); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (obj is null || obj.destroyed) return;
			if (t <= 0f) Engine.pendingDestroy.Add(obj);
			else Engine.AddTimer(Time.time + t, () => Destroy(obj));
		}
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go == null) return;
			go.transform.root.gameObject.keepOnLoad = true;
		}

		static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			bool wasLoading = Engine.loading;
			Engine.loading = true;
			GameObject copy;
			try
			{
				copy = CopyTree(source, map);
				copy.name = source.name + "(Clone)";
				foreach (var pair in map)
					if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			}
			finally { Engine.loading = wasLoading; }
			// With a parent and no position, the clone keeps its world position here; Unity's
			// Instantiate(original, parent) keeps the original's local position under the new
			// parent instead.
			if (parent != null) copy.transform.SetParent(parent, position == null);
			if (position != null) copy.transform.position = position.Value;
			if (rotation != null) copy.transform.rotation = rotation.Value;
			if (!Engine.loading) Engine.Activate(copy);
			return original is GameObject ? copy : (Object)map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
		{
			var copy = new GameObject(source.name);
			map[source] = copy;
			copy.tag = source.tag;
			copy.activeSelfField = source.activeSelfField;
			Transform st = source.transform, ct = copy.transform;
			map[st] = ct;
			ct.localPosition = st.localPosition;
			ct.localEulerAngles = st.localEulerAngles;
			ct.localScale = st.localScale;
			if (st is RectTransform srt) ((RectTransform)ct).sizeDelta = srt.sizeDelta;
			foreach (var c in source.components)
			{
				if (c is Transform) continue;
				var cc = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(cc);
				map[c] = cc;
			}
			foreach (Transform child in st)
				CopyTree(child.gameObject, map).transform.SetParent(ct, false);
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			if (from is Behaviour b) ((Behaviour)to).enabledField = b.enabledField;
			for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Engine stand-in types keep their state in private fields; the game's scripts copy
					// what Unity serializes: public and [SerializeField] fields.
					bool engineType = t.Assembly == typeof(Object).Assembly;
					if (f.IsInitOnly || (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			if (map.TryGetValue(value, out var mapped)) return mapped;
			if (value is Array a && !(value is string))
			{
				var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
				return na;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				var nl = (IList)Activator.CreateInstance(value.GetType());
				foreach (var item in list) nl.Add(Remap(item, map));
				return nl;
			}
			// Any other object, such as an instance of a [Serializable] class, is shared between
			// original and clone here; Unity gives the clone its own copy.
			return value;
		}
	}
}
