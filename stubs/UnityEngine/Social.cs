// Stands in for the engine's Social API (UnityEngine.Social and SocialPlatforms): the active platform, its local user and achievements.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

	public interface IAchievement
	{
		string id { get; }
		double percentCompleted { get; }
		bool completed { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void Authenticate(ILocalUser user, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void LoadAchievements(Action<IAchievement[]> callback);
		void ShowAchievementsUI();
	}

	// One of the local user's achievements as the platform reports it.
	public class Achievement : IAchievement
	{
		public string id { get; internal set; }
		public double percentCompleted { get; internal set; }
		/// <summary>
		/// completed is worked out here from percentCompleted reaching 100, whereas Unity's
		/// Achievement keeps completed as a value of its own, apart from the percentage.
		/// </summary>
		public bool completed { get { return percentCompleted >= 100; } }
	}

	// The engine's platform off device: a local user that signs in at once.
	public class Local : ISocialPlatform, ILocalUser
	{
		bool m_auth;
		public ILocalUser localUser { get { return this; } }
		public string userName { get { return "Local"; } }
		public string id { get { return "0"; } }
		public bool authenticated { get { return m_auth; } }
		public void Authenticate(Action<bool> cb) { m_auth = true; if (cb != null) cb(true); }
		public void Authenticate(ILocalUser user, Action<bool> cb) { Authenticate(cb); }
		public void ReportProgress(string achievementID, double progress, Action<bool> cb)
		{
			if (m_auth) Social.Record(achievementID, progress);
			if (cb != null) cb(m_auth);
		}
		public void LoadAchievements(Action<IAchievement[]> cb) { if (cb != null) cb(m_auth ? Social.Stored() : new IAchievement[0]); }
		public void ShowAchievementsUI() { Social.PrintAchievements("Local"); }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		static ISocialPlatform m_active;
		static Social() { Engine.OnReset += () => { m_active = null; lock (s_reported) s_file = null; }; }
		public static ISocialPlatform Active { get { return m_active ?? (m_active = new Local()); } set { m_active = value; } }
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void LoadAchievements(Action<IAchievement[]> callback) { Active.LoadAchievements(callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }

		/// <summary>Host/tests: achievements reported to a signed-in platform, by id, with the progress (100 = unlocked).
		/// The service keeps them per player: in the player's data folder (a line "id progress" each).</summary>
		public static Dictionary<string, double> reported
		{
			// Unity's Social has no reported, Record, Stored or PrintAchievements; here the Local
			// platform's achievements go through them and are kept in a text file under
			// persistentDataPath, read again whenever that path changes.
			get
			{
				lock (s_reported)
				{
					string file = Path.Combine(Application.persistentDataPath, "Achievements.txt");
					if (file != s_file)
					{
						s_file = file;
						s_reported.Clear();
						if (File.Exists(file))
							foreach (string[] f in File.ReadAllLines(file).Select(l => l.Split(' ')))
								s_reported[f[0]] = double.Parse(f[1], CultureInfo.InvariantCulture);
					}
					return s_reported;
				}
			}
		}
		static readonly Dictionary<string, double> s_reported = new Dictionary<string, double>();
		static string s_file;
		internal static void Record(string id, double progress)
		{
			lock (s_reported)
			{
				double old;
				if (reported.TryGetValue(id, out old) && old >= progress) return;
				s_reported[id] = progress;
				File.WriteAllLines(s_file, s_reported.Select(kv => kv.Key + " " + kv.Value.ToString(CultureInfo.InvariantCulture)));
			}
		}
		internal static IAchievement[] Stored()
		{
			lock (s_reported)
				return reported.Select(kv => new Achievement { id = kv.Key, percentCompleted = kv.Value }).ToArray();
		}
		internal static void PrintAchievements(string platform)
		{
			lock (s_reported)
				Console.WriteLine("[" + platform + "] achievements: " + (reported.Count == 0 ? "none" : string.Join(", ", reported.Keys)));
		}
	}
}
