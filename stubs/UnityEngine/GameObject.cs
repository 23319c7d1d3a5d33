// Stand-in for the Unity engine: GameObject (components, activation, tags and layers, Find, SendMessage).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal string m_tag = "Untagged";
		internal bool m_activeSelf = true;
		internal bool m_template;	// part of a prefab template: never in the scene, never gets messages
		internal bool m_live;		// registered in the scene
		internal bool m_dontDestroy;
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool register)
		{
			m_name = name ?? string.Empty;
			Transform t = new Transform();
			t.m_gameObject = this;
			m_components.Add(t);
			if (register) {
				if (Engine.TemplateMode) m_template = true;
				else Engine.Register(this);
			}
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)m_components[0]; } }
		/// <summary>
		/// Any string is accepted as a tag here and CompareTag only compares strings; Unity rejects
		/// a tag that is not defined in the Tag Manager.
		/// </summary>
		public string tag { get { return m_tag; } set { m_tag = value; } }
		public bool CompareTag(string t) { return m_tag == t; }
		public bool isStatic { get; set; }

		// ---- activation ----
		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get {
				if (!m_live || m_destroyed) return false;
				for (Transform t = transform; t != null; t = t.m_parent)
					if (!t.m_gameObject.m_activeSelf) return false;
				return true;
			}
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActive(bool value)
		{
			if (m_activeSelf == value || m_destroyed) return;
			bool was = activeInHierarchy;
			m_activeSelf = value;
			if (was != activeInHierarchy) Engine.ActivationChanged(this);
		}
		public void SetActiveRecursively(bool state)
		{
			foreach (Transform c in transform.m_children) c.gameObject.SetActiveRecursively(state);
			SetActive(state);
		}

		// ---- components ----
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && GetComponent(req) == null) AddComponent(req);
			Component c = CreateComponent(type);
			if (m_live) Engine.ComponentAdded(c);
			return c;
		}
		internal Component CreateComponent(Type type)
		{
			if (type == typeof(Transform) || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
				throw new ArgumentException("cannot add component " + type);
			// the component knows its GameObject before its constructor runs
			Component c = (Component)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
			c.m_gameObject = this;
			ConstructorInfo ci = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			try { ci.Invoke(c, null); } catch (TargetInvocationException e) { throw e.InnerException; }
			c.m_gameObject = this;
			m_components.Add(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in m_components)
				if (!c.m_destroyed && c.GetType().Name == type) return c;
			return null;
		}
		public T[] GetComponents<T>() { return Collect<T>(typeof(T), 0, true).ToArray(); }
		public Component[] GetComponents(Type type) { return Collect<Component>(type, 0, true).ToArray(); }
		public T GetComponentInChildren<T>() { List<T> l = Collect<T>(typeof(T), 1, false); return l.Count > 0 ? l[0] : default(T); }
		public Component GetComponentInChildren(Type type) { List<Component> l = Collect<Component>(type, 1, false); return l.Count > 0 ? l[0] : null; }
		public T[] GetComponentsInChildren<T>() { return Collect<T>(typeof(T), 1, false).ToArray(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Collect<T>(typeof(T), 1, includeInactive).ToArray(); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return Collect<Component>(type, 1, includeInactive).ToArray(); }
		public T GetComponentInParent<T>() { List<T> l = Collect<T>(typeof(T), 2, false); return l.Count > 0 ? l[0] : default(T); }
		public Component GetComponentInParent(Type type) { List<Component> l = Collect<Component>(type, 2, false); return l.Count > 0 ? l[0] : null; }
		public T[] GetComponentsInParent<T>(bool includeInactive = false) { return Collect<T>(typeof(T), 2, includeInactive).ToArray(); }

		// mode 0: this object; 1: this and its descendants; 2: this and its ancestors
		List<T> Collect<T>(Type type, int mode, bool includeInactive)
		{
			List<T> res = new List<T>();
			List<GameObject> gos = new List<GameObject>();
			if (mode == 1) Descendants(gos, includeInactive);
			else if (mode == 2) { for (Transform t = transform; t != null; t = t.m_parent) gos.Add(t.m_gameObject); }
			else gos.Add(this);
			foreach (GameObject g in gos) {
				if (mode != 0 && !includeInactive && !g.activeInHierarchy && !g.m_template) continue;
				foreach (Component c in g.m_components)
					if (!c.m_destroyed && type.IsInstanceOfType(c)) res.Add((T)(object)c);
			}
			return res;
		}
		internal void Descendants(List<GameObject> list, bool includeInactive)
		{
			if (!includeInactive && !m_activeSelf) return;
			list.Add(this);
			foreach (Transform c in transform.m_children) c.m_gameObject.Descendants(list, includeInactive);
		}

		// ---- Unity 4 shortcuts ----
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Light light { get { return GetComponent<Light>(); } }

		// ---- messages (also private methods, as the engine does) ----
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Deliver(new List<GameObject> { this }, methodName, value, options);
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object value) { BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			List<GameObject> l = new List<GameObject>();
			Descendants(l, false);
			Deliver(l, methodName, value, options);
		}
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			List<GameObject> l = new List<GameObject>();
			for (Transform t = transform; t != null; t = t.m_parent) l.Add(t.m_gameObject);
			Deliver(l, methodName, value, options);
		}
		static void Deliver(List<GameObject> targets, string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject g in targets) {
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.m_components.ToArray())
					if (c is MonoBehaviour mb && !mb.m_destroyed && Engine.Invoke(mb, methodName, value, true)) received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// ---- find ----
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			if (name.IndexOf('/') < 0) {
				foreach (GameObject g in Engine.LiveObjects())
					if (g.m_name == name && g.activeInHierarchy) return g;
				return null;
			}
			bool rooted = name.StartsWith("/");
			string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (GameObject g in Engine.LiveObjects()) {
				if (g.m_name != parts[0] || !g.activeInHierarchy || (rooted && g.transform.m_parent != null)) continue;
				if (parts.Length == 1) return g;
				Transform t = g.transform.Find(parts[1]);
				if (t != null) return t.m_gameObject;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] a = FindGameObjectsWithTag(tag);
			return a.Length > 0 ? a[0] : null;
		}
		/// <summary>
		/// A tag that was never defined gives an empty array here, while Unity throws a
		/// UnityException saying the tag is not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> l = new List<GameObject>();
			foreach (GameObject g in Engine.LiveObjects())
				if (g.m_tag == tag && g.activeInHierarchy) l.Add(g);
			return l.ToArray();
		}
	}
}
