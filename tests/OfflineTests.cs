// Two players on one device (Offline 2P: csBoard under csRuleC) and the clock, played by taps through the host.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class OfflineTests
{
	// A new device on the offline board; options pressed on the Options screen first.
	static void Offline(params string[] options)
	{
		Harness.NewDevice();
		Harness.Do("press Agree");
		if (options.Length > 0) {
			Harness.Do("press Options");
			Harness.Do(options);
			Harness.Do("press MainMenu");
		}
		Harness.Do("press Offline 2P");
	}

	// "e2e4 e7e5": taps e2, e4, e7, e5.
	static void Play(string moves)
	{
		foreach (string m in moves.Split(' '))
			Harness.Do("tap " + m.Substring(0, 2), "tap " + m.Substring(2));
	}

	static string Rank(int r) { return Host.BoardText().Split('\n')[9 - r]; }
	static char At(string sq) { return Rank(sq[1] - '0')[2 + 2 * (sq[0] - 'a')]; }

	// A game loaded the way the board loads a saved or resynced one (OnRecoverGame replays a move log and checks no move);
	// then the board checks the turn as after any move.
	static void Load(string moves)
	{
		Offline();
		csBoard b = csBoard.theBoard;
		Dictionary<string, int> id = new Dictionary<string, int>();
		string log = "";
		foreach (string m in moves.Split(' ')) {
			int i = id.ContainsKey(m.Substring(0, 2)) ? id[m.Substring(0, 2)] : b.rule.get(m[0] - 'a', m[1] - '1');
			id[m.Substring(2)] = i;
			log += i + "," + (m[2] - 'a') + "," + (m[3] - '1') + "|";
		}
		b.OnRecoverGame(new BoardBackup(log, 6240, 6240));
		Harness.Do("wait 1");
		Assert.DoesNotContain("dialog:", Harness.Screen());
	}

	[Fact]
	public void FoolsMateByTapsEndsInCheckmateThenTheExitDialogResumesAndExits()
	{
		Offline();
		Play("f2f3 e7e5 g2g4");
		Assert.DoesNotContain("dialog:", Harness.Screen());
		Play("d8h4");
		Assert.Contains("dialog: Black wins.\nWhite loses his King", Harness.Screen());
		Harness.Do("answer OK", "press Exit");
		Assert.Contains("answers: [0] Exit  [1] Restart  [2] Resume", Harness.Screen());
		Harness.Do("answer Resume");
		Assert.Equal('q', At("h4"));
		Harness.Do("press Exit", "answer Exit");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void TapsSelectMoveAndCaptureOnlyOnTheirTurn()
	{
		Offline();
		Harness.Do("tap e7", "tap e5");		// black's pawn on white's turn
		Assert.Equal('p', At("e7"));
		Harness.Do("tap d2", "tap d2", "tap d4");	// the second tap lets the pawn go
		Assert.Equal('P', At("d2"));
		Harness.Do("tap g1", "tap e2", "tap e4");	// another own piece takes the selection
		Assert.Equal('P', At("e4"));
		Assert.Equal('N', At("g1"));
		Play("d7d5 e4d5");
		Assert.Equal('P', At("d5"));
		Harness.Do("wait 1");				// the taken pawn is laid beside the board
		Assert.Single(csBoard.theBoard.transform.Cast<Transform>(), t => t.localPosition.x > 4 && t.name.StartsWith("black_5"));
		Assert.Contains("Black/Pieces: QRBNP\n1 2 2 2 7", Harness.Screen());
	}

	[Fact]
	public void DoubleTapOptionMovesOnTheSecondTapOfTheTarget()
	{
		Offline("press Move");
		Harness.Do("tap e2", "tap e4");
		Assert.Equal('P', At("e2"));
		Harness.Do("tap e4");
		Assert.Equal('P', At("e4"));
		Harness.Do("tap e7", "tap e5", "wait 2", "tap e5");	// too late for a second tap: marked again
		Assert.Equal('p', At("e7"));
		Harness.Do("tap e5");
		Assert.Equal('p', At("e5"));
	}

	[Fact]
	public void CastlingBothSidesButNotThroughCheckNorAfterTheRookMoved()
	{
		Offline();
		Play("e2e4 e7e5 g1f3 d7d6 f1c4 c8g4 e1g1 d8d7 d2d3 b8c6 a2a3 e8c8");
		Assert.Equal("1 R N B Q . R K .", Rank(1));
		Assert.Equal("8 . . k r . b n r", Rank(8));
		Offline();
		Play("e2e4 b7b6 g2g3 c8a6 f1g2 e7e6 g1f3 f8e7 e1g1");	// f1 is under the a6 bishop
		Assert.Equal("1 R N B Q K . . R", Rank(1));
		Assert.Contains("spot: How to castling?", Harness.Screen());
		Play("a2a3 g8f6 a3a4 h8g8 a4a5 g8h8 h2h3 e8g8");
		Assert.Equal("8 r n . q k . . r", Rank(8));
	}

	[Fact]
	public void EnPassantOnlyRightAfterTheDoubleStep()
	{
		Offline();
		Play("e2e4 a7a6 e4e5 d7d5 h2h3 h7h6 e5d6");
		Assert.Equal('p', At("d5"));
		Assert.Equal('P', At("e5"));
		Play("h3h4 f7f5 e5f6");
		Assert.Equal('P', At("f6"));
		Assert.Equal('.', At("f5"));
	}

	[Fact]
	public void NoMoveOntoAnOwnPieceNorAnEnPassantThatUncoversTheKing()
	{
		// the knight onto its own pawn, as a peer's move message asks it: refused, and white is still to move
		Offline();
		csBoard.theBoard.OnReportMove(csBoard.theBoard.rule.get(6, 0), (4 << 16) + 1);
		Play("e2e4");
		Assert.Equal('N', At("g1"));
		Assert.Equal('P', At("e4"));
		// d5xe6 en passant would open rank 5 from the a5 rook to the king on h5
		Load("e1h5 a8a5 d2d5 e7e5");
		Play("d5e6");
		Assert.Equal('P', At("d5"));
		Assert.Equal('p', At("e5"));
		Assert.NotNull(GameObject.Find("BannedMove(Clone)"));
	}

	[Fact]
	public void PromotionDialogGivesEachOfItsFourPieces()
	{
		Offline();
		foreach (string answer in new string[] { "Queen", "Rook", "Bishop", "Knight" }) {
			Play("a2a4 b7b5 a4b5 a7a6 b5a6 h7h6 a6a7 h6h5 a7b8");
			Assert.Contains("dialog: Choose Promotion", Harness.Screen());
			Harness.Do("answer " + answer);
			Assert.Equal(answer == "Knight" ? 'N' : answer[0], At("b8"));
			Play("h5h4");			// then it is black's turn
			Assert.Equal('p', At("h4"));
			Harness.Do("press Exit", "answer Restart");
			Assert.Equal("7 p p p p p p p p", Rank(7));
		}
	}

	[Fact]
	public void MoveIntoCheckRefusedWithTheAlarmOnAndTheKingTakenWithItOff()
	{
		Offline();
		Play("e2e4 d7d5 f1b5");
		Assert.NotNull(GameObject.Find("Check(Clone)"));
		Play("a7a6");
		Assert.Equal('p', At("a7"));
		Assert.NotNull(GameObject.Find("BannedMove(Clone)"));
		Play("c7c6");
		Assert.Equal('p', At("c6"));
		Offline("press Check Alarm", "answer OK");
		Play("e2e4 d7d5 f1b5 a7a6 b5e8");
		Assert.Contains("dialog: White wins.\nBlack loses his King", Harness.Screen());
	}

	[Fact]
	public void NoMoveForTheSideToMoveIsADraw()
	{
		Offline();
		Play("e2e3 a7a5 d1h5 a8a6 h5a5 h7h5 h2h4 a6h6 a5c7 f7f6 c7d7 e8f7 d7b7 d8d3 b7b8 d3h7 b8c8 f7g6");
		Assert.DoesNotContain("dialog:", Harness.Screen());
		Play("c8e6");
		Assert.Contains("dialog: Draw game\nBlack has no available move.", Harness.Screen());
	}

	[Fact]
	public void ThreefoldRepetitionIsADraw()
	{
		Offline();
		Play("g1f3 g8f6 f3g1 f6g8 g1f3 g8f6 f3g1 f6g8");
		Assert.DoesNotContain("dialog:", Harness.Screen());
		Play("g1f3");
		Assert.Contains("dialog: Draw game\nThreefold repetition.", Harness.Screen());
	}

	[Fact]
	public void FiftyMovesWithoutCaptureOrPawnMoveWinByScore()
	{
		// queens off (and a black pawn), then 48 plies without capture or pawn move: white's knight goes to and fro, black
		// walks rook, bishop and knight so that no position comes back; the next ply ends the game
		string[] black = "g8f6 f8e7 f6g8 e7d6 g8f6 d6c5 f6g8 h7h6 g8f6 c5d6 f6g8 d6e7 g8f6 e7f8 f6g8 h6h5 g8f6 f8e7 f6g8 e7d6 g8f6 d6c5 f6g8 h5h4".Split(' ');
		Load("e2e4 e7e5 d1h5 d8h4 h5h4 b8c6 h4h7 h8h7 " + string.Join(" ", black.Select((m, i) => (i % 2 == 0 ? "g1f3 " : "f3g1 ") + m)));
		Play("g1f3");
		Assert.Contains("dialog: White wins by score.\nNo capture in 50 moves", Harness.Screen());
	}

	[Fact]
	public void TooFewPiecesToMateWinByScore()
	{
		// a made-up log: the black queen takes 14 white pieces, then the c1 bishop 14 black ones: K+B against K+P
		Load("d8a1 a1b1 b1d1 d1f1 f1g1 g1h1 h1a2 a2b2 b2c2 c2d2 d2e2 e2f2 f2g2 g2h2 "
			+ "c1h2 h2b7 b7c7 c7d7 d7e7 e7f7 f7g7 g7h7 h7a8 a8c8 c8f8 f8g8 g8h8 h8b8");
		Play("b8a7");
		Assert.Contains("dialog: White wins by score.\nImpossibility of checkmate", Harness.Screen());
	}

	[Fact]
	public void ClockRunsMainTimeThenThreeCountdownsThenTimesOut()
	{
		Offline();
		Play("e2e4 e7e5 g1f3 b8c6");
		csClock w = csBoard.theBoard.WhiteClock;
		Assert.Contains("WhiteClock/Time: 05:00\nWhiteClock/Periods: 3", Harness.Screen());
		w.Enable(true);			// as the board enables the clock of the side to move
		Harness.Do("wait 2.5");
		Assert.Contains("WhiteClock/Time: 04:58", Harness.Screen());
		Play("f1c4");			// offline (no game id) a move pauses both clocks
		int left = w.Get();
		Harness.Do("wait 2");
		Assert.Equal(left, w.Get());
		w.Enable(true);
		w.Set(w.RID, 16 * 95);		// 5 s of main time left
		List<AudioClip> heard = w.audio.oneShots;
		heard.Clear();
		Harness.Do("wait 10.5");		// main time out at 5 s: a period used, a warning for each period left
		Assert.Contains("WhiteClock/Time: 00:25\nWhiteClock/Periods: 2", Harness.Screen());
		Assert.Equal(new[] { w.WarnSound, w.WarnSound }, heard);
		w.Enable(false);		// the turn passes: the period starts again at 30 s
		Harness.Do("wait 3");
		Assert.Contains("WhiteClock/Time: 00:30", Harness.Screen());
		heard.Clear();
		w.Enable(true);
		Harness.Do("wait 31");		// ticks in the last 10 s of a period
		Assert.Equal(10, heard.Count(c => c == w.tickSound));
		Assert.Contains("WhiteClock/Periods: 1", Harness.Screen());
		heard.Clear();
		Harness.Do("wait 60");		// the last period ticks every second, then the clock expires
		Assert.InRange(heard.Count(c => c == w.tickSound), 38, 40);
		Assert.Contains("WhiteClock/Time: **:**\nWhiteClock/Periods: *", Harness.Screen());
		Assert.Contains("dialog: Black wins.\nWhite do not make next move in time.", Harness.Screen());
		Assert.Same(w.Expired, w.decoLight.GetComponent<MeshRenderer>().sharedMaterial);	// the end of the game keeps the expired light
	}
}
