using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine.SocialPlatforms;

public delegate void OnTextMessage(int rid, byte[] raw);

/// <summary>
/// The game's central object: made in the intro level and kept across levels. Holds the user's
/// account and stars, runs the main job queue, opens the game's dialogs, moves between levels and
/// talks to the game server through csNetwork.
/// </summary>
public class csGame : csGameHelper
{
	public enum LOGIN_TYPE { Anonymous, GooglePlay };
	public enum JOB { CLEAR, FIND_MATCH, MULTIPLAYER_HANDSHAKE };
	public enum ITEM { STAR, CHECK_NOTIFY, RESET_RECORD, REPLAY, ADS_FREE };
	public enum DLG_TYPE {
		DLG_SIMPLE_TEXT = 100, DLG_SIMPLE_TEXT_YN, DLG_WAIT, DLG_WAIT4RESPONSE, DLG_LIMITED_FUNCTION,
		DLG_CHOOSE_PLAY, DLG_BUY_WITH_STAR, DLG_NO_REPLAY, DLG_GET_REWARD_REPLAY, DLG_REVIEW_BONUS
	};

	public const int MAX_STAR = 3;
	public const float TURN_PERIOD = 30 * 60;	// a new star every 30 minutes
	public const int MATCH_TIMEOUT = 60;

	/// <summary>The game server's address, "host:port": a setting, given to the host's start.</summary>
	public static string strServer = "127.0.0.1:7777";

	public static csGame theGame;
	public static player my = new player();
	public static player[] champions = new player[3];
	public static LOGIN_TYPE typeLogIn = LOGIN_TYPE.Anonymous;
	public static int nStar = MAX_STAR;
	public static float fLeftTimeNextTurn = TURN_PERIOD;
	public static int nUsedTurn;
	public static int nRank;
	public static int nGameRID;
	public static int nServerID;
	public static string myOrgName = string.Empty;
	public static bool bDirty;
	public static bool popup;
	public static bool bBlockReturnOnDisconnect;
	public static Invitation mAcceptedInvitation;
	public static string strHouseURL = string.Empty;
	public static string strHouseApp = string.Empty;

	public static Queue<JOB> MainJob = new Queue<JOB>();
	public static float tmJobBlock;
	public static Queue<csAlarmMessage> ShortMsgQue = new Queue<csAlarmMessage>();

	public static csNetwork net;
	public static Queue netMsgs = Queue.Synchronized(new Queue());
	public static Queue netVoice = Queue.Synchronized(new Queue());
	public static OnTextMessage cbOnTextMessage;

	public static string[] infoTexts = new string[0];
	public static Dictionary<int, string> LOCs = new Dictionary<int, string>();
	public static Dictionary<int, string> imgURLs = new Dictionary<int, string>();
	public static Dictionary<string, Texture> imgCache = new Dictionary<string, Texture>();

	public static bool[] bProperty = new bool[5];
	public static ShopItem[] iteminfos = {
		new ShopItem((int)ITEM.STAR, 0, 1, 10, true),
		new ShopItem((int)ITEM.CHECK_NOTIFY, 10, 0, 1, false),
		new ShopItem((int)ITEM.RESET_RECORD, 10, 0, 1, true),
		new ShopItem((int)ITEM.REPLAY, 30, 0, 1, false),
		new ShopItem((int)ITEM.ADS_FREE, 0, 3, 1, false)
	};

	public AudioClip sndAccepted;
	public AudioClip sndDeclined;
	public AudioClip sndIncoming;
	public AudioClip sndWarnning;

	static Stack<int> levels = new Stack<int>();
	static float tmFullFrameRate;
	static bool bCeremony;
	static int nInvitation;
	csDialog dlgWait;

	void Awake()
	{
		if (theGame != null && theGame != this) {
			Destroy(gameObject);
			return;
		}
		theGame = this;
		DontDestroyOnLoad(gameObject);
		// A new start: nothing of an earlier session stays.
		if (net != null)
			net.Close();
		net = null;
		my = new player();
		champions = new player[3];
		MainJob.Clear(); ShortMsgQue.Clear(); netMsgs.Clear(); netVoice.Clear(); levels.Clear();
		tmJobBlock = 0; nRank = 0; nInvitation = 0; bCeremony = false; popup = false;
		csCity.status = csCity.newAC = 0;
		ISOCOUNTRY = string.Empty;
		if (csRealTimeManager.Instance != null)
			csRealTimeManager.Instance.CleanUp();
		GetAppParameter();
	}

	// A new level has destroyed the last level's dialogs, answered or not (a network error shown as Options returns).
	void OnLevelWasLoaded(int nLevel)
	{
		popup = false;
	}

	//------------------------------------------------------------ user data

	public static void LoadUserData()
	{
		csOption.load();
		my.UUID = PlayerPrefs.GetString("UUID", string.Empty);
		my.RID = PlayerPrefs.GetInt("RID", 0);
		my.Name = PlayerPrefs.GetString("Name", string.Empty);
		myOrgName = my.Name;
		typeLogIn = (LOGIN_TYPE)PlayerPrefs.GetInt("LoginType", (int)LOGIN_TYPE.Anonymous);
		nGameRID = PlayerPrefs.GetInt("GameRID", 0);
		nUsedTurn = PlayerPrefs.GetInt("UsedTurn", 0);
		nStar = PlayerPrefs.GetInt("Star", MAX_STAR);
		ISOCOUNTRY = PlayerPrefs.GetString("Nation", ISOCOUNTRY);
		// Off Android no country comes from the device's host: the system's region stands in, and "US"
		// (as GetLocale's "EN") when the system has none (the invariant culture's region is "IV").
		if (string.IsNullOrEmpty(ISOCOUNTRY))
			ISOCOUNTRY = System.Globalization.RegionInfo.CurrentRegion.TwoLetterISORegionName;
		if (ISOCOUNTRY == "IV")
			ISOCOUNTRY = "US";
		my.LOC = ISOCOUNTRY;
		infoTexts = csText.get(csText.Type.INFO_TEXT).Split('/');
		for (int i = 0; i < bProperty.Length; i++)
			bProperty[i] = PlayerPrefs.GetInt("Property" + i, 0) == 1;
		// Stars grow while the game is closed too: the time since the last save counts.
		long tmSaved = long.Parse(PlayerPrefs.GetString("SavedAt", DateTime.UtcNow.Ticks.ToString()));
		fLeftTimeNextTurn = PlayerPrefs.GetFloat("LeftTimeNextTurn", TURN_PERIOD);
		AddStarTime((float)TimeSpan.FromTicks(DateTime.UtcNow.Ticks - tmSaved).TotalSeconds);
	}

	public static void SaveUserData()
	{
		PlayerPrefs.SetString("UUID", my.UUID ?? string.Empty);
		PlayerPrefs.SetInt("RID", my.RID);
		PlayerPrefs.SetString("Name", my.Name ?? string.Empty);
		PlayerPrefs.SetInt("LoginType", (int)typeLogIn);
		PlayerPrefs.SetInt("GameRID", nGameRID);
		PlayerPrefs.SetInt("UsedTurn", nUsedTurn);
		PlayerPrefs.SetInt("Star", nStar);
		PlayerPrefs.SetFloat("LeftTimeNextTurn", fLeftTimeNextTurn);
		PlayerPrefs.SetString("SavedAt", DateTime.UtcNow.Ticks.ToString());
		PlayerPrefs.SetString("Nation", ISOCOUNTRY);
		for (int i = 0; i < bProperty.Length; i++)
			PlayerPrefs.SetInt("Property" + i, bProperty[i] ? 1 : 0);
		csOption.save();
		if (my.RID != 0 && my.LOC != ISOCOUNTRY && net != null && net.isConnected()) {
			my.LOC = ISOCOUNTRY;
			LOCs[my.RID] = ISOCOUNTRY;
			net.Request("UPDATE_NATION", null, my.RID, ISOCOUNTRY);
		}
	}

	/// <summary>Counts the star countdown down by t seconds; each full period adds one star up to MAX_STAR.</summary>
	static void AddStarTime(float t)
	{
		if (nStar >= MAX_STAR) {
			fLeftTimeNextTurn = TURN_PERIOD;
			return;
		}
		fLeftTimeNextTurn -= t;
		while (fLeftTimeNextTurn <= 0 && nStar < MAX_STAR) {
			nStar++;
			fLeftTimeNextTurn += TURN_PERIOD;
			bDirty = true;
		}
		if (nStar >= MAX_STAR)
			fLeftTimeNextTurn = TURN_PERIOD;
	}

	/// <summary>Spends a star (or a purchased one when no star is left) and queues the job it pays for.</summary>
	public void UseTurn(JOB job)
	{
		if (SpendStar())
			MainJob.Enqueue(job);
	}

	bool SpendStar()
	{
		if (nStar > 0) {
			nStar--;
		} else if (my.Purchased > 0) {
			my.Purchased--;
		} else {
			OnShortageOfHeart();
			return false;
		}
		nUsedTurn++;
		SaveUserData();
		bDirty = true;
		return true;
	}

	public void OnShortageOfHeart()
	{
		CreateDialog(DLG_TYPE.DLG_SIMPLE_TEXT, csText.get(csText.Type.NOT_ENOUGH_RESERVED_HEART));
	}

	//------------------------------------------------------------ frames

	public override void Update()
	{
		base.Update();
		AddStarTime(Time.deltaTime);

		if (tmJobBlock > 0)
			tmJobBlock -= Time.deltaTime;
		else if (MainJob.Count > 0)
			RunJob(MainJob.Dequeue());

		if (ShortMsgQue.Count > 0 && csSpotMessage.n <= 0)
			csSpotMessage.Create(ShortMsgQue.Dequeue());

		if (tmFullFrameRate > 0)
			tmFullFrameRate -= Time.deltaTime;

		if (bDirty && csMainMenu.theMain && Application.loadedLevel == 1) {
			bDirty = false;
			csMainMenu.theMain.UpdateMyInfo();
		}
	}

	public static bool IsKeyDowned()
	{
		return Input.anyKeyDown || Input.GetMouseButtonDown(0);
	}

	/// <summary>Runs at the full frame rate for the next nSeconds, whatever the battery save option says.</summary>
	public static void SetFullFrameRate(int nSeconds)
	{
		tmFullFrameRate = Mathf.Max(tmFullFrameRate, nSeconds);
		UpdateFrameRate();
	}

	public static void UpdateFrameRate()
	{
		Application.targetFrameRate = (csOption.bHeatReduce && tmFullFrameRate <= 0) ? 30 : 60;
	}

	//------------------------------------------------------------ levels

	public static void CallLevel(int nLevel)
	{
		levels.Push(Application.loadedLevel);
		Application.LoadLevel(nLevel);
	}

	public static int GetParentLevel()
	{
		return levels.Count > 0 ? levels.Peek() : 1;
	}

	public static void ReturnLevel()
	{
		int nLevel = levels.Count > 0 ? levels.Pop() : 1;
		// A won final shows the victory ceremony before going back.
		if (bCeremony && Application.loadedLevel == 2) {
			bCeremony = false;
			levels.Push(nLevel);
			nLevel = 5;
		}
		Application.LoadLevel(nLevel);
	}

	public static void ReturnLevelWithADs()
	{
		if (!theGame.isAdFreed())
			theGame.ShowFullScreen();
		ReturnLevel();
	}

	public bool isAdFreed()
	{
		return bProperty[(int)ITEM.ADS_FREE];
	}

	/// <summary>A local game: it never reports into a ranked one (nGameRID stays 0).</summary>
	public void Offline2Player()
	{
		nGameRID = 0;
		player white = new player();
		player black = new player();
		white.Copy(my);
		white.RID = my.RID;
		black.RID = -2;
		black.Name = csText.get(csText.Type.OFFLINE_2PLAYER);
		black.LOC = white.LOC;
		csBoard.playerWhite = white;
		csBoard.playerBlack = black;
		csBoard.typeWhite = csBoard.PLAYER_TYPE.LOCAL;
		csBoard.typeBlack = csBoard.PLAYER_TYPE.LOCAL;
		CallLevel(2);
	}

	//------------------------------------------------------------ start, sign-in

	/// <summary>The main menu has started: signs in again with the saved account, or shows the sign-in buttons.</summary>
	public void OnStart()
	{
		bool bSigned = my.RID != 0;
		csMainMenu.theMain.showSignIn(!bSigned);
		csMainMenu.theMain.setInvitation(nInvitation);
		if (bSigned && (net == null || !net.isConnected()))
			OnSelectLogin(typeLogIn);
		else if (bSigned)
			RequestChampions();
		if (mAcceptedInvitation != null && bSigned) {
			string id = mAcceptedInvitation.InvitationId;
			mAcceptedInvitation = null;
			csRealTimeManager.AcceptInvitation(id);
		}
		// After every Start of the level (the globe's cities are made in csEarth.Start).
		RunOnUIThread(ShowCities);
	}

	/// <summary>The opened cities shine on the globe, which turns to a newly opened one.</summary>
	void ShowCities()
	{
		csEarth earth = csMainMenu.goEarth ? csMainMenu.goEarth.GetComponent<csEarth>() : null;
		if (!earth)
			return;
		for (int i = 0; i < 20; i++) {
			if (csCity.isOpened(i))
				earth.EnlightenCity(i);
			if ((csCity.newAC & (1L << i)) != 0)
				csMainMenu.LockEarth(i, true);
		}
		csCity.newAC = 0;
	}

	/// <summary>The service keeps the player's unlocked cities: they are open again (lit on the globe, not reported twice).</summary>
	void OnAchievementsLoaded(IAchievement[] achievements)
	{
		csAchievement.Type t;
		foreach (IAchievement a in achievements)
			if (a.completed && a.id.StartsWith("CITY_") && Enum.TryParse(a.id.Substring(5), true, out t))
				csCity.status |= 1L << (t - csAchievement.Type.Seoul);
		ShowCities();
	}

	public void OnSelectLogin(LOGIN_TYPE type)
	{
		typeLogIn = type;
		if (type == LOGIN_TYPE.GooglePlay) {
			PlayGamesPlatform.Activate();
			PlayGamesPlatform.Instance.RegisterInvitationDelegate(OnInvitationReceived);
			ShortMsgQue.Enqueue(new csAlarmMessage(infoTexts[8], sndIncoming));
			Social.localUser.Authenticate((bool success) => {
				if (success) {
					Login();
					Social.LoadAchievements(OnAchievementsLoaded);
				} else
					ShortMsgQue.Enqueue(new csAlarmMessage(infoTexts[9], sndWarnning));
			});
		} else {
			Login();
		}
	}

	bool Connect()
	{
		if (net != null && net.isConnected())
			return true;
		net = new csNetwork(strServer);
		if (net.Connect()) {
			// A new connection belongs to nobody: a signed-in player signs in on it again.
			if (my.RID != 0)
				SignIn();
			return true;
		}
		// The closed connection stays: it refuses to send, and the next request tries a new one.
		CreateDialog(DLG_TYPE.DLG_SIMPLE_TEXT, csText.get(csText.Type.DLG_NETWORKFAIL));
		return false;
	}

	void Login()
	{
		if (Connect() && my.RID == 0)
			SignIn();
	}

	void SignIn()
	{
		ShowWait(true);
		string id = typeLogIn == LOGIN_TYPE.GooglePlay ? Social.localUser.id : my.UUID;
		net.Request("LOGIN", (csTextFile src) => {
			ShowWait(false);
			if (!src.readScene(1))
				return;
			ReadAccount(src);
			myOrgName = my.Name;
			SaveUserData();
			if (csMainMenu.theMain) {
				csMainMenu.theMain.showSignIn(false);
				csMainMenu.theMain.UpdateMyInfo();
			}
			RequestChampions();
			// A game left by closing the game (csIntro went straight to the main menu for it) is taken up again.
			if (nGameRID != 0 && Application.loadedLevel == 1)
				RequestCurrentGame(OnPendingGame);
		}, (int)typeLogIn, id, my.Name ?? string.Empty, ISOCOUNTRY);
	}

	/// <summary>Scene args: RID, RP, LC, Victory, Purchased, UsedStar, Win, Draw, Lose, rank, server id, stars; lines: name, nation.</summary>
	void ReadAccount(csTextFile src)
	{
		ReadPlayer(src, my);
		nRank = src.getIntArg(9);
		nServerID = src.getIntArg(10);
		LOCs[my.RID] = my.LOC;
		bDirty = true;
	}

	/// <summary>An account scene (as ReadAccount reads it) into p.</summary>
	static void ReadPlayer(csTextFile src, player p)
	{
		p.RID = src.getIntArg(0);
		p.RP = src.getIntArg(1);
		p.LC = src.getIntArg(2);
		p.Victory = src.getIntArg(3);
		p.Purchased = src.getIntArg(4);
		p.UsedStar = src.getIntArg(5);
		p.Win = src.getIntArg(6);
		p.Draw = src.getIntArg(7);
		p.Lose = src.getIntArg(8);
		p.Name = src.readNextLine();
		p.LOC = src.readNextLine();
	}

	/// <summary>The saved game (CURRENT_GAME) at the main menu: while it runs, the board takes it up again as PUSH_MATCHED
	/// does, this player LOCAL and the other REMOTE as the board's "returned" path sets them, from its record and left
	/// times; once it has ended, its id is cleared. Without an answer the id stays for the next sign-in.</summary>
	void OnPendingGame(csTextFile src)
	{
		if (src.IsEmpty() || Application.loadedLevel != 1)
			return;
		int ridWhite = src.getIntArg(2), ridBlack = src.getIntArg(3);
		if (src.getIntArg(1) != 3 || !src.readScene(49)) {
			nGameRID = 0;
			SaveUserData();
			return;
		}
		BoardBackup backup = new BoardBackup(src.readWholeSceneText(), src.getIntArg(2), src.getIntArg(3));
		bool bWhite = ridWhite == my.RID;
		net.Request("ACCOUNT", (csTextFile acc) => {
			if (!acc.readScene(1) || Application.loadedLevel != 1)
				return;
			player he = new player();
			player me = new player();
			ReadPlayer(acc, he);
			me.Copy(my);
			me.RID = my.RID;
			csBoard.playerWhite = bWhite ? me : he;
			csBoard.playerBlack = bWhite ? he : me;
			csBoard.typeWhite = bWhite ? csBoard.PLAYER_TYPE.LOCAL : csBoard.PLAYER_TYPE.REMOTE;
			csBoard.typeBlack = bWhite ? csBoard.PLAYER_TYPE.REMOTE : csBoard.PLAYER_TYPE.LOCAL;
			csBoard.recovery = backup;
			bBlockReturnOnDisconnect = false;
			CallLevel(2);
		}, my.RID, bWhite ? ridBlack : ridWhite);
	}

	void RequestChampions()
	{
		net.Request("CHAMPIONS", (csTextFile src) => {
			for (int i = 0; i < champions.Length; i++)
				champions[i] = null;
			for (int i = 0; i < champions.Length && src.readScene(i + 1); i++) {
				player p = new player();
				p.RID = src.getIntArg(0);
				p.RP = src.getIntArg(1);
				p.Victory = src.getIntArg(2);
				p.LC = src.getIntArg(3);
				p.Win = src.getIntArg(4);
				p.Draw = src.getIntArg(5);
				p.Lose = src.getIntArg(6);
				p.Name = src.readNextLine();
				p.LOC = src.readNextLine();
				champions[i] = p;
			}
			bDirty = true;
		});
	}

	public void OnSignOut()
	{
		if (typeLogIn == LOGIN_TYPE.GooglePlay)
			PlayGamesPlatform.Instance.SignOut();
		if (net != null)
			net.Close();
		net = null;
		my = new player();
		my.UUID = PlayerPrefs.GetString("UUID", string.Empty);
		my.Name = string.Empty;
		my.LOC = ISOCOUNTRY;
		typeLogIn = LOGIN_TYPE.Anonymous;
		nGameRID = 0;
		SaveUserData();
		levels.Clear();
		Application.LoadLevel(1);
	}

	/// <summary>The terms of use were answered: 1 accepts and goes on, anything else leaves the game.</summary>
	public static bool OnEventResult(int nResult, csTextFile src)
	{
		if (nResult == 1) {
			my.UUID = Guid.NewGuid().ToString("N");
			SaveUserData();
			Application.LoadLevel("MainMenu");
		} else {
			Application.Quit();
		}
		return true;
	}

	public void OnBabelLoaded()
	{
		infoTexts = csText.get(csText.Type.INFO_TEXT).Split('/');
		bDirty = true;
	}

	public void VolunteerTranslation()
	{
		OpenBrowser(csLocale.getBabelURL(true), new Rect(0, 0, Screen.width * 0.9f, Screen.height * 0.9f));
	}

	//------------------------------------------------------------ jobs

	void RunJob(JOB job)
	{
		switch (job) {
		case JOB.FIND_MATCH:
			if (!Connect())
				return;
			CloseWait();
			dlgWait = CreateDialog(DLG_TYPE.DLG_WAIT, string.Format(csText.get(csText.Type.DLG_MATCH), my.Grade));
			net.Request("FIND_MATCH", null, my.RID);
			break;
		case JOB.MULTIPLAYER_HANDSHAKE:
			csRealTimeManager rtm = csRealTimeManager.Instance;
			if (rtm == null)
				return;
			if (rtm.ridMatchOpponent == 0) {
				// Tells the peer who we are; its answer queues this job again.
				rtm.SendGameData();
			} else if (Connect()) {
				CloseWait();
				dlgWait = CreateDialog(DLG_TYPE.DLG_WAIT, infoTexts[5]);
				net.Request("PRIVATE_MATCH", null, my.RID, rtm.ridMatchOpponent, rtm.indexMatchServer);
			}
			break;
		case JOB.CLEAR:
			CloseWait();
			if (csRealTimeManager.Instance != null)
				csRealTimeManager.Instance.CleanUp();
			break;
		}
	}

	void CloseWait()
	{
		if (dlgWait)
			dlgWait.Close();
		dlgWait = null;
		popup = false;
	}

	/// <summary>Multiplay: a pending invitation is answered from the inbox for free, otherwise the inviter pays a star.</summary>
	public void OnStartInvite()
	{
		MainJob.Clear();
		if (nInvitation > 0) {
			nInvitation = 0;
			csMainMenu.theMain.setInvitation(0);
			csRealTimeManager.AcceptFromInbox();
		} else if (SpendStar()) {
			csRealTimeManager.CreateWithInvitationScreen();
		}
	}

	void OnInvitationReceived(Invitation invitation, bool bAccepted)
	{
		if (bAccepted) {
			mAcceptedInvitation = invitation;
			if (Application.loadedLevel == 1)
				OnStart();
			return;
		}
		nInvitation++;
		ShortMsgQue.Enqueue(new csAlarmMessage(csText.get(csText.Type.GP_MATCH_INCOMING), sndIncoming));
		if (csMainMenu.theMain)
			csMainMenu.theMain.setInvitation(nInvitation);
	}

	//------------------------------------------------------------ server

	/// <summary>A pushed server message (not a relayed game message); nt's cursor stands at its payload.</summary>
	public void OnServerMessage(int nType, csNetwork nt)
	{
		switch (nType) {
		case csNetwork.PUSH_MATCHED:
			CloseWait();
			nGameRID = nt.ReadInt();
			player white = new player();
			player black = new player();
			white.Receive(nt);
			black.Receive(nt);
			white.LOC = nt.ReadString();
			black.LOC = nt.ReadString();
			csBoard.playerWhite = white;
			csBoard.playerBlack = black;
			csBoard.typeWhite = csBoard.PLAYER_TYPE.NONE;
			csBoard.typeBlack = csBoard.PLAYER_TYPE.NONE;
			csBoard.recovery = null;
			bBlockReturnOnDisconnect = false;
			SaveUserData();
			if (Application.loadedLevel == 2)
				Application.LoadLevel(2);
			else
				CallLevel(2);
			break;
		case csNetwork.PUSH_OPPONENT_LEFT:
			// Only for the board on screen: queued elsewhere, the quit waits for the next board
			// (a replay) and stops that player's side there.
			if (Application.loadedLevel == 2)
				csBoard.OnPlayerDisconect(nt.ReadInt());
			break;
		}
	}

	public void OnDisconnected()
	{
		if (!bBlockReturnOnDisconnect && nGameRID != 0)
			ShortMsgQue.Enqueue(new csAlarmMessage(infoTexts[1], sndWarnning));
	}

	public void RequestRecordList(int nType, int nPage, int nid, int nRF, Action<csTextFile> cb)
	{
		if (Connect())
			net.Request("RECORD_LIST", cb, my.RID, nType, nPage, nid, nRF);
	}

	public void RequestReplay(int idGame, Action<csTextFile> cb)
	{
		if (Connect())
			net.Request("REPLAY", cb, my.RID, idGame);
	}

	public void RequestRanking(int nFrom, int nCount, Action<csTextFile> cb)
	{
		if (Connect())
			net.Request("RANKING", cb, my.RID, nFrom, nCount);
	}

	public void RequestCurrentGame(Action<csTextFile> cb)
	{
		if (Connect())
			net.Request("CURRENT_GAME", cb, my.RID, nGameRID);
	}

	public void RequestMatchRecord(int ridWhite, int ridBlack, Action<csTextFile> cb)
	{
		if (Connect())
			net.Request("MATCH_RECORD", cb, my.RID, ridWhite, ridBlack);
	}

	/// <summary>nResult 1 white won, -1 black won, 0 draw, 101/102 no game; how as csBoard.ResultHow.</summary>
	public void UpdateGameResult(int nResult, csBoard.ResultHow how)
	{
		if (!Connect())
			return;
		net.Request("GAME_RESULT", (csTextFile src) => {
			int nVictory = my.Victory;
			if (src.readScene(1))
				ReadAccount(src);
			// A won final (one more victory, the first too) shows the victory ceremony and fills the stars (kept and reported).
			if (my.Victory > nVictory) {
				bCeremony = true;
				nStar = MAX_STAR;
				UpdateTurn();
			}
		}, my.RID, nGameRID, nResult, (int)how);
	}

	public void UpdateGameRecord(bool bWhite, string strRecord, int nLeftTime)
	{
		if (Connect())
			net.Request("GAME_RECORD", null, my.RID, nGameRID, bWhite ? 1 : 0, strRecord, nLeftTime);
	}

	public void UpdateName()
	{
		if (Connect())
			net.Request("UPDATE_NAME", null, my.RID, my.Name);
		myOrgName = my.Name;
		SaveUserData();
	}

	public void UpdateTurn()
	{
		SaveUserData();
		if (Connect())
			net.Request("UPDATE_TURN", null, my.RID, nStar, nUsedTurn);
	}

	//------------------------------------------------------------ dialogs

	public csDialog CreateDialog(DLG_TYPE type, string strText = null)
	{
		object[] texts;
		int nCountDown = 0;
		switch (type) {
		case DLG_TYPE.DLG_WAIT:
			texts = new object[] { strText + "\n{1:D}:{0:D2}", csText.get(csText.Type.CANCEL) };
			nCountDown = MATCH_TIMEOUT;
			break;
		case DLG_TYPE.DLG_WAIT4RESPONSE:
			// The invitation's wait (csRealTimeManager): kept and closed as the other waiting dialogs are.
			CloseWait();
			texts = new object[] { csText.get(csText.Type.GP_MATCH_WAIT), csText.get(csText.Type.CANCEL) };
			nCountDown = -1;
			break;
		case DLG_TYPE.DLG_LIMITED_FUNCTION:
			texts = new object[] { csText.get(csText.Type.GUEST_DONTDOTHAT), csText.get(csText.Type.OK) };
			break;
		case DLG_TYPE.DLG_CHOOSE_PLAY:
			texts = new object[] { csText.get(csText.Type.PLAY_CHOICE_INFO), csText.get(csText.Type.PLAY_NOTWATCH), csText.get(csText.Type.PLAY_WATCH) };
			break;
		case DLG_TYPE.DLG_GET_REWARD_REPLAY:
			texts = new object[] { strText, csText.get(csText.Type.CANCEL), csText.get(csText.Type.OK), csText.get(csText.Type.PLAY_WATCH) };
			break;
		case DLG_TYPE.DLG_REVIEW_BONUS:
			texts = new object[] { csText.get(csText.Type.LEAVE_MSG_BONUS), csText.get(csText.Type.CANCEL), csText.get(csText.Type.OPT_RATING) };
			break;
		case DLG_TYPE.DLG_SIMPLE_TEXT_YN:
		case DLG_TYPE.DLG_BUY_WITH_STAR:
		case DLG_TYPE.DLG_NO_REPLAY:
			texts = new object[] { strText, csText.get(csText.Type.CANCEL), csText.get(csText.Type.OK) };
			break;
		default:
			texts = new object[] { strText, csText.get(csText.Type.OK) };
			break;
		}
		Camera cam = Camera.main;
		Vector3 pos = cam ? FindUIPosition(cam, 0, 0, -6) : Vector3.zero;
		GameObject go = csDialog.Create((int)type, texts, this, pos, false, nCountDown);
		if (cam)
			go.transform.rotation = cam.transform.rotation;
		popup = true;
		csDialog dialog = go.GetComponent<csDialog>();
		if (type == DLG_TYPE.DLG_WAIT4RESPONSE)
			dlgWait = dialog;
		return dialog;
	}

	/// <summary>Answers of the dialogs made by CreateDialog; nResult is the index of the chosen button, -1 when the countdown ran out.</summary>
	public override bool OnDlgReturn(csDialog dialog)
	{
		popup = false;
		bool bYes = dialog.nResult == 1;
		switch ((DLG_TYPE)dialog.nDlgID) {
		case DLG_TYPE.DLG_WAIT:
			if (dialog == dlgWait) {
				dlgWait = null;
				if (net != null)
					net.Request("CANCEL_MATCH", null, my.RID);
				if (dialog.nResult < 0) {
					// Nobody was found: the star comes back.
					nStar = Mathf.Min(MAX_STAR, nStar + 1);
					SaveUserData();
					bDirty = true;
					CreateDialog(DLG_TYPE.DLG_SIMPLE_TEXT, csText.get(csText.Type.DLG_MATCHFAIL));
				}
			}
			break;
		case DLG_TYPE.DLG_WAIT4RESPONSE:
			if (csRealTimeManager.Instance != null)
				csRealTimeManager.Instance.CleanUp();
			ShortMsgQue.Enqueue(new csAlarmMessage(csText.get(csText.Type.GP_MATCH_CANCELED), sndDeclined));
			break;
		case DLG_TYPE.DLG_CHOOSE_PLAY:
			if (bYes)
				ShowRewardVideo(true);
			else if (MainJob.Count == 0)
				UseTurn(JOB.FIND_MATCH);
			break;
		case DLG_TYPE.DLG_SIMPLE_TEXT_YN:
			if (bYes)
				ShowRewardVideo(true);
			break;
		case DLG_TYPE.DLG_GET_REWARD_REPLAY:
			if (dialog.nResult == 2)
				ShowRewardVideo(true);
			else if (bYes)
				BuyWithStar(dialog.nParam);
			break;
		case DLG_TYPE.DLG_NO_REPLAY:
		case DLG_TYPE.DLG_BUY_WITH_STAR:
			if (bYes)
				BuyWithStar(dialog.nParam);
			break;
		case DLG_TYPE.DLG_REVIEW_BONUS:
			if (bYes)
				OpenMarket(csText.get(csText.Type.OPT_RATING_DATA));
			break;
		}
		bDirty = true;
		return true;
	}

	/// <summary>Pays an item's price in stars: free stars first, then purchased ones.</summary>
	void BuyWithStar(int nItem)
	{
		int nCost = iteminfos[nItem].nToken;
		if (nStar + my.Purchased < nCost) {
			OnShortageOfHeart();
			return;
		}
		int nFree = Mathf.Min(nStar, nCost);
		nStar -= nFree;
		my.Purchased -= nCost - nFree;
		switch ((ITEM)nItem) {
		case ITEM.RESET_RECORD:
			if (Connect())
				net.Request("RESET_RECORD", (csTextFile src) => {
					if (src.readScene(1))
						ReadAccount(src);
				}, my.RID, nCost - nFree);
			break;
		default:
			bProperty[nItem] = true;
			break;
		}
		SaveUserData();
	}
}
