// Stand-in for the Unity engine: Object (names, null semantics of destroyed objects, Instantiate, Destroy, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 52, HideAndDontSave = 61 }

	public class Object
	{
		static int s_nextId = 1;
		internal string m_name = string.Empty;
		internal bool m_destroyed;
		readonly int m_id = s_nextId++;

		public Object() { }

		public virtual string name { get { return m_name; } set { m_name = value ?? string.Empty; } }
		public HideFlags hideFlags { get; set; }
		public int GetInstanceID() { return m_id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// A destroyed object compares equal to null and converts to false, as in the engine.
		internal static bool Alive(Object o) { return (object)o != null && !o.m_destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b)
		{
			if (ReferenceEquals(a, b)) return true;
			if ((object)a == null) return !Alive(b);
			if ((object)b == null) return !Alive(a);
			return false;
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o)
		{
			if (o == null) return !Alive(this);
			return ReferenceEquals(this, o) || (o is Object ob && this == ob);
		}
		public override int GetHashCode() { return m_id; }

		// ---- Instantiate ----
		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, position, rotation, null);
		}
		public static Object Instantiate(Object original, Transform parent) { return Cloner.Clone(original, null, null, parent); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Cloner.Clone(original, position, rotation, null);
		}

		// ---- Destroy ----
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (!Alive(obj)) return;
			Engine.ScheduleDestroy(obj, t);
		}
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		/// <summary>
		/// The allowDestroyingAssets argument is ignored, and the object goes straight to
		/// Engine.DestroyNow. Unity instead refuses to destroy an asset unless this flag is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Engine.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.m_dontDestroy = true;
		}

		// ---- Find ----
		public static Object[] FindObjectsOfType(Type type) { return Engine.FindLive(type).ToArray(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Engine.FindLive(typeof(T)).ConvertAll(o => (T)o).ToArray(); }
		public static Object FindObjectOfType(Type type) { List<Object> l = Engine.FindLive(type); return l.Count > 0 ? l[0] : null; }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
	}

	// Copies a GameObject hierarchy (or any other object) the way the engine instantiates: serialized fields are
	// copied, and references to objects inside the copied hierarchy are pointed at their copies.
	static class Cloner
	{
		internal static Object Clone(Object original, Vector3? pos, Quaternion? rot, Transform parent)
		{
			if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null) {
				// An object outside any GameObject is copied member by member, so array and list
				// fields stay shared with the original. Unity instead copies the serialized fields
				// into the new object.
				Object copy = (Object)MemberwiseCloneOf(original);
				copy.m_name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			Engine.BeginDefer();
			GameObject root;
			try {
				root = CreateCopies(srcGo.transform, null, map);
				foreach (KeyValuePair<Object, Object> kv in map)
					if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, c.GetType(), map);
				root.m_name = srcGo.name + "(Clone)";
				Transform tr = root.transform;
				if (parent != null) tr.SetParent(parent, false);
				if (pos.HasValue) tr.position = pos.Value;
				if (rot.HasValue) tr.rotation = rot.Value;
				foreach (Object o in map.Values)
					if (o is GameObject g) Engine.Register(g);
			} finally { Engine.EndDefer(); }
			return original is GameObject ? root : map[original];
		}

		static object MemberwiseCloneOf(object o)
		{
			return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null);
		}

		static GameObject CreateCopies(Transform src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject sgo = src.gameObject;
			GameObject go = new GameObject(sgo.name, false);
			go.m_tag = sgo.m_tag; go.layer = sgo.layer; go.m_activeSelf = sgo.m_activeSelf;
			map[sgo] = go;
			Transform t = go.transform;
			map[src] = t;
			t.m_localPosition = src.m_localPosition; t.m_localRotation = src.m_localRotation; t.m_localScale = src.m_localScale;
			if (parent != null) { t.m_parent = parent; parent.m_children.Add(t); }
			foreach (Component c in sgo.m_components) {
				if (c is Transform || c.m_destroyed) continue;
				Component nc = go.CreateComponent(c.GetType());
				if (c is Behaviour b) ((Behaviour)nc).m_enabled = b.m_enabled;
				map[c] = nc;
			}
			foreach (Transform ch in src.m_children) CreateCopies(ch, t, map);
			return go;
		}

		static readonly Type[] s_coreTypes = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

		// Engine-side types keep all their state; the project's scripts keep what the engine serializes
		// (public or [SerializeField] fields of serializable types); everything else keeps its initializer.
		internal static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map)
		{
			for (Type t = type; t != null && Array.IndexOf(s_coreTypes, t) < 0 && t != typeof(object); t = t.BaseType) {
				bool engineType = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!engineType) {
						if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
						if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
						if (!Serializable(f.FieldType)) continue;
					}
					f.SetValue(dst, CopyValue(f.GetValue(src), map, engineType));
				}
			}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, bool engineType)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string) return v;
			if (v is Array a) {
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, engineType), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList nl = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) nl.Add(CopyValue(e, map, engineType));
				return nl;
			}
			if (engineType || t.Assembly == typeof(Object).Assembly) return v; // engine values and refs are shared as-is
			object copy = MemberwiseCloneOf(v);
			CopyFields(v, copy, t, map);
			return copy;
		}

		internal static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			// A jagged array (array of arrays) or a list of lists passes this check and gets
			// copied. Unity serializes no nested collection, so in the engine such a field would
			// keep its initializer.
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
			if (t.Assembly == typeof(Object).Assembly) return true;
			if (t.Assembly == typeof(object).Assembly || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
			return t.IsDefined(typeof(SerializableAttribute), false);
		}
	}
}
