// Stands in for the engine's Android bridge (AndroidJavaClass/AndroidJavaObject: refused off Android) and device info (SystemInfo).
using System;

namespace UnityEngine
{
	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message) { }
	}

	// This machine is no Android host: making a Java object fails as it does off Android, so the scripts' fallbacks run.
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args)
		{
			throw new AndroidJavaException("JNI: no Android host for " + className);
		}
		public void Call(string method, params object[] args) { throw new AndroidJavaException("JNI: " + method); }
		public T Call<T>(string method, params object[] args) { throw new AndroidJavaException("JNI: " + method); }
		public void CallStatic(string method, params object[] args) { throw new AndroidJavaException("JNI: " + method); }
		public T CallStatic<T>(string method, params object[] args) { throw new AndroidJavaException("JNI: " + method); }
		public T GetStatic<T>(string field) { throw new AndroidJavaException("JNI: " + field); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public static class SystemInfo
	{
		public static string deviceModel = "Stand-in PC";
	}
}
