// Stand-in for the Unity engine: Application (levels, platform, data path, URLs, quit).
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
		WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public static class Application
	{
		static string s_persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin-data");

		// Settings the host may change. Off a device: a desktop player, so the scripts take their non-Android paths.
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		/// <summary>
		/// Settable here; in Unity systemLanguage is read-only and comes from the device.
		/// </summary>
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(s_persistentDataPath); return s_persistentDataPath; }
			set { s_persistentDataPath = value; PlayerPrefs.Reload(); }
		}
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }

		public static int loadedLevel { get { return Engine.s_loadedLevel; } }
		public static string loadedLevelName { get { return Engine.s_loadedLevelName; } }
		public static int levelCount { get { return Engine.LevelCount; } }
		public static bool isLoadingLevel { get { return Engine.LevelPending; } }
		// The level is swapped at the end of the current frame.
		public static void LoadLevel(int index) { Engine.RequestLevel(index, null); }
		public static void LoadLevel(string name) { Engine.RequestLevel(-1, name); }

		/// <summary>
		/// Only records the URL in Engine.OpenedUrls and prints it; Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url)
		{
			Engine.OpenedUrls.Add(url);
			Console.WriteLine("[OpenURL] " + url);
		}
		public static void Quit()
		{
			PlayerPrefs.Save();
			Engine.QuitRequested = true;
		}
	}
}
