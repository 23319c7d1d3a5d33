// Ranked match, invitation and chat between two players through the server stand-in.
// The game of this process plays against a second host process (Peer).
using System;
using System.Linq;
using UnityEngine;
using GooglePlayGames;
using Xunit;

public class MatchTests : IDisposable
{
	// This side's commands settle in fewer frames; what waits for the server or the peer says so.
	public MatchTests() { Host.SettleFrames = 4; }
	public void Dispose() { Host.SettleFrames = 15; }

	// The other player: a host process whose frames take no real time, so its taps are quick.
	static Peer Fast(int peer = 0, string server = null) { return new Peer(peer, null, false, server); }

	static void SignIn(bool google = false, string server = null)
	{
		Harness.NewDevice(true, 0, server);
		Harness.Do("press Agree", google ? "press Sign in with Google" : "press Login as guest", "wait 1");
		Assert.NotEqual(0, csGame.my.RID);
	}

	// Signs the peer in; returns its RID.
	static int SignIn(Peer b, bool google = false)
	{
		b.Expect("Agree");
		b.Do("press Agree", google ? "press Sign in with Google" : "press Login as guest");
		string id = b.Expect("ID.1");
		return int.Parse(id.Substring(id.LastIndexOf("ID.") + 3).Trim());
	}

	// Game time passes quickly in this process (the peer stands still), e.g. for the countdown of a dialog.
	static void FastForward(float seconds)
	{
		float dt = Engine.DefaultDeltaTime;
		Engine.RealTime = false;
		Engine.DefaultDeltaTime = 0.1f;
		Host.Wait(seconds);
		Engine.DefaultDeltaTime = dt;
		Engine.RealTime = true;
	}

	static void WaitFor(string text, float seconds = 5)
	{
		for (int i = 0; i < seconds * 10 && !Harness.Screen().Contains(text); i++)
			Host.Wait(0.1f);
		Assert.Contains(text, Harness.Screen());
	}

	// Both press Start: this game first (it waits), then the peer (it is paired and its board opens first).
	static void StartRanked(Peer b)
	{
		Harness.Do("press Start", "wait 0.3");
		Assert.Contains("Finding opponent", Harness.Screen());
		b.Do("press Start");
		b.Expect("wait for opponent");
		Harness.Do("wait 0.5");
		Assert.Equal(2, Application.loadedLevel);
		b.Do("wait 0.1");		// each has the other's entry
		Harness.Do("wait 0.2");
	}

	static bool IamWhite() { return csBoard.playerWhite.RID == csGame.my.RID; }

	// Moves "e2e4" ("e4": the piece is picked already) from the game's half-move number from on (0 = white's first);
	// each side taps its own moves, the peer once its board shows this side's last move.
	static void Play(Peer b, int from, params string[] moves)
	{
		for (int i = 0; i < moves.Length; i++) {
			string[] t = { "tap " + moves[i].Substring(0, 2), "tap " + moves[i].Substring(moves[i].Length - 2) };
			t = t.Skip(moves[i].Length == 2 ? 1 : 0).ToArray();
			string before = Host.BoardText();
			if (((from + i) % 2 == 0) == IamWhite()) {
				Engine.RealTime = false;		// nothing to wait for
				Harness.Do(t);
				Engine.RealTime = true;
				continue;
			}
			if (moves[i].Length == 4 && from + i > 0)
				b.Expect(before);
			b.Send(t);
			for (int f = 0; f < 150 && Host.BoardText() == before; f++)
				Host.Frames(1);
			if (Host.BoardText() == before)		// (the peer's screen only then: showing it takes what it printed)
				Assert.Fail(moves[i] + " did not come; the peer shows:\n" + b.Screen());
		}
	}

	[Fact]
	public void RankedGameIsPlayedToCheckmateAndRecorded()
	{
		using (Peer b = Fast()) {
			SignIn(true);
			Harness.Do("press Options", "press Check Alarm", "press Main Menu");	// the city achievements are for games without it
			int rid = SignIn(b);
			StartRanked(b);
			Assert.Equal(csGame.MAX_STAR - 1, csGame.nStar);
			Assert.False(csBoard.theBoard.bPrivateGame);
			Assert.Equal(rid, csBoard.GetOpponent().RID);
			// the winner is this side: scholar's mate as white, fool's mate as black
			string[] mate = IamWhite() ? new string[] { "e2e4", "e7e5", "f1c4", "b8c6", "d1h5", "g8f6", "h5f7" }
				: new string[] { "f2f3", "e7e5", "g2g4", "d8h4" };
			int k = IamWhite() ? 1 : 0;		// the peer's first move
			Play(b, 0, mate.Take(k).ToArray());
			// the peer's turn: after 60 s "are you there" can be asked, and the peer answers
			FastForward(61);
			Harness.Do("press 100");
			Assert.Contains("within 30 seconds", Harness.Screen());
			b.Expect("whether you are playing");
			b.Do("answer Resume");
			Harness.Do("wait 0.2");
			Assert.DoesNotContain("within 30 seconds", Harness.Screen());
			// the peer picks its piece: the focus shows here too
			b.Do("tap " + mate[k].Substring(0, 2));
			Harness.Do("wait 0.2");
			Assert.NotNull(GameObject.Find("LightFocus(Clone)"));
			Play(b, k, mate[k].Substring(2));
			Play(b, k + 1, mate.Skip(k + 1).ToArray());
			string win = IamWhite() ? "White wins" : "Black wins";
			WaitFor(win);
			b.Expect(win);
			// the result reached the server: RP and W-D-L come back
			Harness.Do("wait 0.5");
		}
		Assert.Equal(1, csGame.my.Win);
		Assert.True(csGame.my.RP > 1000);
		Assert.Contains("CITY_SEOUL", Social.reported.Keys);		// a win without check alarm
		Assert.Contains("CITY_ISTANBUL", Social.reported.Keys);		// checkmate within 20 moves
		Harness.Do("answer OK", "press Exit", "answer Exit");
		Assert.Contains("PlayerBoard/Record: 1-0-0", Harness.Screen());
		// the server kept the moves for the record list
		Harness.Do("press Records", "wait 0.5");
		Assert.Contains("Win(" + (IamWhite() ? 7 : 4) + " Moves) <Checkmate>", Harness.Screen());
	}

	[Fact]
	public void InvitationStartsAnUnratedMatchThatResyncs()
	{
		SignIn(true);
		using (Peer b = Fast(csGame.my.RID)) {
			PlayGamesPlatform.PeerRID = SignIn(b, true);		// the host's --peer
			Harness.Do("press Invite", "wait 0.3");
			Assert.Contains(csGame.infoTexts[5], Harness.Screen());
			Assert.DoesNotContain(csText.get(csText.Type.GP_MATCH_WAIT), Harness.Screen());	// the invitation's wait is closed
			Assert.Equal(csGame.MAX_STAR - 1, csGame.nStar);
			b.Do("invitation", "press Invite");		// taken from the inbox
			b.Expect("wait for opponent");
			Harness.Do("wait 0.5");
			Assert.Equal(2, Application.loadedLevel);
			Assert.True(csBoard.theBoard.bPrivateGame);
			Assert.True(IamWhite());			// the lower RID
			// this side moves before the peer's board has answered its entry: the peer tells turn 0, this side resyncs
			Harness.Do("tap e2", "tap e4");
			b.Do("wait 0.2");
			Harness.Do("wait 0.5");
			Assert.Contains(Harness.ServerLog, l => l.Contains("CURRENT_GAME(" + csGame.my.RID));
			Assert.Contains("4 . . . . P . . .", Host.BoardText());
			Assert.DoesNotContain("**:**", Harness.Screen());		// the peer's clock came back whole
			Play(b, 1, "e7e5", "g1f3", "b8c6");
			// give up, confirmed: the peer wins, nothing is rated
			Harness.Do("press Exit", "answer Give up", "answer Give up", "wait 0.5");
			Assert.Contains("White has given up", Harness.Screen());
			b.Expect("White has given up");
		}
		Assert.Equal(0, csGame.my.Lose);
		Assert.Equal(1000, csGame.my.RP);
	}

	[Fact]
	public void ChatMessagesGoBothWays()
	{
		using (Peer b = Fast()) {
			SignIn();
			Harness.Do("press Invite");
			Assert.Contains("Non-anonymous login required", Harness.Screen());		// guests may not invite
			Harness.Do("answer OK");
			SignIn(b);
			StartRanked(b);
			Harness.Do("press Send", "type hello", "done");
			b.Expect("MsgLog/Message: hello");
			b.Do("press Send", "type hi there", "done");
			WaitFor("MsgLog/Message: hi there");
			Assert.Contains("Chat Log(2/2)", Harness.Screen());
			Harness.Do("press <");
			Assert.Contains("Chat Log(1/2)", Harness.Screen());
			Harness.Do("press Chat", "wait 1");		// the log slides up
			Assert.True(csMsgLogDialog.bMaximized);
			// muted: saved, and what comes is dropped
			Harness.Do("press Mute");
			Assert.Equal(0, PlayerPrefs.GetInt("Voice", 1));
			b.Do("press Send", "type muted", "done");
			Harness.Do("wait 0.5");
			Assert.Contains("Chat Log(1/2)", Harness.Screen());
		}
	}

	[Fact]
	public void OpponentWhoQuitsLosesAfterTheDisconnectDialog()
	{
		using (Peer b = Fast()) {
			SignIn();
			SignIn(b);
			StartRanked(b);
			Play(b, 0, "e2e4", "e7e5", "g1f3", "b8c6");
			b.Dispose();		// its host ends: the server tells this side
		}
		WaitFor("disconnected");
		FastForward(32);
		Assert.Contains(IamWhite() ? "Black has given up" : "White has given up", Harness.Screen());
		Harness.Do("wait 0.5");
		Assert.Equal(1, csGame.my.Win);
	}

	[Fact]
	public void WaitingDialogsTimeOut()
	{
		using (Peer b = Fast()) {
			SignIn(true);
			// the invited friend never comes: after a minute the star comes back
			PlayGamesPlatform.PeerRID = 1;
			Harness.Do("press Invite", "wait 0.3");
			Assert.Equal(csGame.MAX_STAR - 1, csGame.nStar);
			FastForward(62);
			Assert.Contains("Matching failed", Harness.Screen());
			Assert.DoesNotContain(csText.get(csText.Type.GP_MATCH_WAIT), Harness.Screen());	// nothing is left under it
			Assert.Equal(csGame.MAX_STAR, csGame.nStar);
			Harness.Do("answer OK");
			Assert.DoesNotContain("dialog:", Harness.Screen());
			// a ranked game where the peer is paired but does not enter: void after 30 s
			SignIn(b);
			b.Do("press Start");
			Harness.Do("press Start", "wait 0.5");
			Assert.Contains("wait for opponent", Harness.Screen());
			FastForward(32);
			Assert.Contains("null and void", Harness.Screen());
			Harness.Do("answer Exit");
			Assert.Equal(1, Application.loadedLevel);
		}
	}

	[Fact]
	public void DrawOfferDeclined()
	{
		using (Peer b = Fast()) {
			SignIn();
			SignIn(b);
			StartRanked(b);
			// about 48 half-moves (the board counts its start too) without a capture: then the side to move may offer a draw
			string[] moves = ("a2a3 a7a6 b2b3 b7b6 c2c3 c7c6 d2d3 d7d6 e2e3 e7e6 f2f3 f7f6 g2g3 g7g6 h2h3 h7h6 a3a4 a6a5 b3b4 b6b5 "
				+ "c3c4 c6c5 d3d4 d6d5 e3e4 e6e5 f3f4 f6f5 g3g4 g6g5 h3h4 h6h5 b1d2 b8d7 g1e2 g8e7 c1b2 c8b7 f1g2 f8g7 a1a2 a8a7 "
				+ "h1h2 h8h7 d1c2 d8c7 e1f1 e8f8 f1g1 f8g8 g1f1").Split(' ');
			int n = IamWhite() ? 48 : 49;
			Play(b, 0, moves.Take(n).ToArray());
			if (!Harness.Screen().Contains("[101]"))
				Play(b, n, moves.Skip(n).Take(2).ToArray());
			Harness.Do("press 101", "answer OK");
			b.Expect("suggested a draw");
			b.Do("answer Cancel");
			WaitFor("refused the draw");
		}
	}

	[Fact]
	public void ADroppedConnectionShowsTheDisconnectMessageAndExitStillLeaves()
	{
		string server;
		System.Diagnostics.Process stopped = Harness.StartServer(out server);
		using (Peer b = Fast(0, server)) {
			SignIn(false, server);
			SignIn(b);
			StartRanked(b);
			Play(b, 0, "e2e4", "e7e5");
			stopped.Kill();
			WaitFor(csGame.infoTexts[1]);
			Harness.Do("wait 1", IamWhite() ? "tap g1" : "tap g8");
			Assert.Empty(Engine.Exceptions);
			Harness.Do("press Exit", "answer Exit", "wait 0.5");
			Assert.Equal(1, Application.loadedLevel);
		}
	}

	[Fact]
	public void AWonFinalKeepsTheStarsFullAfterARestart()
	{
		using (Peer b = Fast()) {
			Harness.NewDevice(true);
			Harness.Do("press Agree");
			// two ranked wins in a row already: the next is the final
			using (RecordGames.Raw x = new RecordGames.Raw(), y = new RecordGames.Raw()) {
				x.Login("", csGame.my.UUID);
				y.Login("Second");
				x.Beat(y, 2);
			}
			Harness.Do("press Login as guest", "wait 1");
			SignIn(b);
			StartRanked(b);
			Play(b, 0, "e2e4", "e7e5", "g1f3", "b8c6");
			b.Do("press Exit", "answer Give up", "answer Give up");
			WaitFor("has given up");
			Harness.Do("wait 0.5");
		}
		Assert.Equal(1, csGame.my.Victory);
		string data = Application.persistentDataPath;
		Engine.Reset();
		Host.Setup(null, data);
		Host.Start();
		Assert.Equal(csGame.MAX_STAR, csGame.nStar);
	}

	[Fact]
	public void AGameLeftByClosingTheGameIsTakenUpAtTheNextStart()
	{
		using (Peer b = Fast()) {
			SignIn();
			SignIn(b);
			StartRanked(b);
			Play(b, 0, "e2e4", "e7e5", "g1f3", "b8c6");
			b.Quit();
			WaitFor("disconnected");
			// the peer's game is started again on its data folder: it goes straight back to the board, with the moves
			using (Peer again = new Peer(0, b.Data, false)) {
				again.Expect("level 2 Board");
				WaitFor(csGame.infoTexts[3], 10);		// Resuming
				Assert.DoesNotContain("disconnected", Harness.Screen());
				// Legal's mate: white wins
				Play(again, 4, "f1c4", "d7d6", "b1c3", "c8g4", "h2h3", "g4h5", "f3e5", "h5d1", "c4f7", "e8e7", "c3d5");
				WaitFor("White wins");
				again.Expect("White wins");
				Assert.Contains(Host.BoardText(), again.Screen());
			}
			Harness.Do("wait 0.5", "answer OK", "press Exit", "answer Exit", "press Records", "wait 0.5");
		}
		Assert.Contains("(15 Moves) <Checkmate>", Assert.Single(Harness.Screen().Split('\n'), l => l.StartsWith("row: ")));
	}
}
