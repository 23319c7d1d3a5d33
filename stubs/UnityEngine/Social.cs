// Stands in for the engine's Social API (UnityEngine.Social and SocialPlatforms): the active platform, its local user and achievements.
using System;
using System.Collections.Generic;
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

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void Authenticate(ILocalUser user, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowAchievementsUI();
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
		public void ShowAchievementsUI() { Social.PrintAchievements("Local"); }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		static ISocialPlatform m_active;
		static Social() { Engine.OnReset += () => { m_active = null; lock (reported) reported.Clear(); }; }
		public static ISocialPlatform Active { get { return m_active ?? (m_active = new Local()); } set { m_active = value; } }
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }

		/// <summary>Host/tests: achievements reported to a signed-in platform, by id, with the progress (100 = unlocked).</summary>
		public static readonly Dictionary<string, double> reported = new Dictionary<string, double>();
		internal static void Record(string id, double progress)
		{
			lock (reported)
			{
				double old;
				if (!reported.TryGetValue(id, out old) || old < progress) reported[id] = progress;
			}
		}
		internal static void PrintAchievements(string platform)
		{
			lock (reported)
				Console.WriteLine("[" + platform + "] achievements: " + (reported.Count == 0 ? "none" : string.Join(", ", reported.Keys)));
		}
	}
}
