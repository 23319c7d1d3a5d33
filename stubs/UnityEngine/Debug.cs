// Stand-in for the Unity engine: Debug (quiet unless Debug.Verbose; errors are kept for the host).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool Verbose;	// host setting: print every log line to stderr
		public static readonly List<string> Errors = new List<string>();

		/// <summary>
		/// Prints only when Verbose is set, and then to stderr; Unity always writes each message to
		/// its console and log.
		/// </summary>
		public static void Log(object message) { Write("[log] ", message); }
		public static void Log(object message, Object context) { Write("[log] ", message); }
		public static void LogWarning(object message) { Write("[warning] ", message); }
		public static void LogWarning(object message, Object context) { Write("[warning] ", message); }
		public static void LogError(object message) { Errors.Add(Convert.ToString(message)); Write("[error] ", message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { LogError(e); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
		static void Write(string kind, object message) { if (Verbose) Console.Error.WriteLine(kind + message); }
	}
}
