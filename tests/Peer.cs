// Test helper: a second player, i.e. a second host process (Host.dll next to Tests.dll) on the harness's server stand-in.
// One game runs per process (the engine is global), so the other side of a match is played through the host's stdin/stdout.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

public sealed class Peer : IDisposable
{
	// An unknown command: the host answers it with one line, which marks the end of the output of the commands before it.
	const string Mark = "peer-mark";
	readonly Process proc;
	readonly BlockingCollection<string> lines = new BlockingCollection<string>();
	readonly StringBuilder fresh = new StringBuilder();
	/// <summary>Everything the peer printed, for failure messages.</summary>
	public readonly StringBuilder Log = new StringBuilder();
	public readonly string Data;
	readonly bool real;

	/// <summary>Starts the host on Harness.Server() (or the given server) with a fresh data folder (or the given one) and Play Games peer RID;
	/// returns at once, the host starts meanwhile. realTime false: its frames take no real time ("wait 1" does not wait
	/// for the server; Expect does), so its commands are quick.</summary>
	public Peer(int peerRid = 0, string data = null, bool realTime = true, string server = null)
	{
		real = realTime;
		Data = data ?? Path.Combine(Path.GetTempPath(), "chess-peer-" + Guid.NewGuid().ToString("N"));
		string args = "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\" --server " + (server ?? Harness.Server()) + " --data \"" + Data + "\"";
		if (!realTime)
			args += " --realtime 0";
		if (peerRid != 0)
			args += " --peer " + peerRid;
		ProcessStartInfo psi = new ProcessStartInfo("dotnet", args);
		psi.RedirectStandardInput = psi.RedirectStandardOutput = true;
		psi.UseShellExecute = false;
		psi.WorkingDirectory = Root();		// the repository: the host reads Resources/ from there
		proc = Process.Start(psi);
		proc.OutputDataReceived += (s, e) => { if (e.Data != null) lines.Add(e.Data); else lines.CompleteAdding(); };
		proc.BeginOutputReadLine();
	}

	static string Root([System.Runtime.CompilerServices.CallerFilePath] string f = "") { return Path.GetDirectoryName(Path.GetDirectoryName(f)); }

	/// <summary>Types host commands and returns at once: they run while this process goes on; what they print comes
	/// with the next Do or Expect.</summary>
	public void Send(params string[] cmds)
	{
		foreach (string c in cmds ?? new string[0])
			proc.StandardInput.WriteLine(c);
		proc.StandardInput.Flush();
	}

	/// <summary>Runs host commands (none: only waits for the start) and returns what they (and any sent before) printed.</summary>
	public string Do(params string[] cmds)
	{
		Send(cmds);
		Send(Mark);
		StringBuilder sb = new StringBuilder();
		string l;
		while (lines.TryTake(out l, 30000)) {
			if (l.Contains("'" + Mark + "'"))
				break;
			sb.AppendLine(l);
		}
		if (l == null)
			throw new Exception("peer host stopped or hung; it printed:\n" + Log + sb);
		Log.Append(sb);
		fresh.Append(sb);
		return sb.ToString();
	}

	/// <summary>Lets the peer's game run (half a second a step; not real time: 0.1 s a step, 20 ms apart) until it has printed
	/// text since the last Expect, at most seconds; returns what it printed up to and with that text. Throws with the peer's
	/// output on timeout.</summary>
	public string Expect(string text, double seconds = 10)
	{
		Stopwatch sw = Stopwatch.StartNew();
		for (;;) {
			string s = fresh.ToString();
			int i = s.IndexOf(text, StringComparison.Ordinal);
			if (i >= 0) {
				int end = s.IndexOf('\n', i);
				end = end < 0 ? s.Length : end + 1;
				fresh.Remove(0, end);
				return s.Substring(0, end);
			}
			if (sw.Elapsed.TotalSeconds > seconds)
				throw new Exception("peer did not show '" + text + "' in " + seconds + " s; it printed:\n" + s);
			if (!real)
				System.Threading.Thread.Sleep(20);
			Do(real ? "wait 0.5" : "wait 0.1");
		}
	}

	/// <summary>The peer's whole screen now (host command show).</summary>
	public string Screen()
	{
		string s = Do("show");
		fresh.Clear();
		return s;
	}

	/// <summary>Ends the peer's host, as a user closes the game; its data folder stays (for a new Peer on it).</summary>
	public void Quit()
	{
		proc.StandardInput.WriteLine("quit");
		proc.StandardInput.Close();
		if (!proc.WaitForExit(5000))
			proc.Kill(true);
	}

	public void Dispose()
	{
		try {
			proc.StandardInput.WriteLine("quit");
			proc.StandardInput.Close();
			if (!proc.WaitForExit(2000))
				proc.Kill(true);
		} catch { }
		proc.Dispose();
		try { Directory.Delete(Data, true); } catch { }
	}
}
