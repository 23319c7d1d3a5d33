// The start: reads the options, loads level 0 and runs the game, typing the commands read from stdin as a user's taps.
using System;
using UnityEngine;

static class Program
{
	static int Main(string[] args)
	{
		string server = null, data = null;
		int peer = 0;
		bool realTime = true;
		for (int i = 0; i + 1 < args.Length; i += 2) {
			switch (args[i]) {
			case "--server": server = args[i + 1]; break;
			case "--data": data = args[i + 1]; break;
			case "--peer": peer = int.Parse(args[i + 1]); break;
			case "--realtime": realTime = args[i + 1] != "0"; break;
			default: Console.Error.WriteLine("usage: Host [--server host:port] [--data DIR] [--peer RID] [--realtime 0|1]"); return 2;
			}
		}
		if (args.Length % 2 != 0) {
			Console.Error.WriteLine("usage: Host [--server host:port] [--data DIR] [--peer RID] [--realtime 0|1]");
			return 2;
		}
		// Frames take real time, so the network has time to answer between them; 0: game time only (scripted input).
		Engine.RealTime = realTime;
		Host.Setup(server, data, peer);
		Host.Start();
		Print();
		string line;
		while (!Host.Quit && Prompt() && (line = Console.ReadLine()) != null) {
			if (line.Trim().Length == 0)
				Host.Wait(0.5f);
			else
				Host.Command(line);
			Print();
		}
		return 0;
	}

	static bool Prompt()
	{
		if (!Console.IsInputRedirected)
			Console.Write("> ");
		return true;
	}

	static void Print()
	{
		foreach (string s in Host.TakeOutput())
			Console.WriteLine(s);
		Console.Out.Flush();
	}
}
