using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Start-up, sign-in, main menu, options, language, achievements, ceremony and the Android boundary.
public class StartupTests : IDisposable
{
	// Texts and language are statics of the process: the next test starts clean.
	public void Dispose()
	{
		csText.ParseSheet("English,German\n");
		csOption.strForceLanguage = string.Empty;
		Application.systemLanguage = SystemLanguage.English;
		csLocale.OnChange();
	}

	// The same device started again (same data folder).
	static void Restart()
	{
		string data = Application.persistentDataPath;
		bool real = Engine.RealTime;
		Engine.Reset();
		Engine.RealTime = real;
		Host.Setup(null, data);
		Host.Start();
	}

	static void SignInWithGoogle(int peer = 0)
	{
		Harness.NewDevice(true, peer);
		Harness.Do("press Agree", "press Sign in with Google", "wait 1");
		Assert.NotEqual(0, csGame.my.RID);
		Engine.RealTime = false;	// real time again only to wait for the server
	}

	[Fact]
	public void RefusedTermsLeaveThenCachedSheetAndPendingGameSkipTheTerms()
	{
		Harness.NewDevice();
		Harness.Do("press Disagree");
		Assert.True(Host.Quit);
		// The translation cache: row n is text n; the English column names the Start button.
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "Babel"),		// (a longer sheet than the built-in tables)
			"Key,English\n" + string.Concat(Enumerable.Repeat(",\n", (int)csText.Type.GAME_START)) + ",Play now\n" + string.Concat(Enumerable.Repeat(",\n", 200)));
		Restart();
		Assert.Equal(4, Application.loadedLevel);
		PlayerPrefs.SetInt("GameRID", 7);
		PlayerPrefs.Save();
		Restart();
		Assert.Equal(1, Application.loadedLevel);
		Assert.Contains("[0] Play now", Harness.Screen());
		// no server to ask about that game: an Offline 2P game is no part of it (its clocks stand, nothing is reported)
		Harness.Do("press Offline 2P", "tap e2", "tap e4", "wait 2");
		Assert.Equal(0, csGame.nGameRID);
		Assert.Contains("BlackClock/Time: 05:00", Harness.Screen());
	}

	[Fact]
	public void GoogleSignInShowsTheProfileBoardInvitationsAndSignsOut()
	{
		SignInWithGoogle(1);
		int rid = csGame.my.RID;
		string s = Harness.Screen();
		foreach (string t in new[] { "ID: ID." + rid, "Name: Guest", "Grade: Class 10(0%)", "Record: 0-0-0", "RP: 1000", "Season: " + DateTime.Now.Year, "Round: Quarter-Finals" })
			Assert.Contains(t, s);
		Transform board = csMainMenu.theMain.myInfo.transform;
		Assert.Equal(3, board.Cast<Transform>().Count(t => t.name.StartsWith("Star")));
		for (int i = 0; i < 3; i++)
			Assert.Equal(csGame.champions[i] != null, csMainMenu.theMain.Champions[i].gameObject.activeSelf);
		Harness.Do("invitation");
		Assert.Contains("Invitations: 1", Harness.Screen());
		Harness.Do("press Start", "answer Cancel");
		Assert.Equal(2, csGame.nStar);
		Assert.Contains("NextStar: 29:5", Harness.Screen());
		Harness.Do("press Options", "press Sign out");
		Assert.Equal(0, csGame.my.RID);
		Assert.Contains("[6] Sign in with Google", Harness.Screen());
		Engine.RealTime = true;
		Harness.Do("press Sign in with Google", "wait 1");
		Assert.Equal(rid, csGame.my.RID);
		Harness.Do("press Offline 2P");
		Assert.Contains("White/Grade: Class 10", Harness.Screen());
	}

	[Fact]
	public void OptionsAreSavedAndReloadedAndGuestsAreRefused()
	{
		Harness.NewDevice();
		// Off Android the nation is the system's region, or US when it has none (not the invariant "IV").
		Assert.Matches("^[A-Z]{2}$", csGameHelper.ISOCOUNTRY);
		Assert.NotEqual("IV", csGameHelper.ISOCOUNTRY);
		Harness.Do("press Agree", "press Options", "press Music", "press Effect", "press Chat", "press Default View", "press Move", "press Check Alarm");
		Assert.Contains("check-alarm has been turned off", Harness.Screen());
		Harness.Do("answer OK", "press Battery Save", "press Reward Ads", "press Piece Set", "press Account");
		Assert.Contains("Non-anonymous login required", Harness.Screen());
		Harness.Do("answer OK", "press Clear Records", "answer OK");
		Assert.Contains("You don't have enough stars", Harness.Screen());
		Harness.Do("answer OK", "press Reward Ads", "press Reward Ads");
		Assert.True(csOption.bVideoAdsInitialized);		// turned on: the video ads are set up
		Harness.Do("press Nation", "press Germany", "press France");
		// a press beside the rows, let go over Germany: no click
		Input.SimulatePress(Vector2.one);
		Input.SimulateRelease(Host.ScreenPoint(Host.FindButton("Germany", false)));
		Harness.Do("wait 0.5", "press OK");
		Assert.Equal("fr", csGameHelper.ISOCOUNTRY);
		Harness.Do("press Nation", "press Germany", "press OK", "press Bug Report", "press Main Menu");
		Assert.Contains(Engine.OpenedUrls, u => u.StartsWith("mailto:help@support.example?subject=WCC%20Issue%20Report"));
		Restart();
		Harness.Do("press Options");
		string s = Harness.Screen();
		foreach (string t in new[] { "MusicValue: OFF", "EffectValue: OFF", "VoiceValue: OFF", "ViewValue: 2D", "MoveValue: Double Click",
				"CheckAlarmValue: OFF", "BatterySaveValue: ON", "VideoAdsValue: OFF", "PieceSetValue: Water vs Dam" })
			Assert.Contains(t, s);
		Assert.Equal("de", csGameHelper.ISOCOUNTRY);
		Assert.Equal(30, Application.targetFrameRate);
	}

	[Fact]
	public void NameChangeIsCutTo16BytesAndSentToTheServer()
	{
		SignInWithGoogle();
		string name = csGame.my.Name;
		Harness.Do("press Options", "press Account", "type Bob", "cancel");
		Assert.Equal(name, csGame.my.Name);
		Assert.Empty(Engine.Exceptions);
		Harness.Do("press Account", "type 가나다라마바사아", "done");
		Engine.RealTime = true;
		Harness.Do("press Main Menu", "wait 1");
		Assert.Equal("가나다라마", csGame.my.Name);
		Assert.Contains(Harness.ServerLog, l => l.Contains("UPDATE_NAME(" + csGame.my.RID + ",가나다라마)"));
	}

	[Fact]
	public void LanguageDialogReloadsTextsAndUnknownLanguageLinksToBabel()
	{
		Harness.NewDevice();
		Engine.RealTime = true;		// the sheet's download fails, on the wall clock
		Harness.Do("press Agree", "press Language", "press Deutsch", "press OK", "wait 1");
		Assert.Equal("German", csOption.strForceLanguage);
		Assert.Contains("Language: Deutsch", Harness.Screen());
		// The rating button shows where the texts give rating data (German does).
		Harness.Do("press Optionen", "press 7");
		Assert.Contains(csText.get(csText.Type.LEAVE_MSG_BONUS), Harness.Screen());
		Harness.Do("answer 1", "press 999", "press Language", "press Français", "press OK", "wait 1");
		Assert.Contains("Volunteer Translation\nFor French", Harness.Screen());
		Harness.Do("press Better Words");
		Assert.Contains(Engine.OpenedUrls, u => u.Contains("EDIT_SHEET_ID_15"));
	}

	[Fact]
	public void AchievementsOpenANewCityTurnsTheGlobeAndBothSurviveARestart()
	{
		SignInWithGoogle();
		Harness.Do("press Achievements");
		Assert.DoesNotContain("Non-anonymous", Harness.Screen());
		csAchievement.Open(csAchievement.Type.Paris);	// as csBoard does for a checkmate by a knight
		Harness.Do("press Options", "press Main Menu", "wait 4");
		Assert.Equal(100, Social.reported["CITY_PARIS"]);
		Assert.Contains("globe: Paris, 1 of 20 cities lit", Harness.Screen());
		// the same player again: the service's achievements open the city again
		Engine.RealTime = true;
		Restart();
		Harness.Do("wait 1");
		Assert.Contains("globe: 1 of 20 cities lit", Harness.Screen());
		Assert.True(csCity.isOpened((int)csAchievement.Type.Paris));
		Assert.Equal(100, Social.reported["CITY_PARIS"]);
		// a guest on that device: nothing is loaded
		Harness.Do("press Options", "press Sign out", "press Login as guest", "wait 1");
		Restart();
		Harness.Do("wait 1");
		Assert.Contains("globe: 0 of 20 cities lit", Harness.Screen());
	}

	[Fact]
	public void CeremonyShowsTheVictoryCountAndReturns()
	{
		Harness.NewDevice();
		Harness.Do("press Agree");
		csGame.my.Victory = 2;
		csGame.CallLevel(5);
		Harness.Do("wait 0.5");
		Assert.Contains("Title: 2th Victory", Harness.Screen());
		Harness.Do("press OK");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void ADialogLaysOutFiveAnswersAndAnAnswerSinksWhilePressed()
	{
		Harness.NewDevice();
		Harness.Do("press Agree");
		csDialog d = csDialog.Create(0, new object[] { "Pick", "A", "B", "C", "D", "E" }, csMainMenu.theMain, Vector3.zero).GetComponent<csDialog>();
		Harness.Do("wait 0.5");
		Assert.Contains("answers: [0] A  [1] B  [2] C  [3] D  [4] E", Harness.Screen());
		Component five = Host.FindButton("E", true);
		Transform pan = five.transform.Find("PANNEL");
		float z = pan.localScale.z;
		Input.SimulatePress(Host.ScreenPoint(five));
		Host.Frames(3);
		Assert.InRange(pan.localScale.z, z * 0.4f, z * 0.9f);	// on its way to 30 % depth
		Input.SimulateRelease(Host.ScreenPoint(five));
		Harness.Do("wait 0.5");
		Assert.Equal(4, d.nResult);
		Assert.True(d == null);		// answered: closed
	}

	[Fact]
	public void ShopShareHouseAppTapJoyAndAdsStopAtTheAndroidBoundary()
	{
		SignInWithGoogle();
		Harness.Do("press Shop", "press 30 Stars", "press Free Stars", "press Share", "press House App", "press Forum");
		Assert.Equal(0, csGame.my.Purchased);
		Assert.Equal(3, csGame.nStar);
		Assert.Single(Engine.OpenedUrls, u => u.StartsWith("https://elroro.example/MobileBBS/Login.asp?param="));
		// No reward video: with fewer than 3 stars Start looks for a match at once.
		Harness.Do("press Start", "answer Cancel", "press Start");
		Assert.Contains("dialog: Finding opponent", Harness.Screen());
		Harness.Do("answer Cancel");
	}

	[Fact]
	public void LocaleRules()
	{
		Application.systemLanguage = SystemLanguage.Hugarian;
		Assert.Equal(csLocale.HU, csLocale.getDefaultLocale());
		csOption.strForceLanguage = "German";
		Assert.Equal(csLocale.DE, csLocale.getDefaultLocale());
		csOption.strForceLanguage = "Chinese";	// off Android the platform locale is "EN", not "zh_CN"
		Assert.Equal(csLocale.TW, csLocale.getDefaultLocale());
		Assert.False(csLocale.needVolunteer());
		csOption.strForceLanguage = "French";
		Assert.Equal(csLocale.EN, csLocale.getDefaultLocale());
		Assert.True(csLocale.needVolunteer());
		Assert.Contains("EDIT_SHEET_ID_15", csLocale.getBabelURL(true));
		csOption.strForceLanguage = "Unknown";
		Assert.Equal(csLocale.EN, csLocale.getDefaultLocale());
		Assert.False(csLocale.needVolunteer());
		// a nation's name: by its region code, never by a script tag such as Cyrl or Latn
		Assert.Equal("Cyprus", csLocale.Convert2ISOToLong("cy"));
		Assert.Equal("Laos", csLocale.Convert2ISOToLong("la"));
	}

	[Fact]
	public void SheetParse()
	{
		csOption.strForceLanguage = "German";
		csLocale.OnChange();
		string victory = csText.get(csText.Type.VICTORY);
		Assert.True(csText.ParseSheet("English,German\n,\nOK,Jawohl\nCancel\nGuest,Gast\n"));
		Assert.Equal("Jawohl", csText.get(csText.Type.OK));
		Assert.Equal("Cancel", csText.get(csText.Type.CANCEL));	// a short row: its last cell fills the rest
		Assert.Equal(victory, csText.get(csText.Type.VICTORY));	// past the sheet: the built-in table
		Assert.Equal(66, csText.nTranslated);	// 2 of the 3 rows with English text differ
		Assert.False(csText.ParseSheet("English only"));	// a header needs two columns; the sheet stays
		Assert.Equal("Gast", csText.get(csText.Type.GUEST));
	}
}
