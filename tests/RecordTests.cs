// Record list, replay and ladder ranking. Fed once per class: a fool's mate played against a second host process,
// and eleven ranked games of two more accounts reported straight to the server stand-in (for a second page of records).
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>The class's games, played once; the device's data folder keeps its account for every test.</summary>
public class RecordGames : IDisposable
{
	public readonly string Data, Pager = "Pager" + Guid.NewGuid().ToString("N").Substring(0, 6);
	public readonly int Rid, Game;
	public readonly bool White;

	public RecordGames()
	{
		Harness.NewDevice(true);
		Data = Application.persistentDataPath;
		Harness.Do("press Agree", "press Login as guest", "wait 1");
		Rid = csGame.my.RID;
		using (Peer b = new Peer()) {
			b.Expect("Agree");
			b.Do("press Agree", "press Login as guest", "wait 1", "press Start");
			Harness.Do("press Start", "wait 1");
			b.Do("wait 1");
			Harness.Do("wait 1");
			White = csBoard.playerWhite.RID == Rid;
			Game = csGame.nGameRID;
			string[] moves = { "f2 f3", "e7 e5", "g2 g4", "d8 h4" };
			for (int i = 0; i < moves.Length; i++) {
				string[] m = moves[i].Split(' '), cmds = { "wait 1", "tap " + m[0], "tap " + m[1] };
				if (i % 2 == 0 == White)
					Harness.Do(cmds);
				else
					b.Do(cmds);
			}
			b.Do("wait 1");
			Harness.Do("wait 1");
		}
		// Pager wins eleven ranked games against another account.
		using (Raw x = new Raw(), y = new Raw()) {
			x.Login(Pager);
			y.Login("Second");
			x.Beat(y, 11);
		}
	}

	public void Dispose() { try { Directory.Delete(Data, true); } catch { } }

	/// <summary>A bare client of the server stand-in (csNetwork's frames: int32 length, kind, fields): requests and their reply texts.</summary>
	public class Raw : IDisposable
	{
		TcpClient c;
		BinaryReader r;
		BinaryWriter w;
		int id;
		public int Rid;

		public Raw(string server = null)
		{
			string[] a = (server ?? Harness.Server()).Split(':');
			c = new TcpClient(a[0], int.Parse(a[1]));
			r = new BinaryReader(c.GetStream());
			w = new BinaryWriter(c.GetStream());
		}

		static void Str(BinaryWriter b, string s) { byte[] u = Encoding.UTF8.GetBytes(s); b.Write(u.Length); b.Write(u); }

		/// <summary>Signs in as a guest (a new one, or the one with this id; an empty name keeps the name); returns the RID.</summary>
		public int Login(string name, string id = "") { return Rid = int.Parse(Req("LOGIN", 0, id, name, "kr").Split(' ')[1]); }

		/// <summary>This account wins n ranked games in a row against the other's, by checkmate.</summary>
		public void Beat(Raw other, int n)
		{
			for (int i = 0; i < n; i++) {
				Assert.StartsWith("#1 0", Req("FIND_MATCH", Rid));
				int gid = int.Parse(other.Req("FIND_MATCH", other.Rid).Split(' ', '\n')[2]);
				bool white = Req("CURRENT_GAME", Rid, gid).Split(' ')[3] == Rid.ToString();
				Req("GAME_RESULT", Rid, gid, white ? 1 : -1, 3);
			}
		}

		public string Req(string cmd, params object[] args)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter b = new BinaryWriter(ms);
			b.Write(1); b.Write(++id); Str(b, cmd); b.Write(args.Length);
			foreach (object o in args)
				if (o is int) { b.Write((byte)'I'); b.Write((int)o); } else { b.Write((byte)'S'); Str(b, (string)o); }
			w.Write((int)ms.Length); w.Write(ms.ToArray()); w.Flush();
			for (;;) {		// skips pushes
				BinaryReader f = new BinaryReader(new MemoryStream(r.ReadBytes(r.ReadInt32())));
				if (f.ReadInt32() == 2 && f.ReadInt32() == id)
					return Encoding.UTF8.GetString(f.ReadBytes(f.ReadInt32()));
			}
		}

		public void Dispose() { c.Dispose(); }
	}
}

public class RecordTests : IClassFixture<RecordGames>, IDisposable
{
	readonly RecordGames g;

	public RecordTests(RecordGames games)
	{
		g = games;
		// The game starts again on the fixture's device, which signs in with its saved account.
		Engine.Reset();
		Engine.RealTime = false;		// the intro's 3 s pass at once
		Host.Setup(Harness.Server(), g.Data);
		Host.Start();
		Engine.RealTime = true;
		Host.SettleFrames = 5;
		Harness.Do("wait 1");
		Assert.Equal(g.Rid, csGame.my.RID);
		// no replay item, no turns used (ReplayNeedsTheItemForOthersRecordsAndForOwnAfterTenTurns changes both)
		csGame.nUsedTurn = 0;
		csGame.bProperty[(int)csGame.ITEM.REPLAY] = false;
	}

	public void Dispose() { Host.SettleFrames = 5; }

	static int Requests(string cmd) { return Harness.ServerLog.Count(l => l.StartsWith("[" + csGame.my.RID + "] " + cmd + "(")); }
	static string[] Rows() { return Harness.Screen().Split('\n').Where(l => l.StartsWith("row: ")).ToArray(); }

	[Fact]
	public void RecordsListTheGamePlayedWithTabsChampionsAndBack()
	{
		Harness.Do("press Records", "wait 0.5");
		Assert.Equal(7, Application.loadedLevel);
		Assert.Contains("Recorded Games\nPage 1", Harness.Screen());
		string row = Assert.Single(Rows());
		Assert.Contains(g.White ? "White | Lose(4 Moves) <Checkmate> | 0-0-1" : "Black | Win(4 Moves) <Checkmate> | 1-0-0", row);
		Harness.Do("press Favorite Games", "wait 0.5");
		Assert.Contains("Favorite Games\nPage 1", Harness.Screen());
		Harness.Do("press Recorded Games", "wait 0.5", "press Back");
		Assert.Equal(1, Application.loadedLevel);
		// a champion's records, back to the main menu
		Harness.Do("press 11", "wait 0.5");
		Assert.Equal(csGame.champions[0].RID, csDlgRecordList.NID);
		Assert.NotEmpty(Rows());
		Harness.Do("press Back");
		Assert.Equal(1, Application.loadedLevel);
	}

	static string Counter() { return Harness.Screen().Split('\n').Single(l => l.Contains("MoveCounter: ")).Trim(); }

	[Fact]
	public void ReplayStepsToTheLastMoveAndBackToTheListFocusedOnIt()
	{
		Harness.Do("press Records", "wait 0.5");
		int lists = Requests("RECORD_LIST");
		Harness.Do("double #1", "wait 0.5");
		Assert.Equal(2, Application.loadedLevel);
		Assert.True(csBoard.theBoard.IsReplay());
		Assert.Equal("uiReplay/MoveCounter: 0/4", Counter());
		Harness.Do("press 14");
		Assert.Equal("uiReplay/MoveCounter: 4/4", Counter());
		Assert.Contains("4 . . . . . . P q", Host.BoardText().Split('\n'));
		Harness.Do("press 11");
		Assert.EndsWith("3/4", Counter());
		Harness.Do("press 13");
		Assert.EndsWith("0/4", Counter());
		Harness.Do("press 12", "press 12");
		Assert.EndsWith("2/4", Counter());
		Harness.Do("press 10");
		Assert.EndsWith("0/4", Counter());
		// auto replay, a move a second; its speed goes 1, 10, 5, 2, 1
		Harness.Do("press 15", "wait 2", "press 15");
		Assert.DoesNotContain("0/4", Counter());
		foreach (string speed in new string[] { "10", "5", "2", "1" }) {
			Harness.Do("press 16");
			Assert.Contains("ReplaySpeed: " + speed + "\n", Harness.Screen());
		}
		// another move marks the record modified; stepping back over it restores the record
		Harness.Do("press 10", "tap d2", "tap d4");
		Assert.EndsWith("1/1", Counter());
		Assert.Equal(Color.red, csBoard.theBoard.mtMoveCounter.GetColor());
		Harness.Do("press 11");
		Assert.EndsWith("0/4", Counter());
		Assert.Equal(Color.white, csBoard.theBoard.mtMoveCounter.GetColor());
		// the forum: game, my RID, my side and name, language
		Harness.Do("press Forum");
		string url = Engine.OpenedUrls.Last(), q = url.Substring(url.IndexOf("param=") + 6).Replace('-', '+').Replace('_', '/');
		Assert.StartsWith("https://forum.example/MobileBBS/Login.asp?param=", url);
		q = Encoding.UTF8.GetString(Convert.FromBase64String(q.PadRight((q.Length + 3) / 4 * 4, '=')));
		Assert.Equal("2\b" + g.Game + "\b" + g.Rid + "\b" + (g.White ? "\u2654 " : "\u265a ") + csGame.my.Name + "\ben", q);
		Harness.Do("press Exit", "answer Exit", "wait 0.5");
		Assert.Equal(7, Application.loadedLevel);
		Assert.Equal(g.Game, csRecord.Focused.idRecord);
		Assert.Equal(lists, Requests("RECORD_LIST"));		// the list came from the cache
	}

	[Fact]
	public void RankingIsOrderedByRpFocusedOnMeCachedFor300sAndOpensARankersRecords()
	{
		Harness.Do("press Ranking", "wait 0.5");
		Assert.Equal(6, Application.loadedLevel);
		var rows = Rows().Select(r => r.Substring(5).Split(" | ")).Select(f => Tuple.Create(int.Parse(f[0]), int.Parse(f[2])))
			.Distinct().OrderBy(r => r.Item1).ToList();
		Assert.Equal(Enumerable.Range(1, rows.Count), rows.Select(r => r.Item1));
		Assert.Equal(rows.Select(r => r.Item2).OrderByDescending(rp => rp), rows.Select(r => r.Item2));
		Assert.Contains(Tuple.Create(csDlgRanking.nMyRank, csGame.my.RP), rows);
		csRanker mine = UnityEngine.Object.FindObjectsOfType(typeof(csRanker)).Cast<csRanker>().Single(r => r.name != "Me" && r.one.RID == g.Rid);
		Assert.StartsWith("Focus", mine.tBase.renderer.material.name);
		int n = Requests("RANKING");
		Harness.Do("press 999", "press Ranking", "wait 0.5", "press 999");
		Assert.Equal(n, Requests("RANKING"));
		Engine.RealTime = false;
		Harness.Do("wait 301");
		Engine.RealTime = true;
		Harness.Do("press Ranking", "wait 0.5");
		Assert.Equal(n + 1, Requests("RANKING"));
		Harness.Do("double " + g.Pager, "wait 0.5");
		Assert.Equal(7, Application.loadedLevel);
		Assert.Equal(g.Pager, csDlgRecordList.NPlayer.Name);
		Harness.Do("press Back");
		Assert.Equal(6, Application.loadedLevel);
	}

	[Fact]
	public void PagingStopsAtTheFirstAndTheLastPage()
	{
		Harness.Do("press Ranking", "wait 0.5", "double " + g.Pager, "wait 0.5");
		Assert.Equal(10, Rows().Length);
		int n = Requests("RECORD_LIST");
		Harness.Do("press -1");
		Assert.Equal(n, Requests("RECORD_LIST"));
		Harness.Do("press -2", "wait 0.5");
		Assert.Contains("Page 2", Harness.Screen());
		Assert.Single(Rows());
		Harness.Do("press -2");
		Assert.Equal(n + 1, Requests("RECORD_LIST"));
		Harness.Do("press -1", "wait 0.5");
		Assert.Contains("Page 1", Harness.Screen());
		Assert.Equal(10, Rows().Length);
	}

	[Fact]
	public void ReplayNeedsTheItemForOthersRecordsAndForOwnAfterTenTurns()
	{
		int n = Requests("REPLAY");
		// own records are free up to 10 used turns; OK buys the item for 30 stars, more than there are
		csGame.nUsedTurn = 11;
		Harness.Do("press Records", "wait 0.5", "double #1");
		Assert.Contains("free replay record has expired", Harness.Screen());
		Harness.Do("answer OK");
		Assert.Contains("enough stars", Harness.Screen());
		// another player's records always need it
		Harness.Do("answer OK", "press Back", "press Ranking", "wait 0.5", "double " + g.Pager, "wait 0.5", "double #1");
		Assert.Contains("free replay record has expired", Harness.Screen());
		Harness.Do("answer Cancel", "wait 0.5");
		Assert.Equal(7, Application.loadedLevel);
		Assert.Equal(n, Requests("REPLAY"));
		// with the item it replays, and becomes a favourite
		csGame.bProperty[(int)csGame.ITEM.REPLAY] = true;
		Harness.Do("double #1", "wait 0.5");
		Assert.Equal(2, Application.loadedLevel);
		Harness.Do("press Exit", "answer Exit", "press Back", "press Back", "press Records", "wait 0.5", "press Favorite Games", "wait 0.5");
		Assert.Matches(g.Pager + "|Second", Assert.Single(Rows()));
	}

	[Fact]
	public void AnAccountUpTo100LooksUpRecordsByIdAndAnUnknownIdShowsNobody()
	{
		// a server whose accounts start at 1: this device is 1, and wins a game against 2
		string server;
		Harness.StartServer(out server, null, "1");
		Harness.NewDevice(false, 0, server);
		Harness.Do("press Agree", "press Login as guest", "wait 1");
		Assert.Equal(1, csGame.my.RID);
		using (RecordGames.Raw x = new RecordGames.Raw(server), y = new RecordGames.Raw(server)) {
			x.Login("", csGame.my.UUID);
			y.Login("Second");
			x.Beat(y, 1);
		}
		Harness.Do("press Records", "wait 0.5", "press 1", "type 2", "done", "wait 0.5");
		Assert.Equal("Second", csDlgRecordList.NPlayer.Name);
		Assert.Contains("Lose(0 Moves)", Assert.Single(Rows()));
		// letters: the number pad keeps the digits; nobody has 12: no rows, no name
		Harness.Do("press 2", "type 12a", "done", "wait 0.5");
		Assert.Equal(12, csDlgRecordList.NID);
		Assert.Empty(Rows());
		Assert.Equal(string.Empty, csDlgRecordList.NPlayer.Name);
		Assert.Empty(Engine.Exceptions);
		// cancel: my own records again
		Harness.Do("press 12", "cancel", "wait 0.5");
		Assert.Equal(csGame.my.Name, csDlgRecordList.NPlayer.Name);
		Assert.Contains("Win(0 Moves)", Assert.Single(Rows()));
	}
}
