// Test harness: starts the server stand-in once on a free loopback port, and starts the game the way the host does.
using System;
using System.Linq;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Harness
{
	static Process server;
	public static string Address;
	/// <summary>The server stand-in's lines, one a request: "[rid] COMMAND(args) -> first reply line".</summary>
	public static readonly System.Collections.Concurrent.ConcurrentQueue<string> ServerLog = new System.Collections.Concurrent.ConcurrentQueue<string>();

	// The repository's text assets (Resources/), wherever the tests were built (--artifacts-path).
	static Harness() { Resources.RootPath = Path.Combine(Root(), "Resources"); }
	static string Root([System.Runtime.CompilerServices.CallerFilePath] string f = "") { return Path.GetDirectoryName(Path.GetDirectoryName(f)); }

	/// <summary>The server stand-in, started once for the run: "127.0.0.1:port".</summary>
	public static string Server()
	{
		if (server == null)
			server = StartServer(out Address, ServerLog);
		return Address;
	}

	/// <summary>Starts a server stand-in on a free loopback port, args after its address (the first account number); its lines
	/// go to log when one is given. It ends with the run at the latest.</summary>
	public static Process StartServer(out string address, System.Collections.Concurrent.ConcurrentQueue<string> log = null, string args = "")
	{
		ProcessStartInfo psi = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "ChessServer.dll") + "\" 127.0.0.1:0 " + args);
		psi.RedirectStandardOutput = true;
		psi.UseShellExecute = false;
		Process p = Process.Start(psi);
		string ready = p.StandardOutput.ReadLine();
		address = ready.Substring(ready.LastIndexOf(' ') + 1);
		// Read all the time, so that the server never blocks on a full output pipe.
		new System.Threading.Thread(() => { string l; while ((l = p.StandardOutput.ReadLine()) != null) if (log != null) log.Enqueue(l); }) { IsBackground = true }.Start();
		AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { p.Kill(); } catch { } };
		return p;
	}

	/// <summary>A new device: fresh data folder, the game started from level 0 as the host starts it (on the run's server,
	/// or on the given one).</summary>
	public static void NewDevice(bool bServer = false, int peer = 0, string server = null)
	{
		Engine.Reset();
		Engine.RealTime = bServer || server != null;
		string data = Path.Combine(Path.GetTempPath(), "chess-test-" + Guid.NewGuid().ToString("N"));
		Host.Setup(server ?? (bServer ? Server() : "127.0.0.1:1"), data, peer);
		Host.Start();
	}

	/// <summary>Everything the screen shows now, one text a line.</summary>
	public static string Screen()
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		foreach (var kv in Host.Snapshot())
			sb.AppendLine(kv.Value);
		return sb.ToString();
	}

	/// <summary>Runs a host command and fails the test when it could not be done.</summary>
	public static void Do(params string[] lines)
	{
		foreach (string line in lines)
			Assert.True(Host.Command(line), line + ": " + string.Join(" | ", Host.TakeOutput()));
	}
}
