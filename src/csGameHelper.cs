/*
 * Connects game code to the Android activity through Unity's AndroidJavaClass and
 * AndroidJavaObject, looking up UnityPlayer.currentActivity and calling named Java methods on it.
 * Each Java call sits inside a try/catch that discards failures, so off Android, or when a Java
 * method is missing, calls do nothing and return defaults such as false, "EN" or the unchanged
 * static values. The static fields hold app parameters that GetAppParameter overwrites from the
 * Java side. Delegates passed to RunOnUIThread from any thread are queued and run in order during
 * the next Update.
 */
using System.Collections;
using UnityEngine;

public class csGameHelper : csMobileHelper
{
	public delegate void _runOnUIthread();

	public enum RetailMode { Regular, AsiaDigi };
	public static int MARKET = 4;

	public static string VERSION_NAME = "2.07.05";
	public static string VERSION_CODE = "20161216";
	public static string ISOCOUNTRY = string.Empty;
	public static RetailMode RETAIL_MODE = RetailMode.Regular;
	public static bool bPeerLinked = false;
	/// <summary>
	/// The synchronized wrapper lets RunOnUIThread enqueue from other threads while Update
	/// dequeues; every item is a _runOnUIthread delegate.
	/// </summary>
	private static Queue _uiCalls = Queue.Synchronized(new Queue());

	public override void Update()
	{
		// Runs queued calls in FIFO order, including any enqueued by a callback during the loop;
		// if a callback throws, the loop stops and the remaining calls wait for the next Update.
		while (_uiCalls.Count > 0) {
			_runOnUIthread fun = (_runOnUIthread)_uiCalls.Dequeue();
			fun();
		}
	}

	public void RunOnUIThread(_runOnUIthread proc)
	{
		_uiCalls.Enqueue(proc);
	}

	/// <summary>
	/// Calls a parameterless instance method by name on the current activity, silently ignoring any
	/// failure.
	/// </summary>
	public void MakeJavaCall(string strFunc)
	{
		try {
			AndroidJavaClass jClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jActivity = jClass.GetStatic<AndroidJavaObject>("currentActivity");
			jActivity.Call(strFunc);
		} catch {}
	}

	/// <summary>
	/// Has no guard of its own and throws when the Java class cannot be reached, so each caller
	/// wraps it in try/catch.
	/// </summary>
	public static AndroidJavaObject MainActivity()
	{
		AndroidJavaClass jClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		return jClass.GetStatic<AndroidJavaObject>("currentActivity");
	}

	public virtual void PrepareNextInterstitial()
	{
		MakeJavaCall("PrepareNextInterstitial");
	}

	public virtual void ShowFullScreen()
	{
		MakeJavaCall("ShowFullScreen");
	}

	public void Share()
	{
		MakeJavaCall("Share");
	}

	public bool IsRewardVideoAvailable(bool bCheckCoolTime = false)
	{
		try {
			// Returns false without touching Java when video ads are off in the options.
			if (csOption.bVideoAds) {
				return MainActivity().Call<bool>("IsRewardVideoAvailable", bCheckCoolTime);
			}
		} catch { }
		return false;
	}

	public void ShowRewardVideo(bool bResetCoolTime)
	{
		try {
			MainActivity().Call("ShowRewardVideo", bResetCoolTime);
		} catch { }
	}

	public virtual void ShowBanner(bool bShow)
	{
		try {
			MainActivity().Call("ShowBanner", bShow);
		} catch { }
	}

	public static bool IsInstalled(string strPackage)
	{
		bool bInstalled = false;
		try {
			bInstalled = MainActivity().CallStatic<bool>("isInstalledPackage", strPackage);
		} catch { }
		return bInstalled;
	}

	public virtual void GetAppParameter()
	{
		try {
			AndroidJavaObject jActivity = MainActivity();
			MARKET = jActivity.Call<int>("getMarket");
			VERSION_NAME = jActivity.Call<string>("getVersionName");
			VERSION_CODE = jActivity.Call<string>("getVersionCode");
			// Set only after market and both version strings were read, so it stays false if any
			// of those calls fails; values already assigned before a failure are kept.
			bPeerLinked = true;
			ISOCOUNTRY = jActivity.CallStatic<string>("getCountry");
			// The Java int maps straight onto the enum: 0 is Regular and 1 is AsiaDigi.
			RETAIL_MODE = (RetailMode)jActivity.GetStatic< int >("retailMode");
		} catch { }
	}

	public static string GetLocale()
	{
		string locale = "EN";
		try {
			AndroidJavaObject jActivity = MainActivity();
			locale = jActivity.CallStatic<string>("getLocale");
		} catch { }
		return locale;
	}

	public virtual void UpdateGame()
	{
		MakeJavaCall("UpdateGame");
	}

	public virtual void TapJoyLink(bool bShowOffer = false)
	{
		if (bShowOffer) {
			MakeJavaCall("ShowOffer");
		} else {
			MakeJavaCall("UseTapJoy");
		}
	}

	public virtual void MeTapsCoinLink()
	{
		MakeJavaCall("UseMeTapsCoin");
	}

	public virtual void MakeMoney(int nItemType)
	{
		try {
			MainActivity().Call("MakeMoney", nItemType);
		} catch { }
	}

	public static void OpenBrowser(string url, Rect rc)
	{
		try {
			// The rect is sent as integer position and size; off Android, or if the Java call
			// throws, control falls through to Application.OpenURL.
			if (Application.platform == RuntimePlatform.Android) {
				MainActivity().Call("OpenWebWindow", url, (int)(rc.xMin), (int)(rc.yMin), (int)(rc.width), (int)(rc.height));
				return;
			}
		} catch { }
		Application.OpenURL(url);
	}

	public static void OpenMarket(string strMarketParam)
	{
		try {
			if (Application.platform == RuntimePlatform.Android) {
				MainActivity().CallStatic("goDownload", strMarketParam);
				return;
			}
		} catch { }
	}

	public static void ShowPlusButton(bool bShow, int left=0, int top=0)
	{
		try {
			if (Application.platform == RuntimePlatform.Android) {
				MainActivity().Call("ShowPlusButton", bShow, left, top);
				return;
			}
		} catch { }
	}

	/// <summary>
	/// Returns true only when the Java call went through.
	/// </summary>
	public virtual bool ShowWait(bool bShow)
	{
		try {
			MainActivity().CallStatic("showWait", bShow);
		} catch { 
			return false;
		}
		return true;
	}
}
