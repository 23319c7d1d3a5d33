/*
 * Checks a fresh device's first run: agreeing to the terms reaches the main menu and an offline
 * two-player pawn move, and a guest sign-in gets an account from the server.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstRunShowsTermsThenMainMenuAndOffline2PMovesAPawn()
	{
		Harness.NewDevice();
		Assert.Equal(4, Application.loadedLevel);
		Harness.Do("press Agree");
		Assert.Equal(1, Application.loadedLevel);
		Harness.Do("press Offline 2P", "tap e2", "tap e4");
		Assert.Equal(2, Application.loadedLevel);
		string[] rows = Host.BoardText().Split('\n');
		// The e2-e4 pawn now fills the fifth file of rank 4 and leaves that square empty in rank
		// 2.
		Assert.Contains("4 . . . . P . . .", rows);
		Assert.Contains("2 P P P P . P P P", rows);
	}

	[Fact]
	public void GuestSignInGetsAnAccountFromTheServer()
	{
		Harness.NewDevice(true);
		Harness.Do("press Agree", "press Login as guest", "wait 1");
		Assert.NotEqual(0, csGame.my.RID);
		Assert.Contains("ID." + csGame.my.RID, Harness.Screen());
		Assert.Equal(1000, csGame.my.RP);
	}
}
