// Stand-in for the Unity engine: Resources (registered prefabs and assets, text assets from the Resources folder,
// blank placeholders for other art) and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] m_bytes;
		public TextAsset() : this(string.Empty) { }
		public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text ?? string.Empty); }
		internal TextAsset(byte[] bytes) { m_bytes = bytes; }
		public string text
		{
			get {
				int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
			}
		}
		public byte[] bytes { get { return m_bytes; } }
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		static readonly string[] s_textExt = { ".txt", ".bytes", ".csv", ".xml", ".json", ".html", ".htm", ".yaml", ".fnt" };
		static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
		static string s_root;

		// The folder that text assets are read from (setting; by default the nearest "Resources" folder above the program or the working directory).
		public static string RootPath
		{
			get { return s_root ?? (s_root = FindRoot(AppContext.BaseDirectory) ?? FindRoot(Directory.GetCurrentDirectory()) ?? "Resources"); }
			set { s_root = value; s_cache.Clear(); }
		}
		static string FindRoot(string dir)
		{
			for (DirectoryInfo d = new DirectoryInfo(dir); d != null; d = d.Parent) {
				string p = Path.Combine(d.FullName, "Resources");
				if (Directory.Exists(p)) return p;
			}
			return null;
		}
		internal static void ClearCache() { s_cache.Clear(); }

		public static Object Load(string path) { return Load(path, null); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type type)
		{
			Object o = Find(path, type);
			if (o != null) return o;
			if (type == null) {
				int slash = path.LastIndexOf('/');
				Type t;
				if (slash > 0 && Engine.s_artFolders.TryGetValue(path.Substring(0, slash), out t)) return Placeholder(path, t);
				return null;
			}
			if (type == typeof(GameObject) || type == typeof(TextAsset) || typeof(Component).IsAssignableFrom(type)) return null;
			// A missing asset of any type other than GameObject, TextAsset or a component gives a
			// blank placeholder, as does a typeless path under an art folder. Unity's
			// Resources.Load returns null for a missing path.
			return Placeholder(path, type);
		}

		static Object Find(string path, Type type)
		{
			Object o = Engine.Prefab(path);
			if (o == null) Engine.s_assets.TryGetValue(path, out o);
			if (o == null && (type == null || type.IsAssignableFrom(typeof(TextAsset)))) o = LoadText(path);
			if (o != null && type != null && !type.IsInstanceOfType(o)) {
				if (o is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
				return null;
			}
			return o;
		}

		static TextAsset LoadText(string path)
		{
			Object o;
			if (s_cache.TryGetValue("text|" + path, out o)) return (TextAsset)o;
			foreach (string ext in s_textExt) {
				string f = Path.Combine(RootPath, path + ext);
				if (!File.Exists(f)) continue;
				TextAsset ta = new TextAsset(File.ReadAllBytes(f));
				ta.name = Path.GetFileName(path);
				s_cache["text|" + path] = ta;
				return ta;
			}
			return null;
		}

		// A blank object of the requested art type, named after the path's last part; the same one for the same path.
		internal static Object Placeholder(string path, Type type)
		{
			string key = type.FullName + "|" + path;
			Object o;
			if (s_cache.TryGetValue(key, out o)) return o;
			Type t = type;
			if (t.IsAbstract || t == typeof(Object)) {
				t = null;
				foreach (Type c in typeof(Object).Assembly.GetTypes())
					if (!c.IsAbstract && type.IsAssignableFrom(c) && !typeof(Component).IsAssignableFrom(c) && c != typeof(GameObject)
						&& (t == null || c.Name.Length < t.Name.Length)) t = c;
				if (t == null) return null;
			}
			try { o = (Object)Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { o = (Object)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
			o.name = path.Substring(path.LastIndexOf('/') + 1);
			s_cache[key] = o;
			return o;
		}

		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static T[] LoadAll<T>(string path) where T : Object { return Array.ConvertAll(LoadAll(path, typeof(T)), o => (T)o); }
		public static Object[] LoadAll(string path, Type type)
		{
			string prefix = path.Length == 0 ? "" : path.TrimEnd('/') + "/";
			SortedSet<string> paths = new SortedSet<string>(StringComparer.Ordinal);
			foreach (string p in Engine.PrefabPaths) if (p.StartsWith(prefix)) paths.Add(p);
			foreach (string p in Engine.s_assets.Keys) if (p.StartsWith(prefix)) paths.Add(p);
			string dir = Path.Combine(RootPath, path);
			if (Directory.Exists(dir))
				foreach (string f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
					if (Array.IndexOf(s_textExt, Path.GetExtension(f).ToLowerInvariant()) >= 0) {
						string rel = Path.GetRelativePath(RootPath, f).Replace('\\', '/');
						paths.Add(rel.Substring(0, rel.Length - Path.GetExtension(rel).Length));
					}
			List<Object> res = new List<Object>();
			foreach (string p in paths) {
				Object o = Find(p, type == typeof(Object) ? null : type);
				if (o != null) res.Add(o);
			}
			return res.ToArray();
		}

		/// <summary>
		/// Empty body that returns nothing. Unity's UnloadUnusedAssets frees unreferenced assets
		/// and returns an AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}
}
