// Stand-in for the Unity engine: the host-facing side (levels, prefabs, frame loop, lifecycle, destroy, reset).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		// ---- settings ----
		public static float DefaultDeltaTime = 1f / 30f;
		public static bool RealTime;			// Frame sleeps for dt, so threads (network) get real time
		public static bool PrintExceptions = true;	// exceptions thrown by scripts go to stderr (they never stop the frame)
		public static bool ThrowExceptions;		// rethrow script exceptions instead (tests that want to fail fast)
		public static readonly List<Exception> Exceptions = new List<Exception>();
		public static readonly List<string> OpenedUrls = new List<string>();
		public static bool QuitRequested { get; internal set; }
		public static event Action OnReset;		// other stand-ins and the host clear their own state here

		// ---- scene state ----
		static readonly List<GameObject> s_objects = new List<GameObject>();
		static int s_deferDepth, s_templateDepth;
		static readonly List<Component> s_pendingAwake = new List<Component>();
		class PendingDestroy { public Object obj; public float at; }
		static readonly List<PendingDestroy> s_destroys = new List<PendingDestroy>();
		static float s_fixedAcc;

		// ---- levels ----
		class Level { public int index; public string name; public Action build; }
		static readonly SortedDictionary<int, Level> s_levels = new SortedDictionary<int, Level>();
		static Level s_pendingLevel;
		internal static int s_loadedLevel = -1;
		internal static string s_loadedLevelName = string.Empty;
		internal static bool LevelPending { get { return s_pendingLevel != null; } }
		internal static int LevelCount { get { return s_levels.Count; } }

		public static void RegisterLevel(int index, string name, Action build)
		{
			s_levels[index] = new Level { index = index, name = name, build = build };
		}
		// Loads a level now (the host's start); scripts use Application.LoadLevel, which loads at the end of the frame.
		public static void LoadLevel(int index) { DoLoad(FindLevel(index, null)); }
		public static void LoadLevel(string name) { DoLoad(FindLevel(-1, name)); }
		public static void Start(int index = 0) { LoadLevel(index); }

		internal static void RequestLevel(int index, string name) { s_pendingLevel = FindLevel(index, name); }
		static Level FindLevel(int index, string name)
		{
			foreach (Level l in s_levels.Values)
				if (name != null ? l.name == name : l.index == index) return l;
			throw new ArgumentException("Level '" + (name ?? index.ToString()) + "' is not registered");
		}
		static void DoLoad(Level l)
		{
			s_pendingLevel = null;
			foreach (GameObject g in LiveObjects())
				if (g.transform.m_parent == null && !g.m_dontDestroy) DestroyGameObject(g);
			s_loadedLevel = l.index;
			s_loadedLevelName = l.name;
			Time.s_levelLoadTime = Time.time;
			BeginDefer();
			try { l.build?.Invoke(); } finally { EndDefer(); }
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.m_gameObject.activeInHierarchy) Invoke(mb, "OnLevelWasLoaded", l.index, false);
		}

		// ---- prefabs and other resources ----
		static readonly Dictionary<string, Func<GameObject>> s_prefabBuilders = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();
		internal static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();
		internal static readonly Dictionary<string, Type> s_artFolders = new Dictionary<string, Type>();

		// A prefab that Resources.Load(path) returns; built once (lazily) as a template outside the scene.
		public static void RegisterPrefab(string path, Func<GameObject> build) { s_prefabBuilders[path] = build; s_prefabs.Remove(path); }
		public static GameObject Prefab(string path)
		{
			GameObject g;
			if (s_prefabs.TryGetValue(path, out g) && Object.Alive(g)) return g;
			Func<GameObject> b;
			if (!s_prefabBuilders.TryGetValue(path, out b)) return null;
			g = BuildTemplate(b);
			s_prefabs[path] = g;
			return g;
		}
		internal static IEnumerable<string> PrefabPaths { get { return s_prefabBuilders.Keys; } }
		// Builds objects that stay outside the scene (no messages, not found by Find); Instantiate copies them into it.
		public static GameObject BuildTemplate(Func<GameObject> build)
		{
			s_templateDepth++;
			try { return build(); } finally { s_templateDepth--; }
		}
		internal static bool TemplateMode { get { return s_templateDepth > 0; } }
		// Any asset (texture, sound...) under a resource path; its name is the path's last part.
		public static void RegisterAsset(string path, Object asset) { s_assets[path] = asset; }
		public static Object RegisterAsset(string path, Type type)
		{
			Object o = Resources.Placeholder(path, type);
			s_assets[path] = o;
			return o;
		}
		// Untyped Resources.Load of an unknown path under this folder gives a blank placeholder of this type.
		public static void RegisterArtFolder(string folder, Type type) { s_artFolders[folder.TrimEnd('/')] = type; }
		public static void ClearRegistrations()
		{
			s_levels.Clear(); s_prefabBuilders.Clear(); s_prefabs.Clear(); s_assets.Clear(); s_artFolders.Clear();
		}

		// ---- frames ----
		public static void Frame() { Frame(DefaultDeltaTime); }
		public static void Frame(float dt)
		{
			if (RealTime && dt > 0) System.Threading.Thread.Sleep((int)(dt * 1000));
			Time.Advance(dt);
			RunStarts();
			s_fixedAcc += Time.deltaTime;
			for (int n = 0; s_fixedAcc >= Time.fixedDeltaTime && n < 10; n++) {
				s_fixedAcc -= Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
			}
			if (s_fixedAcc > Time.fixedDeltaTime) s_fixedAcc = 0;
			Broadcast("Update");
			Coroutines.Tick(false);
			Broadcast("LateUpdate");
			// OnGUI runs once per frame here; Unity calls it at least twice per frame, for a
			// layout and a repaint event, and again for each input event.
			Broadcast("OnGUI");
			Coroutines.Tick(true);
			RunDestroys();
			if (s_pendingLevel != null) DoLoad(s_pendingLevel);
		}
		public static void Run(float seconds) { Run(seconds, DefaultDeltaTime); }
		public static void Run(float seconds, float dt)
		{
			float end = Time.realtimeSinceStartup + seconds;
			while (Time.realtimeSinceStartup < end - 1e-4f && !QuitRequested) Frame(dt);
		}
		// Runs frames until cond holds (true) or maxSeconds of game time pass (false).
		public static bool RunUntil(Func<bool> cond, float maxSeconds = 10f) { return RunUntil(cond, maxSeconds, DefaultDeltaTime); }
		public static bool RunUntil(Func<bool> cond, float maxSeconds, float dt)
		{
			float end = Time.realtimeSinceStartup + maxSeconds;
			while (!cond()) {
				if (Time.realtimeSinceStartup >= end || QuitRequested) return false;
				Frame(dt);
			}
			return true;
		}
		// The application goes to the background (true) or comes back (false).
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.m_gameObject.activeInHierarchy) Invoke(mb, "OnApplicationPause", paused, false);
		}

		// Destroys everything (also what DontDestroyOnLoad kept), stops coroutines, resets time and caches;
		// registrations of levels, prefabs and assets stay (prefab templates are built anew).
		public static void Reset()
		{
			bool rethrow = ThrowExceptions;
			ThrowExceptions = false;	// a script's OnDestroy failing must not stop the reset
			try {
				foreach (GameObject g in LiveObjects())
					if (!g.m_destroyed && g.transform.m_parent == null) DestroyGameObject(g);
			} finally { ThrowExceptions = rethrow; }
			s_objects.Clear();
			Coroutines.Clear();
			s_destroys.Clear(); s_pendingAwake.Clear(); s_deferDepth = s_templateDepth = 0;
			s_pendingLevel = null; s_loadedLevel = -1; s_loadedLevelName = string.Empty;
			s_prefabs.Clear();
			Resources.ClearCache();
			PlayerPrefs.Reload();
			Time.Reset();
			s_fixedAcc = 0;
			QuitRequested = false;
			Exceptions.Clear(); OpenedUrls.Clear(); Debug.Errors.Clear();
			OnReset?.Invoke();
		}

		// ---- lifecycle ----
		internal static List<GameObject> LiveObjects() { return s_objects.FindAll(g => !g.m_destroyed); }
		internal static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> l = new List<MonoBehaviour>();
			foreach (GameObject g in s_objects.ToArray())
				foreach (Component c in g.m_components)
					if (c is MonoBehaviour mb && !mb.m_destroyed) l.Add(mb);
			return l;
		}
		internal static List<Object> FindLive(Type type)
		{
			List<Object> l = new List<Object>();
			foreach (GameObject g in LiveObjects()) {
				if (!g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) l.Add(g);
				else foreach (Component c in g.m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) l.Add(c);
			}
			return l;
		}

		internal static void Register(GameObject g)
		{
			if (TemplateMode) { g.m_template = true; return; }
			g.m_live = true;
			s_objects.Add(g);
			foreach (Component c in g.m_components) if (!(c is Transform)) ComponentAdded(c);
		}
		internal static void BeginDefer() { s_deferDepth++; }
		internal static void EndDefer()
		{
			if (--s_deferDepth > 0) return;
			while (s_pendingAwake.Count > 0) {
				Component[] batch = s_pendingAwake.ToArray();
				s_pendingAwake.Clear();
				foreach (Component c in batch) Wake(c);
			}
		}
		internal static void ComponentAdded(Component c)
		{
			if (!(c is MonoBehaviour) || !c.m_gameObject.m_live) return;
			if (s_deferDepth > 0) s_pendingAwake.Add(c); else Wake(c);
		}
		static void Wake(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.m_awoken || mb.m_destroyed || !mb.m_gameObject.activeInHierarchy) return;
			mb.m_awoken = true;
			Invoke(mb, "Awake", null, false);
			RefreshEnabled(mb);
		}
		internal static void RefreshEnabled(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null) return;
			bool want = mb.m_awoken && mb.m_enabled && !mb.m_destroyed && mb.m_gameObject.activeInHierarchy;
			if (want == mb.m_onEnabled) return;
			mb.m_onEnabled = want;
			Invoke(mb, want ? "OnEnable" : "OnDisable", null, false);
		}
		// The object's activeInHierarchy changed: wake, enable or disable its subtree.
		internal static void ActivationChanged(GameObject g)
		{
			if (!g.m_live) return;
			bool now = g.activeInHierarchy;
			List<GameObject> l = new List<GameObject> { g };
			for (int i = 0; i < l.Count; i++)
				foreach (Transform ch in l[i].transform.m_children) if (ch.m_gameObject.m_activeSelf) l.Add(ch.m_gameObject);
			foreach (GameObject o in l)
				foreach (Component c in o.m_components.ToArray()) {
					if (!(c is MonoBehaviour mb) || mb.m_destroyed) continue;
					if (now && !mb.m_awoken) { if (s_deferDepth > 0) s_pendingAwake.Add(mb); else Wake(mb); }
					else RefreshEnabled(mb);
					if (!now) { Coroutines.Stop(mb, co => true); }
				}
		}
		static void RunStarts()
		{
			for (int round = 0; round < 100; round++) {
				bool any = false;
				foreach (MonoBehaviour mb in Behaviours()) {
					if (mb.m_started || !mb.m_awoken || !mb.isActiveAndEnabled) continue;
					mb.m_started = true; any = true;
					Invoke(mb, "Start", null, false);
				}
				if (!any) return;
			}
		}
		static void Broadcast(string message)
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.m_started && !mb.m_destroyed && mb.isActiveAndEnabled) Invoke(mb, message, null, false);
		}

		// ---- destroy ----
		internal static void ScheduleDestroy(Object o, float t)
		{
			s_destroys.Add(new PendingDestroy { obj = o, at = Time.time + Math.Max(0, t) });
		}
		static void RunDestroys()
		{
			foreach (PendingDestroy d in s_destroys.ToArray()) {
				if (d.at > Time.time + 1e-5f) continue;
				s_destroys.Remove(d);
				DestroyNow(d.obj);
			}
		}
		internal static void DestroyNow(Object o)
		{
			if (!Object.Alive(o)) return;
			GameObject owner = o as GameObject ?? (o as Component)?.m_gameObject;
			if (owner != null && owner.m_template) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
			if (o is GameObject g) DestroyGameObject(g);
			else if (o is Transform) Debug.LogError("Destroying the transform component is not allowed.");
			else if (o is Component c) {
				if (c is MonoBehaviour mb) {
					if (mb.m_onEnabled) { mb.m_onEnabled = false; Invoke(mb, "OnDisable", null, false); }
					if (mb.m_awoken) Invoke(mb, "OnDestroy", null, false);
					Coroutines.Stop(mb, co => true); Coroutines.CancelInvoke(mb, null);
				}
				c.m_destroyed = true;
				c.m_gameObject.m_components.Remove(c);
			} else o.m_destroyed = true;
		}
		static void DestroyGameObject(GameObject g)
		{
			if (g.m_destroyed) return;
			List<GameObject> all = new List<GameObject>();
			g.Descendants(all, true);
			foreach (GameObject o in all)
				foreach (Component c in o.m_components.ToArray())
					if (c is MonoBehaviour mb && mb.m_onEnabled) { mb.m_onEnabled = false; Invoke(mb, "OnDisable", null, false); }
			foreach (GameObject o in all)
				foreach (Component c in o.m_components.ToArray())
					if (c is MonoBehaviour mb && mb.m_awoken) Invoke(mb, "OnDestroy", null, false);
			Transform t = g.transform;
			if (t.m_parent != null) { t.m_parent.m_children.Remove(t); t.m_parent = null; }
			foreach (GameObject o in all) {
				foreach (Component c in o.m_components) {
					c.m_destroyed = true;
					if (c is MonoBehaviour mb) { Coroutines.Stop(mb, co => true); Coroutines.CancelInvoke(mb, null); }
				}
				o.m_destroyed = true;
				o.m_live = false;
				s_objects.Remove(o);
			}
		}

		// ---- calling scripts by name (private ones too, overrides resolved) ----
		static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			var key = (type, name, argCount);
			MethodInfo found;
			if (s_methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n > 1) continue;
					if (found == null || n == argCount) found = m;
				}
			}
			s_methods[key] = found;
			return found;
		}
		// Calls the method if the script has one; returns whether it had. Exceptions are reported, not thrown.
		internal static bool Invoke(MonoBehaviour mb, string name, object arg, bool message)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, arg != null ? 1 : 0);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1) {
				object a = arg;
				if (a == null && ps[0].ParameterType.IsValueType) a = Activator.CreateInstance(ps[0].ParameterType);
				args = new[] { a };
			}
			try {
				object r = m.Invoke(mb, args);
				// An Awake that returns an IEnumerator is run as a coroutine here, while in Unity
				// Awake cannot act as a coroutine.
				if (r is IEnumerator e && (name == "Start" || name == "Awake" || message)) Coroutines.Start(mb, e, name);
			} catch (TargetInvocationException e) {
				ReportException(e.InnerException, mb, name);
			} catch (ArgumentException e) {
				ReportException(e, mb, name);
			}
			return true;
		}
		internal static void ReportException(Exception e, Object context, string where)
		{
			Exceptions.Add(e);
			if (ThrowExceptions) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e).Throw();
			if (PrintExceptions)
				Console.Error.WriteLine("[exception] " + (context != null ? context.GetType().Name + "." : "") + where + ": " + e);
		}
	}
}
