// Stand-in for the Unity engine: PlayerPrefs, kept in a file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		// value kinds: i int, f float, s string
		static Dictionary<string, KeyValuePair<char, string>> s_data;
		/// <summary>
		/// The lock lets any thread use these prefs, whereas Unity's PlayerPrefs may only be called
		/// from the main thread.
		/// </summary>
		static readonly object s_lock = new object();

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		internal static void Reload() { lock (s_lock) s_data = null; }

		static Dictionary<string, KeyValuePair<char, string>> Data
		{
			get {
				if (s_data != null) return s_data;
				s_data = new Dictionary<string, KeyValuePair<char, string>>();
				string f = FilePath;
				if (File.Exists(f))
					foreach (string line in File.ReadAllLines(f, Encoding.UTF8)) {
						string[] p = line.Split('\t');
						if (p.Length == 3 && p[0].Length == 1) s_data[Unescape(p[1])] = new KeyValuePair<char, string>(p[0][0], Unescape(p[2]));
					}
				return s_data;
			}
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}

		static void Set(string key, char kind, string value)
		{
			lock (s_lock) { Data[key] = new KeyValuePair<char, string>(kind, value); Save(); }
		}
		static bool TryGet(string key, char kind, out string value)
		{
			lock (s_lock) {
				KeyValuePair<char, string> v;
				value = null;
				if (!Data.TryGetValue(key, out v) || v.Key != kind) return false;
				value = v.Value;
				return true;
			}
		}

		public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, 's', value ?? string.Empty); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			string v; return TryGet(key, 'i', out v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		}
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			string v; return TryGet(key, 'f', out v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		}
		public static string GetString(string key) { return GetString(key, string.Empty); }
		public static string GetString(string key, string defaultValue)
		{
			string v; return TryGet(key, 's', out v) ? v : defaultValue;
		}
		public static bool HasKey(string key) { lock (s_lock) return Data.ContainsKey(key); }
		public static void DeleteKey(string key) { lock (s_lock) { Data.Remove(key); Save(); } }
		public static void DeleteAll() { lock (s_lock) { Data.Clear(); Save(); } }

		// Written through on every change; Save writes again (the engine's explicit flush).
		public static void Save()
		{
			lock (s_lock) {
				if (s_data == null) return;
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, KeyValuePair<char, string>> kv in s_data)
					sb.Append(kv.Value.Key).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value.Value)).Append('\n');
				string tmp = FilePath + ".tmp";
				File.WriteAllText(tmp, sb.ToString(), new UTF8Encoding(false));
				File.Move(tmp, FilePath, true);
			}
		}
	}
}
