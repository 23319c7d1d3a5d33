/*
 * Runs one board game scene: the 32-entry pcs array holds each piece's logical state, goPieces
 * holds the matching scene objects, and rule (a csRuleC) owns the square map, move legality and
 * check tests. Touches become selections and moves through OnTouchBoard and OnBoard. Each local
 * action goes through a Report method that sends a network message, and each such Report method
 * then calls the same On handler that remote messages reach through OnNetMessage, so both devices
 * apply identical state changes. Moves queue Motion entries that DoMotion animates each frame,
 * while LateUpdate detects turn changes and runs end-of-game checks. Recorded logs of "a,b,c"
 * entries joined by '|' are stepped forward and back with push/pop snapshots. The static player
 * and type fields must be set before Start runs, and GetOrigins must run before any piece is
 * placed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class csBoard :  csMobileHelper
{
	/// <summary>
	/// Indexed by csOption.nPieceSet; ReCreatePiece appends the side string and a kind digit to
	/// build the Resources path of each piece prefab.
	/// </summary>
	public string[] strImagePath;
	/// <summary>
	/// Indexed by csOption.nPieceSet in Start, so it needs an entry for every piece set the option
	/// can select.
	/// </summary>
	public Material[] matBoard;
	public GameObject goBoard;
	public GameObject viewCamera;
	public GameObject uiPlay;
	public GameObject uiReplay;
	public csSideInfo p1Info;
	public csSideInfo p2Info;
	public GameObject pfLightFocus;
	public GameObject pfNextMove;
	public GameObject pfLastMoved;
	public GameObject pfBannedMove;
	public GameObject pfCaptureEffect;
	public GameObject pfCastling;		//캐슬링의 특수 표시 프래팹
	public GameObject pfEnPassant;		//앙파상 표시 프래팹
	public GameObject pfCheck;			//체크 알람 표시 프래팹
	public bool bReverseHan;			//HAN측 기물이 정방향인가?
	public bool bUpsideDown;			//이 Client는 역방향인가?
	public bool bPrivateGame;

	public AudioClip sndMoved;
	public AudioClip sndLight;
	public AudioClip sndCapture;
	public AudioClip sndStart;
	public GameObject boardSurface;		//기물의 Shadow를 계산할 Plane
	public static Camera ViewCam;
	public Camera uiCamera;
	public csCamera boardCam;
	public csRuleBase rule;
	public bool bDoubleClick = true;

	#region PRIVATES
	/// <summary>
	/// Dialog GameObjects, most recent on top. CreateDialog clears it before pushing, and
	/// OnDlgReturn pops the top entry on the assumption that it is the dialog that returned.
	/// </summary>
	private Stack popup = new Stack();
	/// <summary>
	/// Index into pcs of the piece the local player has picked up; -1 means nothing is selected.
	/// </summary>
	private int idSelected = -1;
	/// <summary>
	/// Set by completeMove and AdjustPosition; ReportGameResult reads the kind of this piece when a
	/// checkmate win is recorded.
	/// </summary>
	private int idLastMoved = -1;
	private GameObject ltFocused = null;
	private GameObject lastMoved = null;
	private GameObject nextMove = null;
	private GameObject banMove = null;
	/// <summary>
	/// Board corners in board-local space, filled by GetOrigins. Rows run along x from LT.x to RT.x
	/// and columns along z from LB.z, so grid point (row, col) sits at fraction row/MAXROW and
	/// col/MAXCOL of those spans.
	/// </summary>
	private Vector3 LT;
	private Vector3 RT;
	private Vector3 LB;
	private Vector3 RB;

	/// <summary>
	/// Square of the last tapped move candidate; with bDoubleClick a second tap on this same square
	/// before tmNextMoveAvail commits the move.
	/// </summary>
	private Vector2 posNextMove;
	private float tmNextMoveAvail;
	/// <summary>
	/// Logical pieces. placePieces fills indices 0-15 with the side whose UT_WHITECHO bit is clear
	/// (bSide false) and 16-31 with the side that has it set; IsMyKingAlive expects each side's
	/// king at index 15 or 31.
	/// </summary>
	public piece[] pcs;

	//네트워크 플레이 상황에서 측 플레이어의 정보.
	//인공지능을 쓰는 경우에도 PLAYER_TYPE.Local형 유저로 등록된다.
	public static PLAYER_TYPE typeWhite;
	public static PLAYER_TYPE typeBlack;
	public  static player playerWhite;
	public  static player playerBlack;
	/// <summary>
	/// While non-null, setPosition snaps pieces instead of animating them, and completeMove and
	/// TurnOver skip their markers, dialogs and check alarm, so a whole log can be replayed
	/// silently.
	/// </summary>
	public static BoardBackup recovery;	//복구정보가 있으면 Board가 Start할때 다시 로드한다.

	/// <summary>
	/// Decremented once per turn change in a network game; the draw button only appears once this
	/// reaches zero, and RequestDraw sets it back to 6.
	/// </summary>
	private int nDrawSuggestDelay = 50;
	/// <summary>
	/// LateUpdate compares this with rule.nTurn to detect a turn change. Assigning int.MaxValue
	/// forces OnNextTurn on the next frame.
	/// </summary>
	private int nLastTurn = int.MaxValue;
	/// <summary>
	/// Holds earlier pcs arrays pushed by push; pop restores the most recent one.
	/// </summary>
	private Stack pcsStack = new Stack();
	/// <summary>
	/// Rim colours for the replay buttons: the bright/dark green pair shows whether auto replay is
	/// on, and the bright/dark yellow pair shows whether its countdown is running.
	/// </summary>
	private Color32 crlBG = new Color32(120, 212, 146, 255);
	private Color32 crlDG = new Color32(39, 69, 48, 255);
	private Color32 crlBY = new Color32(255, 174, 0, 255);
	private Color32 crlDY = new Color32(127, 87, 0, 255);

	bool bSynchronizing;	//synchronization 중에는 net message를 무시하기 위한 플래그.
	/// <summary>
	/// Position hash recorded for each turn, indexed by rule.nTurn; IsStalemate and isRepeatedMove
	/// count repeats in it.
	/// </summary>
	private ArrayList arrayHash = new ArrayList();
	/// <summary>
	/// Pending Motion animations; DoMotion removes each entry when it finishes.
	/// </summary>
	private ArrayList arrayMotion = new ArrayList();
	private GameObject[] goPieces = new GameObject[32];
	/// <summary>
	/// Counts down in LateUpdate, and ReportLeftTime resets it to 10 seconds. Starting at
	/// float.MaxValue means no periodic report happens until ReportLeftTime or a CANCHECKMATE
	/// message sets it.
	/// </summary>
	private float tmInformTimer = float.MaxValue;
	/// <summary>
	/// True once a replay has been played into moves that differ from the recorded log;
	/// UpdateMoveCount then draws the counter in red.
	/// </summary>
	private bool bModified;
	/// <summary>
	/// Index of the next ReplayMoves entry to apply; ReplayForward and ReplayBackward move it, and
	/// UpdateReplay advances it after a live move.
	/// </summary>
	private int nReplayMove = 0;
	private int nReplayTotalMove = 0;
	private int nReplayTotalTurn;
	/// <summary>
	/// Turn reached after the full log was loaded; reloadReplay restores nReplayTotalTurn from it.
	/// </summary>
	private int nOrgReplayTotalTurn;
	private string[] ReplayMoves;
	/// <summary>
	/// Untouched copy of the loaded log, cloned back into ReplayMoves when a changed replay is
	/// rewound.
	/// </summary>
	private string[] ReplayBackup;
	public csMsText mtMoveCounter;
	public GameObject btnForum;
	#endregion

	//내부변수
	public Transform bgTexture;
	/// <summary>
	/// Background texture index; a tap on empty space cycles it through 0-24 and saves the option.
	/// </summary>
	public static int iBackgroundTile = 18;
	public override void Start ()
	{
		base.Start();
		// Other classes reach the board through this static reference, so it is set before
		// anything that might call back.
		theBoard = this;
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		csDlgRanking.rankASP = null;
		csGame.theGame.ShowBanner(false);
		csGame.theGame.ShowWait(false);
		csGame.theGame.PrepareNextInterstitial();

		// A game counts as private only when a real-time match opponent id is present;
		// ReportGameResult then reports every decided game with the no-result value.
		bPrivateGame = csRealTimeManager.Instance != null && csRealTimeManager.Instance.ridMatchOpponent != 0;

		//변수 초기화
		ViewCam = viewCamera.camera;

		// The device owner playing black sees the board turned 180 degrees, which CheckView
		// applies.
		bUpsideDown = (csSideInfo.GetMainPlayer().RID == playerBlack.RID);
		// Only in a two-player game on one device are the pieces of the bSide false side turned an
		// extra 180 degrees, so both players facing each other see their own pieces upright.
		bReverseHan = (IsLocalGame());

		//BackGround
		bgTexture.renderer.material.SetTexture("_Detail",Resources.Load<Texture>("imgBG/" + iBackgroundTile));

		uiReplay.SetActive(IsReplay());
		uiPlay.	SetActive(!IsReplay() && !IsLocalGame());			
		btnForum.SetActive( IsReplay());
		goBoard.renderer.material = matBoard[csOption.nPieceSet];
		// Corners must be known before resetBoard, because placePieces positions every piece from
		// them.
		GetOrigins();
		pcs = new piece[32];

		// The rule must exist before resetBoard, which resets it and fills its square map while
		// placing pieces.
		rule = new csRuleC(this);
		resetBoard();

		WhiteClock.RID = playerWhite.RID;
		BlackClock.RID = playerBlack.RID;
		bDoubleClick = csOption.bDoubleClick;				//Double Touch option & cosmetic skin
		boardCam.cbViewChange = OnViewChange;
		// The top view is forced in a local two-player game; OnViewChange is called directly
		// because the pieces were just created.
		boardCam.setView((csOption.bTopView | IsLocalGame()));
		boardCam.bTopView = csOption.bTopView | IsLocalGame();
		OnViewChange(csOption.bTopView | IsLocalGame());

		//1 or 2 player game
		if( recovery != null ) // Network quit & then return
		{
			OnRecoverGame(recovery);
			recovery = null;
		}
		else if( typeWhite == PLAYER_TYPE.NONE && typeBlack == PLAYER_TYPE.NONE )	//읽어지지 않았다면 상대방의 정보를 기다린다.
			CreateDialog(DLG_TYPE.DLG_WAIT_ENTER);

		// Only a live network game announces entry and the supported rule version; replays and
		// local games skip the network.
		if( !IsReplay() && !IsLocalGame() )
		{
			// Send Enter
			csGame.net.Talk((int)MSG_TYPE.READY, csGame.my.RID, rule.nTurn);						//Report enter			
			HandshakeRuleVersion();						//Handshake the Cheat mode
		}
		CheckView();
	}

	/// <summary>
	/// Network game: either side is REMOTE. Replay: either side is REPLAY. Local game: both sides
	/// are LOCAL. EndBoard zeroes csGame.nGameRID, which turns a network game from middle to end.
	/// </summary>
	public bool IsNetworkGame()			{ return (typeWhite == PLAYER_TYPE.REMOTE ||typeBlack == PLAYER_TYPE.REMOTE);}
	public bool IsReplay()				{ return (typeWhite == PLAYER_TYPE.REPLAY || typeBlack == PLAYER_TYPE.REPLAY); }
	public bool IsLocalGame()			{ return (typeWhite == PLAYER_TYPE.LOCAL  && typeBlack == PLAYER_TYPE.LOCAL); }
	public bool IsEndOfNetworkGame()	{ return (IsNetworkGame() && csGame.nGameRID==0); }
	public bool IsMiddleOfNetworkGame()	{ return (IsNetworkGame() && csGame.nGameRID!=0); }


	/// <summary>
	/// The collider bounds are axis-aligned in world space. LT and RB are built from the two
	/// extreme corners by moving one board width along x, and then all four are converted to
	/// board-local space, so later arithmetic ignores the board's rotation.
	/// </summary>
	private void GetOrigins()	//boardCam이 View에 있으면, 좌표가 변하기 때문에 호출할 때 다시 구해야 함.
	{	//뷰 시점에 맞게 기물 좌표를 재설정할 필요가 있다.
		Bounds bnd = GetComponent<BoxCollider>().bounds;
		Vector3 size = bnd.size;	
		LB = bnd.center - size / 2.0f;
		RT = bnd.center + size / 2.0f;
		LT = RT - new Vector3(size.x, 0, 0);
		RB = LB + new Vector3(size.x, 0, 0);
		LB = transform.InverseTransformPoint(LB);
		RT = transform.InverseTransformPoint(RT);
		LT = transform.InverseTransformPoint(LT);
		RB = transform.InverseTransformPoint(RB);
	}

	/// <summary>
	/// Only the board with MAXROW 7 has its piece models reoriented; on other boards the models
	/// stay as they are.
	/// </summary>
	public void OnViewChange(bool bTopView)
	{
		if( rule.MAXROW == 7 )
		{
			for(int i=0;i<pcs.Length;i++)
				if( goPieces[i] )
					MakeUpChessPieces(goPieces[i].transform, bTopView, pcs[i].bSide);
		}
	}

	/// <summary>
	/// Base yaw is 180 when the board is upside down, plus another 180 for the bSide false side
	/// when bReverseHan is set. Upside down with reverse gives 360, the same as 0. Top view flips
	/// the model over on x and hides its renderers, except for the child named UnitRectangle, which
	/// keeps its state.
	/// </summary>
	private void MakeUpChessPieces(Transform t, bool bTopView, bool bSide)
	{			
		int iRot = bUpsideDown?180:0;
		if( !bSide && bReverseHan )		//한 진영인 경우
			iRot += 180;

		if( bTopView )
			t.localRotation = Quaternion.Euler(180, iRot, 0);
		else
			t.localRotation = Quaternion.Euler(0, iRot, 0);
		t.gameObject.renderer.enabled = !bTopView;

		foreach( Transform t2 in t)
			if( t2.gameObject.name != "UnitRectangle")
				t2.renderer.enabled = !bTopView;
	}

	/// <summary>
	/// A mouse or Fire1 press takes priority over touches; otherwise only the first touch that
	/// began this frame is handled.
	/// </summary>
	private void processTouch()
	{
		if(Input.GetMouseButtonDown(0) || Input.GetButtonDown("Fire1"))
			OnTouchBoard(Input.mousePosition);
		else
			foreach(Touch t in Input.touches)
				if(t.phase == TouchPhase.Began)
				{
					OnTouchBoard(t.position);
					return;
				}
	}

	/// <summary>
	/// Taps are ignored in a network game once it has ended. While pieces are moving, the frame
	/// rate is kept high and the auto-replay timer is held back. Network messages stay queued
	/// during a synchronization, but voice messages are always played.
	/// </summary>
	public override void Update()
	{
		if( !IsNetworkGame() || csGame.nGameRID != 0 )
			processTouch();

		if( arrayMotion.Count>0 )
		{
			csGame.SetFullFrameRate(3);
			tLastReplay = Time.time;
		}
		csGame.UpdateFrameRate();
		DoMotion();

		if(!bSynchronizing)
			while(csGame.netMsgs.Count > 0)
				OnNetMessage((csNetwork.typeNotify)csGame.netMsgs.Dequeue());
		while(csGame.netVoice.Count > 0)
			csVoice.Create(((VoiceMessage)csGame.netVoice.Dequeue()).pcm);
	}

	/// <summary>
	/// Iterates over a copy so entries can be removed mid-loop. rate = (tick - delay) /
	/// MOTION_TIME, clamped to 0-1, and the arc term rate*(1-rate)*4 lifts the piece by up to 1
	/// unit at mid-flight. For example, 0.25 s after the delay, rate is 0.5 and y is the mid height
	/// plus 1.
	/// </summary>
	private void DoMotion()
	{	//Motion을 수행한다
		float rate, y;
		foreach(Motion m in arrayMotion.ToArray())
		{
			// The piece object can be destroyed by ReCreatePiece or resetBoard while its motion is
			// queued; the motion is then dropped.
			if(goPieces[m.id] == null)
			{
				arrayMotion.Remove(m);
				continue;
			}
			Transform tr = goPieces[m.id].transform;
			tr.gameObject.SetActive(true);

			m.tick += Time.deltaTime;
			rate = Mathf.Clamp( (m.tick - m.delay) / MOTION_TIME, 0, 1);
			y = Mathf.Lerp(m.src.y, m.dst.y, rate) + rate * (1-rate) * 4;
			tr.localPosition = new Vector3(	Mathf.Lerp(m.src.x, m.dst.x, rate), y,	Mathf.Lerp(m.src.z, m.dst.z, rate));
			if(rate == 1)
			{	if(m.bCaptureMove)
					Instantiate(pfCaptureEffect, tr.position, Quaternion.identity);
				PlayOneShot( m.bCaptureMove? sndCapture : sndMoved);
				arrayMotion.Remove(m);
				// Captured pieces land at height 0 through RecalcPosition, so they are hidden once
				// their flight ends.
				if(y <= 0)
					tr.gameObject.SetActive(false);
			}
		}
	}

	public void LateUpdate()
	{	//ClockManager.Update는 Update에서 한다.
		// The ask-for-answer button is offered only with rule version 8 or higher, during a live
		// network game. It appears when the side not to move is local, the average ping is below
		// 2, and the remote side has been thinking for at least 60 seconds.
		if( csBoard.theBoard.rule.nRuleVersion >= 8 && IsNetworkGame() && csGame.nGameRID!=0)
		{
			// Any sign of activity from the opponent closes the waiting dialog and restarts the
			// wait count.
			if( bOpponentAnswered)
			{
				bOpponentAnswered = false;
				tMyTurnWait = 0;
				CancelDialog(DLG_TYPE.DLG_WAIT_ANSWER);
			}

			if( GetPlayerType() == PLAYER_TYPE.REMOTE)
				tMyTurnWait += Time.deltaTime;
			else
				tMyTurnWait = 0;
			btnASk.SetActive( GetPlayerType(false) == PLAYER_TYPE.LOCAL
						      && csGame.net.getAvgPing() < 2 
						      && tMyTurnWait >= 60);
		}
		else
			btnASk.SetActive(false);

		// The draw button appears with rule version 9 or higher, when at least 6 turns have passed
		// since the last capture or pawn move, the suggestion delay has run out, and the side not
		// to move is remote, meaning it is the local player's turn.
		if( csBoard.theBoard.rule.nRuleVersion >= 9 && nLastCaptureTurn+6 <= rule.nTurn && nDrawSuggestDelay <= 0
			&& GetPlayerType(false) == PLAYER_TYPE.REMOTE )
			btnDraw.SetActive(true);
		else
			btnDraw.SetActive(false);

		//Network Game에서는 이벤트로 전달받음.
		if(IsNetworkGame())
		{
			// In a network game a turn change runs OnNextTurn. On frames without a change, the
			// opponent's clock estimate is refreshed and the local time is sent every 10 seconds.
			if(nLastTurn != rule.nTurn)
			{	//이때가 turn -2이면 setup 메시지가 온 이후임.
				nLastTurn = rule.nTurn;
				nDrawSuggestDelay --;
				OnNextTurn();
			}
			else
			{	//상대방의 남은시간을 갱신해줌
				UpdateOpponentLeftTime();
				tmInformTimer -= Time.deltaTime;
				if(IsConnected() && tmInformTimer < 0)
					ReportLeftTime();
			}

			//네트워크가 끊어진 이후 접속중 게임정보 복구
			if(recovery != null)
			{
				OnRecoverGame(recovery, false);
				recovery = null;
				bSynchronizing = false;		//sync or load완료됨
				nLastTurn = int.MaxValue;
			}
		}
		else if(nLastTurn != rule.nTurn)
		{
			nLastTurn = rule.nTurn;
			OnNextTurn();
		}
		if( IsReplay() )
		{	//자동 리플레이 관련
			tAuto.renderer.material.SetColor("_RimColor" ,bAutoReplay? crlBG: crlDG );
			t1.renderer.material.SetColor("_RimColor", bAutoReplay? crlBG : crlDG);
			t1Text.UpdateText(tReplayDelay.ToString(), 0 ,0);
			// The countdown shows the delay minus the whole seconds elapsed. For example, with a
			// delay of 5 and 2.7 s elapsed, 5 - 2 = 3 is shown. The replay advances once the delay
			// has fully passed and no piece is still moving.
			if( arrayMotion.Count == 0 )
			{
				float tReplayTime = tReplayDelay;
				if( !bAutoReplay || nReplayMove >= nReplayTotalMove)
				{
					tLastReplay = Time.time;
					t10.renderer.material.SetColor("_RimColor" ,crlDY);
				}
				else
				{
					tReplayTime = tReplayDelay - (int)Mathf.Clamp(Time.time - tLastReplay, 0, tReplayDelay);
					t10.renderer.material.SetColor("_RimColor" ,crlBY);
				}
				t10Text.UpdateText(((int)tReplayTime).ToString(), 0 ,0);

				if( bAutoReplay && tLastReplay + tReplayDelay < Time.time )
				{
					tLastReplay = Time.time;
					ReplayForward();
					UpdateMoveCount();
				}
			}
		}
	}

	/// <summary>
	/// Advances the turn, then, with the check alarm on, marks the king of the side now to move if
	/// it is attacked.
	/// </summary>
	private void TurnOver()
	{
		rule.nTurn++;
		
		//킹이 체크 당하고있다면 Action 2.
		if( recovery == null && csOption.bCheckAlarm && rule.isKingAttacked( GetPlayerSide() ) )
		{
			// A local object is used instead of a field, so the marker is not cleared by
			// ClearFocus or ClearGameObject and disappears on its own after 5 seconds.
			GameObject objFocus = null;	//Attach to Board를 방지하기 위해서
			int tX, tY;
			rule.getKingPosition(GetPlayerSide(), out tX, out tY);
			showGameObject(tX, tY, ref objFocus, pfCheck, 0.5f);
			Destroy(objFocus, 5);
		}
	}

	/// <summary>
	/// Clears motions, markers, selection, rule state, hashes and snapshots, then rebuilds all 32
	/// pieces. It must run after GetOrigins and after rule is created.
	/// </summary>
	public void resetBoard()
	{	//완전 초기화로 변경(2012.08.13)
		int i;
		arrayMotion.Clear();
		ClearGameObject(ref ltFocused);
		ClearGameObject(ref lastMoved);
		ClearGameObject(ref nextMove);
		idSelected = -1;
		nLastTurn = -3;
		nLastCaptureTurn = -1;

		csGame.bBlockReturnOnDisconnect = false;
		tmNextMoveAvail = 0;
		tMyTurnWait = 0;
		rule.reset();

		for (i = 0; i < pcs.Length; i++)
			Destroy(goPieces[i]);

		arrayHash.Clear();
		pcsStack.Clear();

		placePieces();
		boardCam.Reset();

		// A two-player game on one device starts its clocks locally and pins the rule version to
		// 8, because no handshake happens.
		if( IsLocalGame() )
		{
			WhiteClock.Set(playerWhite.RID, 6240 );
			BlackClock.Set(playerBlack.RID, 6240 );
			rule.nRuleVersion = 8;
			PlayOneShot(sndStart);
		}
	}
	public piece get(int id)
	{	return pcs[id] ;}
	//For simulation
	//Turn-기물 순서를 변경하는 규칙을 추가하게 되면 명확해진다.
	public void push()
	{
		piece[] tmp = new piece[32];
		for(int i=0;i<32;i++)
			pcs[i].CopyTo(ref tmp[i]);
		pcsStack.Push(pcs);
		pcs = tmp;
	}

	/// <summary>
	/// With an empty stack the current pieces are kept.
	/// </summary>
	public void pop()
	{
		if( pcsStack.Count > 0)
			pcs = (piece[])pcsStack.Pop();
	}
	/// <summary>
	/// getPrePosition packs row into bits 4-7, column into bits 0-3 and the piece type into bits
	/// 8-15. For example, 0x0123 gives type 0x0100, row 2 and column 3. The first pass (j = 0)
	/// mirrors each column to MAXCOL - col, and on the MAXCOL 9 board also mirrors the row, so the
	/// two sides face each other. With MAXCOL 7, column 1 becomes 6.
	/// </summary>
	public void placePieces()
	{
		int pid = 0;
		for (int j = 0; j <= UT_WHITECHO; j += UT_WHITECHO)
		{
			for (int i = 0; i < 16; i++)
			{
				int nPos = rule.getPrePosition(i);
				int row = (nPos & 0xf0) >> 4, col=(nPos & 0x0f);
				if (j == 0)
				{
					col = rule.MAXCOL - col;
					if( rule.MAXCOL == 9)
						row = rule.MAXROW - row;
				}
				CreatePiece(pid, row, col, (nPos & 0xff00) | j);
				pid++;
			}
		}
	}

	/// <summary>
	/// bSide comes from the UT_WHITECHO bit of nType, and the piece is registered in the rule's
	/// square map before its model is created.
	/// </summary>
	private void CreatePiece(int id, int row, int col, int nType)
	{
		pcs[id] = new piece();
		pcs[id].nType = nType;
		pcs[id].x = row;
		pcs[id].y = col;
		pcs[id].nLastMovedTurn = -1;
		pcs[id].nMoveCount = 0;
		pcs[id].bSide = ((nType & UT_WHITECHO) == UT_WHITECHO);
		pcs[id].bCaptured = false;
		rule.set(row, col, id);
		ReCreatePiece(id, true);
	}

	/// <summary>
	/// The prefab name ends with the piece kind as a digit, (nType &gt;&gt; 8 &amp; 7) - 1, where
	/// the shift binds first. For example, nType 0x0B00 yields 3 - 1 = 2. Unless bResetPosition is
	/// set, the old model's position is kept, so a promoted piece is swapped in place.
	/// </summary>
	private void ReCreatePiece(int id, bool bResetPosition = false)
	{
		string strName;
		Quaternion rotate = Quaternion.identity;
		Vector3 pos = RecalcPosition(id);
		if(goPieces[id])
		{
			if(!bResetPosition)
				pos = goPieces[id].transform.localPosition;

			Destroy(goPieces[id]);
		}

		strName = strImagePath[csOption.nPieceSet] + rule.getSideString(pcs[id].bSide) + ((pcs[id].nType >> 8 & 7) - 1);
		goPieces[id] = (GameObject)Instantiate(Resources.Load(strName), Vector3.zero, rotate);
		// Setting transform.parent keeps the world scale, so the prefab's own local scale is read
		// first and written back after parenting.
		Vector3 sc = goPieces[id].transform.localScale;
		
		//Renderng Optimization and Correct Display.
		goPieces[id].transform.parent = transform;	
		goPieces[id].transform.localPosition = pos;
		goPieces[id].transform.localScale = sc;

		//아래의 키값들은 Focus 하이라이트 프래팹을 참고하여 추가한 값들이다.
		csShadow cShadow = goPieces[id].transform.GetComponent<csShadow>();
		if( cShadow != null )
		{
			cShadow.drLight= new Vector3(-0.3f, 0.8f, 0.3f);
			cShadow.plane = boardSurface.transform;
		}

		// Only the MAXROW 7 board needs the top-view and orientation adjustment.
		if( rule.MAXROW == 7 )
			MakeUpChessPieces(goPieces[id].transform, boardCam.bTopView, pcs[id].bSide);
	}

	/// <summary>
	/// Drops the selection, focus light and move candidate. bReport also tells the opponent to
	/// clear their copy of the focus.
	/// </summary>
	private void ClearFocus(bool bReport = true)
	{
		ClearGameObject(ref ltFocused);
		idSelected = -1;
		ClearGameObject(ref nextMove);
		tmNextMoveAvail = 0;
		if(bReport)
			ReportClearFocus();
	}

	public float getScore(bool bSide)
	{
		return rule.getNormalScore(bSide);
	}

	/// <summary>
	/// True only when exactly one side is LOCAL and the other is REMOTE; replay and local games are
	/// never connected.
	/// </summary>
	private bool IsConnected()
	{	// AI든 일반유저든 상대방이 remote 타입이다.
		return ( typeWhite == PLAYER_TYPE.LOCAL && typeBlack == PLAYER_TYPE.REMOTE)
			|| ( typeBlack == PLAYER_TYPE.LOCAL && typeWhite == PLAYER_TYPE.REMOTE);
	}

	private void CheckView()//네트워크 접속시 시점을 고정시킴
	{
		transform.rotation = Quaternion.Euler(0, (bUpsideDown? 180 : 0), 0);
	}
	
	#region TOUCH INPUT - do not modify this code. unless you need change into the mouse only version.
	/// <summary>
	/// A hit on layer 8 swallows the tap. A hit on layer 4, the board, is mapped to the nearest
	/// grid point. A tap that hits no collider from either camera cycles the background.
	/// </summary>
	private void OnTouchBoard(Vector3 posScreen)
	{
		csGame.SetFullFrameRate(3);
		RaycastHit hit;
		//Touch down side
		Physics.Raycast(Camera.main.ScreenPointToRay(posScreen), out hit, Mathf.Infinity, 1 << 8);	//8=DownSide
		if(hit.transform != null)
			return; //touchdown point이다.

		Ray ray = viewCamera.camera.ScreenPointToRay(posScreen);
		Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << 4);		//4=board
		if(hit.transform != null)			//2.5D TOUCH INPUT
		{
			// One grid step is the span divided by MAXROW (or MAXCOL), because pieces sit on
			// MAXROW+1 points. With width 8 and MAXROW 7, tw is about 1.14, so a hit 2.3 units
			// from LT.x gives row 2.01, which rounds to 2.
			float tw = (RT.x - LT.x) / rule.MAXROW;
			float th = (LT.z - LB.z) / rule.MAXCOL;
			//row, col is board.
			float row, col;
		
			Vector3 localHit = transform.InverseTransformPoint(hit.point);
			row = (localHit.x - LT.x) / tw;
			col = (localHit.z - LB.z) / th;
			// Values just below zero are accepted and folded back with Abs, so the outer edge
			// still rounds to 0. Values past the far edge are rejected by OnBoard's range check.
			if(row > -0.5f && col > -0.5f)
				OnBoard(Mathf.RoundToInt(Mathf.Abs(row)), Mathf.RoundToInt( Mathf.Abs(col)));
		} 
		else if( !Physics.Raycast(ray, out hit, Mathf.Infinity)				//For background untab action
		        && !Physics.Raycast(uiCamera.ScreenPointToRay(posScreen), out hit, Mathf.Infinity )
		         )
		{
			iBackgroundTile = (iBackgroundTile + 1) % 25;
			bgTexture.renderer.material.SetTexture("_Detail",Resources.Load<Texture>("imgBG/" + iBackgroundTile));
			csOption.save();
		}

	}
	#endregion

	/// <summary>
	/// Handles a tap on (row, col): the first tap selects a piece of the side to move, and a second
	/// tap on a legal square proposes or plays the move. Taps on another own piece reselect, and a
	/// tap on the selected piece cancels.
	/// </summary>
	private void OnBoard(int row, int col)
	{
		if(row < 0 || row > rule.MAXROW || col < 0 || col > rule.MAXCOL)	//out of board.			
			return;

		int i = rule.get(row, col);

		// In replay mode, taps can play moves for either side, and any tap stops auto replay.
		if(GetPlayerType() != PLAYER_TYPE.LOCAL && GetPlayerType() != PLAYER_TYPE.REPLAY)		//자신의 턴이 아닐 경우
		{	if( i >= 0 )
				animation.Play("notyourturn");		//여러 State가 가능하므로 Play형식으로..
			return;
		}
		bAutoReplay = false;

		//내가 공략(상대방)을 누르면 다른 쪽으로 옮겨준다.
		if(i >= 0 && idSelected >= 0 && pcs[i].bSide == pcs[idSelected].bSide)
		{
			if(i == idSelected)
			{
				ClearFocus(false);	//Cancelled
				return;
			}
			idSelected = -1;
		}

		if(idSelected == -1)		//No block selected. 
		{
			if(i >= 0)	//Selected block does not exist.
			{	if( GetPlayerSide() == pcs[i].bSide)
				{
					idSelected = i;
					if(idSelected >= 0)
						ReportFocus(true, row, col);

					//0깜빡임 방지
					if(animation.IsPlaying("notyourturn"))
					    animation["notyourturn"].normalizedTime = 1;
				}
				else
					animation.Play("notyourturn");
			}
			ClearGameObject(ref nextMove);
			tmNextMoveAvail = 0;
		}
		else	//First item selected
		{
			// With the check alarm on, a move that leaves the mover's own king attacked is refused
			// and marked red for 1 second.
			if(rule.isValidMove(idSelected, row, col))		
			{
				if(csOption.bCheckAlarm && rule.isSuicideMove(idSelected, row, col))
				{
					ClearGameObject(ref nextMove);
					tmNextMoveAvail = 0;
					GameObject oRed = null;
					showGameObject(row, col, ref oRed, pfBannedMove, 0.5f);
					DestroyObject(oRed, 1);
					return;
				}

				if( bDoubleClick )
				{
					// With double-tap confirmation, the move is played only when the same square
					// is tapped again within MOTION_TIME*3 = 1.5 s. The first tap shows the
					// candidate for MOTION_TIME*6 = 3 s and sends it to the opponent as a
					// next-focus message.
					if( (tmNextMoveAvail > Time.time	&& posNextMove.x == row	&& posNextMove.y == col) )
					{
						ReportMove(idSelected, row, col);
						return;
					}
					else
					{	//move me to (row, col)
						tmNextMoveAvail = Time.time + MOTION_TIME * 3;
						posNextMove = new Vector2(row, col);

						ClearGameObject(ref nextMove);
						showGameObject(row, col, ref nextMove, pfNextMove, 2.6f);
						ReportFocus(false, row, col);		//Report Next move candidation
						Destroy(nextMove, MOTION_TIME * 6);
					}
				}
				else
				{	//move me to (row, col)					
					ReportMove(idSelected, row, col);
					return;
				}
			}
			else
			{
				// Pieces 15 and 31 are the kings; an invalid target for a king that has never
				// moved queues one tip from the TIPS_OF_DAY text, unless a spot message is already
				// counted.
				if( idSelected == 15 || idSelected == 31)
				{
					if( pcs[idSelected].nMoveCount == 0 && csSpotMessage.n == 0)
						csGame.ShortMsgQue.Enqueue( new csAlarmMessage(csText.get(csText.Type.TIPS_OF_DAY).Split('/')[8],
						                                               csGame.theGame.sndDeclined));
				}
				ClearGameObject(ref nextMove);
				tmNextMoveAvail = 0;
			}
		}
	}

	//bForceEvent는 Replay중 Promotion 대화상자를 열기 위한 플래그이다.
	private void completeMove(int id, int row, int col, bool bForceEvent=false)
	{
		push();
		rule.push();
		tmNextMoveAvail = 0;
		updateMove(id, row, col);
		// During recovery, the last-move marker and the focus are left alone.
		if( recovery == null )
		{
			ClearGameObject(ref lastMoved);
			showGameObject(row, col, ref lastMoved,pfLastMoved, 0.35f);
			idLastMoved = id;
			ClearFocus(false);
		}
		//Promotion이 일어나면
		if( (pcs[id].nType & 0x700) == csRuleC.UT_PAWN )
		{
			// A pawn reaching column 0 or MAXCOL does not end the turn. OnPromotion, from the
			// dialog, a network message or the next log entry, calls TurnOver later. The dialog
			// opens only for the local player to move, or in replay when the move came from a tap.
			if( col == 0 || col == rule.MAXCOL )
			{
				if( recovery == null)
				{
					if( GetPlayerType() == PLAYER_TYPE.LOCAL	//aivsplayer일 때 두번 다이얼로그가 열리는 것을방지.
					    || (GetPlayerType() == PLAYER_TYPE.REPLAY && bForceEvent))
						CreateDialog(DLG_TYPE.DLG_PROMOTION, csText.Type.NONE, id);
				}
				return;		//Not yet turn over(Wait until promote to new type)
			}
		}
		TurnOver();
	}

	/// <summary>
	/// Each uncaptured piece adds two bytes: its type byte (nType &gt;&gt; 8, which includes the
	/// side bit) and its position packed as (x &lt;&lt; 4) + y. Pieces are taken in index order, so
	/// equal positions always give equal bytes. 32 pieces fill the 64-byte buffer at most, and the
	/// CRC of the used bytes is the hash.
	/// </summary>
	private int getHash()
	{
		int len = 0;
		byte[] hashbyte = new byte[64];
		foreach(piece pc in pcs)
		{
			if(!pc.bCaptured)
			{
				hashbyte[len++]= (byte) ( pc.nType>>8 );	//X<<8는 X부호를 상속!
				hashbyte[len++]	= (byte)((pc.x << 4) + pc.y);
			}
		}
		return csNetwork.crc(hashbyte, 0, len, 0xFFFFFFFF);
	}
	
	/// <summary>
	/// Builds the same bytes as getHash for the position after piece nIndex moves to (row, col).
	/// Whatever stood on that square is left out as captured, and nIndex is written with the new
	/// packed position.
	/// </summary>
	private int getNextHash(int nIndex, int row, int col)
	{
		//(row, col) 위치에 다른 기물이 포획된 상태.
		byte[] hashbyte = new byte[64];
		int nCaptureIndex = rule.get(row, col);
		int len = 0;
		for(int j=0;j<32;j++)
		{	if(pcs[j].bCaptured || j == nCaptureIndex)
				continue;
			
			hashbyte[len++]= (byte)(pcs[j].nType >> 8);
			hashbyte[len++] = nIndex == j? (byte)( (row<<4) +col ) :(byte)( (pcs[j].x <<4 ) +pcs[j].y );
		}
		return csNetwork.crc(hashbyte, 0, len, 0xFFFFFFFF);
	}

	//add hash2 information to the array
	private void addCurrentHash()
	{
		if(rule.nTurn == arrayHash.Count)
			arrayHash.Add(getHash());
		else if(rule.nTurn < arrayHash.Count)
			arrayHash[rule.nTurn] = getHash();
		else
			Debug.LogError("addCurrentHash error Turn(" + rule.nTurn + ")>Count(" + arrayHash.Count + ")");
	}

	//procedure
	private bool isRepeatedMove(int index, int row, int col)
	{	//피스 idx를 (row, col)으로 옮길 때
		//체크메이트 예외 조건과 자신의 왕이 체크 상태인지를 체크해야 한다.
		//이 함수에서 체크메이트 처리에 대한 예외가 일어나면 안된다. 체크 상태가 아닐 시 행동함.

		if( rule.bVersion2Rule )
			return false;
		if( rule.isKingAttacked(index >= 16))
			return false;

		int wHash = getNextHash(index, row, col), count = 0;
		foreach(int h in arrayHash)
		{	//번이순서로 저장된 현재 상태 번호
			if(h == wHash && ++count >= 3)
			{	//기물을 움직일 순 있지만, 결과는 항상 금수이다.
				showGameObject(row, col, ref banMove, pfBannedMove, 0.5f);
				DestroyObject(banMove, 1);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Counts the current position among entries 0 to nTurn; a third occurrence means repetition.
	/// </summary>
	private bool IsStalemate()
	{	//hash값까지가 현재 위치
		int hash = getHash(), count = 0;
		for(int i = 0 ;i <= rule.nTurn && i < arrayHash.Count;i++)
		{
			if((int)arrayHash[i] == hash)
				if( ++count >= 3 )
					return true;
		}
		return false;
	}

	/// <summary>
	/// Places a marker at a grid point at height yHeight. It creates the instance from prefab only
	/// when the reference is empty, so an existing marker is simply moved. A null prefab does
	/// nothing.
	/// </summary>
	private void showGameObject(int row, int col, ref GameObject instance, GameObject prefab, float yHeight = 0.5f)
	{	if(prefab == null) return;
		Vector3 pos = new Vector3(LT.x + (RT.x - LT.x) * row / rule.MAXROW, yHeight, LB.z + (RT.z - RB.z) * col / rule.MAXCOL);
		if(!instance)
		{
			instance = (GameObject)Instantiate(prefab);
			instance.transform.parent = transform;	
		}
		instance.transform.localPosition = pos;
	}

	private void ClearGameObject(ref GameObject instance)
	{
		if( instance != null)
			Destroy(instance.gameObject);
		instance = null;
	}

	/// <summary>
	/// Applies a move to the map and the pieces, including en passant and castling side effects,
	/// then records the position hash. It returns false without moving anything when the target
	/// square holds a piece of the same side.
	/// </summary>
	public bool updateMove(int id, int row, int col)
	{
		int idTarget = rule.get(row, col);
		int type = pcs[id].nType & 0x0700;
		if(idTarget < 0)
		{
			// From rule version 6, a pawn move to an empty square also resets the idle counter
			// used by the 50-turn check.
			if(type == csRuleC.UT_PAWN && rule.nRuleVersion >= 6)
				nLastCaptureTurn = rule.nTurn;

			// A pawn changing row onto an empty square is en passant; the captured pawn stands on
			// the destination row at the pawn's starting column.
			if(type == csRuleC.UT_PAWN && row != pcs[id].x)
			{	//앙파상이 일어났다.
				idTarget = rule.get(row, pcs[id].y);
				if( recovery == null )
				{
					GameObject ofEnPassant = null;
					showGameObject(row, col, ref ofEnPassant, pfEnPassant, 0.5f);
					Destroy(ofEnPassant, 5);
				}
			}

			// A king moving two rows castles. The rook on the same column at row MAXROW or 0 moves
			// to row 5 or 3. For example, king 4 to 6 takes the rook from MAXROW to 5.
			if(type == csRuleC.UT_KING && Mathf.Abs(row - pcs[id].x) == 2)
			{	//    캐슬링
				//locate rook
				int idRook = rule.get(row > 4? rule.MAXROW : 0, col);
				//locate rook dest
				int newrow = row > 4 ? 5 : 3;
				//castling!
				rule.set(pcs[idRook].x, pcs[idRook].y, -1); //update map
				setPosition(idRook, newrow, col);
				rule.set(pcs[idRook].x, pcs[idRook].y, idRook); //update map
				if( recovery == null )
				{
					GameObject ofCastling = null;
					showGameObject(row, col, ref ofCastling, pfCastling, 0.5f);
					Destroy(ofCastling, 5);
				}
			}
		}
		if(idTarget >= 0)
		{
			if(pcs[id].bSide == pcs[idTarget].bSide)
				return false;
			setCapture(idTarget);
		}

		// The map is cleared at the old square before setPosition changes x and y, then set at the
		// new square; swapping these lines would leave the piece's id on both squares.
		rule.set(pcs[id].x, pcs[id].y, -1);	//clear current pos
		setPosition(id, row, col, idTarget >= 0);
		rule.set(pcs[id].x, pcs[id].y, id);
		addCurrentHash();
		return true;
	}

	/// <summary>
	/// Off-board slots depend on k, the number of same-side pieces already captured. The bSide true
	/// side stacks at row -1-k%4, column 8+k/4; the other side at row MAXROW+1+k%4, column -1-k/4.
	/// For example, k = 5 on the true side gives row -2, column 9. Capturing an already captured
	/// piece does nothing.
	/// </summary>
	private void setCapture(int id)
	{
		if(pcs[id].bCaptured)
			return;
		
		nLastCaptureTurn = rule.nTurn;
		int k = 0;
		foreach(piece pc in pcs)
			if(pcs[id].bSide == pc.bSide && pc.bCaptured)
				k++;
		pcs[id].bCaptured = true;
		rule.set(pcs[id].x, pcs[id].y, -1);
		if( pcs[id].bSide)	
			setPosition(id, -1 - k % 4, 8 + k / 4,false);
		else
			setPosition(id, rule.MAXROW + 1 + k % 4, -1 - k / 4,false);
	}

	/// <summary>
	/// Grid points map linearly onto the corners at height 0.3. Off-board rows are pushed half a
	/// step further outward and put at height 0. For example, with MAXROW 7, x = -2 lies 2.5 steps
	/// left of LT.x.
	/// </summary>
	private Vector3 RecalcPosition(int id)
	{
		Vector3 position	= new Vector3(LT.x + (RT.x - LT.x) * pcs[id].x / (rule.MAXROW),0.3f,
		                                 LB.z + (RT.z- RB.z) * pcs[id].y / rule.MAXCOL);
		if(pcs[id].x < 0 || pcs[id].x > rule.MAXROW)
		{	position.x += (RT.x - LT.x) * 0.5f * Mathf.Sign(pcs[id].x) / rule.MAXROW;
			position.y = 0;
		}
		return position;
	}
	//이동애니메이션 or reloading
	private void setPosition(int id, float row, float col, bool bCaptureMove = false)
	{
		pcs[id].x = (int)row;
		pcs[id].y = (int)col;
		pcs[id].nLastMovedTurn = rule.nTurn;
		pcs[id].nMoveCount++;

		//모델 오브젝트가 Clone되기 이전이면 return
		if(goPieces[id] == null)
			return;
		
		Vector3 dst = RecalcPosition(id);

		if(recovery == null)
		{
			if(pcs[id].bCaptured)
			{	//이동이 끝난 뒤 딱 한번 보여준다.
				arrayMotion.Add(new Motion(id, goPieces[id].transform.localPosition, dst, false, MOTION_TIME));
			}
			else
				arrayMotion.Add(new Motion(id, goPieces[id].transform.localPosition, dst, bCaptureMove));
		}
		else
		{
			goPieces[id].transform.localPosition = dst;
			if(pcs[id].bCaptured)
				goPieces[id].SetActive(false);
		}
	}

	/// <summary>
	/// Swaps two pieces' squares and updates the map for both; OnSetup uses it for the opening
	/// formation choices.
	/// </summary>
	private void Reposition(int id1, int id2)
	{
		int pos_x = pcs[id1].x, pos_y = pcs[id1].y;
		setPosition(id1, pcs[id2].x, pcs[id2].y, false);
		rule.set(pcs[id2].x, pcs[id2].y, id1);
		setPosition(id2, pos_x, pos_y,false);
		rule.set(pos_x, pos_y, id2);
	}

	/// <summary>
	/// In a live game only the clock of the side to move runs, and the opponent's clock value is
	/// kept in nValidLT as the basis for later estimates. After the game, both clocks stop.
	/// </summary>
	private void CheckScene()
	{
		bool bLocal = IsLocalGame(), bConnected = IsConnected();
		if( bLocal || bConnected )
		{
			if( csGame.nGameRID == 0 )
			{	//관전/에러/짝패배.
				WhiteClock.Enable(false);
				BlackClock.Enable(false);
			}
			else
			{	//대전준비중(!=WAIT)---대전중(!=WAIT)
				WhiteClock.Enable( GetPlayerSide());
				BlackClock.Enable(!GetPlayerSide());

				//남은 시간 복구부분
				if(WhiteClock.RID == csSideInfo.GetMainPlayer().RID)
					nValidLT = BlackClock.Get();
				else
					nValidLT = WhiteClock.Get();
			}
			CheckView();
		}
	}

	private bool IsMyKingAlive(bool bWhiteCho)
	{
		return !get(bWhiteCho ? 31 : 15).bCaptured;
	}

	/// <summary>
	/// Runs once per turn change. Replays and games without a side to move only show an
	/// informational message. Otherwise it shows setup dialogs, then ends the game on a captured
	/// king, checkmate, repetition, no legal move, idle turns or insufficient material. These
	/// checks run in that order, and the first match returns.
	/// </summary>
	private void OnNextTurn() //(게임중일때)턴이 넘어갔을 때
	{	//DLG_WAIT_TIMEOUTCONFIRM Dialog를 제거함.
		CancelDialog(DLG_TYPE.DLG_WAIT_TIMEOUTCONFIRM);

		// The alert concerns the side that just moved: its king is still attacked.
		if( csOption.bCheckAlarm && rule.isKingAttacked(!GetPlayerSide()) )
			csGame.ShortMsgQue.Enqueue( new csAlarmMessage(csText.get(csText.Type.INFO_CHECKALARM_OFF),
			                                               csGame.theGame.sndIncoming));

		//바로 사망 이벤트인 케이스로 분리(한수에 왕2개 잡히고 끝나는 경우)
		if( GetPlayerType() == PLAYER_TYPE.NONE || IsReplay() )
		{
			csText.Type msg = csText.Type.NONE;
			if (rule.isCheckmated(GetPlayerSide()))
				msg = csText.Type.INFO_CHECKMATE;
			if( msg == csText.Type.NONE)
				if( !rule.isThereAvailableMove( GetPlayerSide()))
					msg = csText.Type.INFO_STALEMATE_NOMOVE;
			if( msg == csText.Type.NONE)
				if( IsStalemate())
					msg = csText.Type.INFO_STALEMATE_REPEAT;
			if( msg == csText.Type.NONE)
				if( nLastCaptureTurn + 50 <= rule.nTurn )
					msg = csText.Type.INFO_STALEMATE_IDLE;
			if( msg == csText.Type.NONE)
				if( !IsPossibleCheckMate() )
					msg = csText.Type.INFO_STALEMATE_IMPOSSIBLE;
			if( msg != csText.Type.NONE)
			{	//허무하게 끝나버리거나 허무하게 한쪽이 장수하는 이벤트.
				string strMsg = string.Format(csText.get(msg), GetPlayerSideName());
				if( msg == csText.Type.INFO_CHECKMATE )
					strMsg = csText.get(GetPlayerSide()? csText.Type.DLG_HANWIN : csText.Type.DLG_CHOWIN) + strMsg;
				csGame.ShortMsgQue.Enqueue( new csAlarmMessage(strMsg, csGame.theGame.sndAccepted));
			}
			return;
		}

		CheckScene();
		// Negative turns exist only on the MAXCOL 9 board: turn -2 asks the bSide false side for
		// its formation, then -1 asks the true side. Only the side to move gets the choice; the
		// other sees a wait dialog.
		if( rule.MAXCOL == 9)
			switch(rule.nTurn)	//rule.isReconnectPass가 적용되는 기물의 위치
		{
			case -1:	CreateDialog(GetPlayerType()==PLAYER_TYPE.LOCAL?DLG_TYPE.DLG_CHO_SETUP:DLG_TYPE.DLG_WAIT_SETUP);	break;
			case -2:	CreateDialog(GetPlayerType()==PLAYER_TYPE.LOCAL?DLG_TYPE.DLG_HAN_SETUP:DLG_TYPE.DLG_WAIT_SETUP);	break;
		}

		if( rule.nRuleVersion >= 2 )
		{
			if( !IsMyKingAlive( GetPlayerSide() ) )
			{
				ReportGameResult(!GetPlayerSide(), QUIT_TYPE.CHECKMATE);
				return;
			}
		}

		// Checkmate is tested only when the side that just moved does not have its own king under
		// attack, or under rule version 0.
		if(rule.nRuleVersion == 0 || !rule.isKingAttacked(!GetPlayerSide()) )
			if (rule.isCheckmated(GetPlayerSide()))
			{
				ReportGameResult(!GetPlayerSide(), QUIT_TYPE.CHECKMATE);
				return;
			}
		if( rule.nRuleVersion >= 3 && rule.isKingAttacked(!GetPlayerSide()) )		//상대방이 체크 상태.
			return;		//방금 체크를 부른 상황이므로 체크메이트를 검사할 필요가 없다.

		if( rule.bVersion2Rule )
			if( IsStalemate())
			{	// Draw by stalemate;
				ReportGameResult(GetDominentSide(), QUIT_TYPE.STALEMATE_REPEAT);
				return;
			}
		if( rule.bVersion2Rule )
			if( !rule.isThereAvailableMove( GetPlayerSide()))
			{	//모든 피스가 막혀 있다면 draw by stalemate
				ReportGameResult(GetDominentSide(), QUIT_TYPE.STALEMATE_NOMOVE);
				return;
			}

		// The idle rule needs the side to move to have a score of 30 or less and 50 turns without
		// a capture. The side with the higher score wins by score, and a tie gives it to the bSide
		// false side.
		if( rule.getNormalScore(GetPlayerSide()) <= 30 )
			if( nLastCaptureTurn + 50 <= rule.nTurn )
			{
				ReportGameResult(GetDominentSide(), QUIT_TYPE.STALEMATE_IDLE);
				return;
			}

		if( rule.nRuleVersion >= 5)
			if( !IsPossibleCheckMate())
			{	//최소한의 주력으로만 결판낼 수 없다면
				ReportGameResult(GetDominentSide(), QUIT_TYPE.STALEMATE_IMPOSSIBLE);
				return;
			}
	}

	/// <summary>
	/// If both sides score above 1, mate is assumed possible; otherwise mate is possible if either
	/// side still has sufficient material by the rule's test.
	/// </summary>
	private bool IsPossibleCheckMate()
	{	//기물이 3.0 이하인 상황에서, 체크메이트를 만들 가능성이 없는가?
		if( rule.getNormalScore(true) > 1 && rule.getNormalScore(false) > 1)
			return true;
		return rule.hasSuffientMaterial(true) || rule.hasSuffientMaterial(false);
	}

	/// <summary>
	/// DLG_ALL closes every dialog. A specific type closes only the top dialog, and only if it
	/// matches; a match deeper in the stack stays open.
	/// </summary>
	public void CancelDialog(DLG_TYPE type = DLG_TYPE.DLG_ALL)
	{
		csGame.theGame.ShowWait(false);
		if( popup.Count > 0)
		{	
			if(type == DLG_TYPE.DLG_ALL)	//모두 종료
			{
				while(popup.Count>0)
					Destroy((GameObject)popup.Pop());
			}
			else
			{
				if(((GameObject)popup.Peek()).GetComponent<csDialog>().nDlgID == (int)type)
					Destroy((GameObject)popup.Pop());
			}
		}
	}

	public bool IsShown(DLG_TYPE type = DLG_TYPE.DLG_ALL)
	{
		foreach(GameObject goDialog in popup)
			if(goDialog.GetComponent<csDialog>().nDlgID == (int)type)
				return true;
		return false;
	}

	//착수금지, 체크메이트 시 딩동 해줌
	private void CreateDialog(DLG_TYPE type, csText.Type info = csText.Type.NONE, int nParam = 0)
	{
		string[] strArray = null;
		bool bIgnoreResult = false;
		int nTimeout = 0;
		CancelDialog(DLG_TYPE.DLG_ALL);
		switch(type)	//반드시 메시지 리스트 순서의 첫번째는 다이얼로그 캡션이여야 한다.
		{//버튼의 순서는 아래와 같이 한 인덱스로(7시)부터 반시계로 구해짐. 첫번째 아이템은 캡션이다.
			case DLG_TYPE.DLG_CHO_SETUP:		//ChoWon     Reposition
				strArray = new string[] { csText.get(csText.Type.DLG_REPOSITION_CHO), csText.get(csText.Type.DLG_REPOSITION_MSMS)
											, csText.get(csText.Type.DLG_REPOSITION_MSSM), csText.get(csText.Type.DLG_REPOSITION_SMMS)
											, csText.get(csText.Type.DLG_REPOSITION_SMSM) };
				break;
			case DLG_TYPE.DLG_HAN_SETUP:		//HanWon     Reposition
				strArray = new string[] { csText.get(csText.Type.DLG_REPOSITION_HAN), csText.get(csText.Type.DLG_REPOSITION_MSMS)
											, csText.get(csText.Type.DLG_REPOSITION_MSSM), csText.get(csText.Type.DLG_REPOSITION_SMMS)
											, csText.get(csText.Type.DLG_REPOSITION_SMSM) };
				if(typeWhite == PLAYER_TYPE.LOCAL && typeBlack == PLAYER_TYPE.LOCAL)
					bIgnoreResult = true;	//한대방일 경우 ChoWon의 선택결과를 무시한다.
				break;
			case DLG_TYPE.DLG_LOCALQUIT_REGAME:	//Confirm Exit								Exit Restart
				strArray = new string[] { csText.get(csText.Type.DLG_CONFIRM), csText.get(csText.Type.DLG_EXIT)
											, csText.get(csText.Type.DLG_RESTART), csText.get(csText.Type.DLG_RESUME)};
				break;
			case DLG_TYPE.DLG_NETQUIT_GIVEUP:		//Confirm Exit or Giveup			give up(first) exit(after firstturn)
				strArray = new string[] { csText.get(csText.Type.DLG_CONFIRM), csText.get(csText.Type.DLG_GIVE_UP)
											, csText.get(csText.Type.DLG_RESUME)};
				// Before turn 4 the first button reads Exit instead of Give up, matching
				// OnDlgReturn, which quits without a recorded loss in that case.
				if( rule.nTurn < 4 )
					strArray[1] = csText.get(csText.Type.DLG_EXIT);
				break;
			case DLG_TYPE.DLG_EXIT	://Exit
				strArray = new string[] { csText.get(csText.Type.DLG_EXIT_GAME), csText.get(csText.Type.DLG_EXIT), csText.get(csText.Type.CANCEL)};
				break;
			case DLG_TYPE.DLG_WAIT_ENTER:		//I'am first player, wait for opponent enter
				nTimeout = 30;
				strArray = new string[] { csText.get(csText.Type.DLG_WAIT_ENTER) };
				break;
			case DLG_TYPE.DLG_WAIT_TIMEOUTCONFIRM:	//Opponent timeout confirmation(wait 5 seconds)
				nTimeout = 5;
				strArray = new string[] { csGame.infoTexts[7] };
				break;
			case DLG_TYPE.DLG_WAIT_SETUP:
				strArray = new string[] { csText.get(csText.Type.DLG_WAIT_REPOSITION)};
				break;
			case DLG_TYPE.DLG_CONFIRM_GIVEUP:	//Confirm give up or not
				strArray = new string[] { csText.get(csText.Type.DLG_GIVE_UP_CONFIRM), csText.get(csText.Type.DLG_GIVE_UP)
											, csText.get(csText.Type.DLG_RESUME)};
				break;
			case DLG_TYPE.DLG_CHOWIN:		//ctype result dialog
				strArray = new string[] { csText.get(csText.Type.DLG_CHOWIN), csText.get(csText.Type.OK)};
				nTimeout=30;
				break;
			case DLG_TYPE.DLG_CHOWIN_BYSCORE:	//ctype result dialog
				strArray = new string[] { csText.get(csText.Type.DLG_CHOWIN_BYSCORE), csText.get(csText.Type.OK)};
				nTimeout=30;
				break;
			case DLG_TYPE.DLG_HANWIN:	//htype result dialog
				strArray = new string[] { csText.get(csText.Type.DLG_HANWIN), csText.get(csText.Type.OK)};
				nTimeout=30;
				break;
			case DLG_TYPE.DLG_HANWIN_BYSCORE:	//htype result dialog
				strArray = new string[] { csText.get(csText.Type.DLG_HANWIN_BYSCORE), csText.get(csText.Type.OK)};
				nTimeout=30;
				break;
			case DLG_TYPE.DLG_DISCONNECT_OPPONENT:	//Opponent Disconnecter onExit, WaitConfirm
				nTimeout = 30;
				// Each opponent disconnect counts up; from the third one on, the dialog offers a
				// ban button.
				nAnnoying ++;	//bad user
				if( nAnnoying >= 3)		//블록 가능
					strArray = new string[] {csText.get(csText.Type.DLG_OPPONENT_DISCONNECT), csText.get(csText.Type.DLG_BAN_OPPONENT)};
				else
					strArray = new string[] {csText.get(csText.Type.DLG_OPPONENT_DISCONNECT)};
				break;
			case DLG_TYPE.DLG_DRAWGAME:	//draw result dialog
				strArray = new string[] { csText.get(csText.Type.DLG_DRAW), csText.get(csText.Type.OK)};
				nTimeout=30;
				break;
			case DLG_TYPE.DLG_NOGAME:	//no result dialog
				strArray = new string[] { csText.get(csText.Type.DLG_NOGAME), csText.get(csText.Type.DLG_EXIT) };
				break;
			case DLG_TYPE.DLG_PROMOTION:	//promotion dialog
				strArray = new string[] { csText.get(csText.Type.DLG_CHESS_PROMOTION),
											csText.get(csText.Type.DLG_CHESS_QUEEN), csText.get(csText.Type.DLG_CHESS_ROOK),
											csText.get(csText.Type.DLG_CHESS_BISHOP), csText.get(csText.Type.DLG_CHESS_KNIGHT)	};
				break;
			case DLG_TYPE.DLG_SIMPLEWAIT:	//Network Wait
				strArray = new string[] { csText.get(csText.Type.GP_MATCH_STARTING) + "\n\n" };
				nTimeout = -1;
				break;
			case DLG_TYPE.DLG_REQ_ANSWER:	//답장없나질문
				nTimeout = 15;
				strArray = new string[] {csText.get(csText.Type.DLG_ASKANSWER), csText.get(csText.Type.DLG_RESUME)};
				break;
			case DLG_TYPE.DLG_WAIT_ANSWER:	//답장없나 응답대기중
				nTimeout = 30;
				strArray = new string[] {csText.get(csText.Type.DLG_WAITANSWER)};
				break;
			case DLG_TYPE.DLG_SIMPLECONFIRM:
				strArray = new string[] {"", csText.get(csText.Type.OK)};
				break;
			case DLG_TYPE.DLG_REQ_REGAME:	//재도전 요청
				strArray = new string[] { csText.get(csText.Type.REGAME_REQUESTED), csText.get(csText.Type.CANCEL),
											csText.get(csText.Type.DLG_RESTART)};
				nTimeout = 10;
				break;
			case DLG_TYPE.DLG_DRAW_SUGGESTED:
				strArray = new string[] { csText.get(csText.Type.DRAW_SUGGESTED), csText.get(csText.Type.CANCEL), csText.get(csText.Type.OK) };
				nTimeout = 10;
				break;
			case DLG_TYPE.DLG_DRAW_SUGGEST:
				strArray = new string[] { csText.get(csText.Type.DRAW_SUGGEST), csText.get(csText.Type.CANCEL), csText.get(csText.Type.OK) };
				break;
			case DLG_TYPE.DLG_NETQUIT_REGAME:
				strArray = new string[] { csText.get(csText.Type.DLG_EXIT_GAME), csText.get(csText.Type.DLG_EXIT),
											csText.get(csText.Type.DLG_RESTART), csText.get(csText.Type.CANCEL)};
				break;
			case DLG_TYPE.DLG_WAIT4RESPONSE:	//재도전 요청 답변 대기
				strArray = new string[] { csText.get(csText.Type.REGAME_WAIT4RESPONSE), csText.get(csText.Type.CANCEL)};
				nTimeout = -1;
				break;
		}
		csGame.SetFullFrameRate(Mathf.Max(3, nTimeout));//윈도우에서 progress disappear 방지

		if(strArray != null)
		{
			// An info text is formatted with the name of the side to move and appended to the
			// caption.
			if(info != csText.Type.NONE)
				strArray[0] += string.Format( csText.get(info),GetPlayerSideName() );

			GameObject goDialog = csDialog.Create((int)type, strArray, this, FindUIPosition(uiCamera, 0, 0, (-5 + popup.Count)), bIgnoreResult, nTimeout);
			goDialog.GetComponent<csDialog>().nParam = nParam;
			popup.Push(goDialog);
		}
	}

	/// <summary>
	/// Replay buttons 10-16 reset the auto-replay timer. 10 rewinds, 11 and 12 step one turn, 13
	/// and 14 step ten turns, 15 toggles auto replay and 16 changes its delay. 100 asks a silent
	/// opponent to answer, 101 suggests a draw, 200 opens the forum page for this replay, and 999
	/// opens the quit dialog for the current mode.
	/// </summary>
	public override void OnClick(csButton button)	//UI button only
	{	if( 10 <= button.buttonID && button.buttonID < 17)
			tLastReplay = Time.time;

		switch(button.buttonID)
		{	
			case 10: 	ReplayRewind();		UpdateMoveCount();	break;
			case 11:	ReplayBackward();	UpdateMoveCount();	break;
			case 12:	ReplayForward();	UpdateMoveCount();	break;
			case 13:
				for(int i=0;i<10;i++)	ReplayBackward();
				UpdateMoveCount();
				break;
			case 14:
				for(int i=0;i<10;i++)	ReplayForward();
				UpdateMoveCount();
				break;
			case 15:
				bAutoReplay = !bAutoReplay;
				break;
			case 16:
				tLastReplay = Time.time;
				// Integer halving makes the delay cycle 1, 10, 5, 2, 1 seconds.
				if(tReplayDelay == 1)
					tReplayDelay = 10;	//1, 10, 5, 2.5, 1.25
				else
					tReplayDelay = tReplayDelay /2;
				break;
			case 100:
				if( csBoard.theBoard.rule.nRuleVersion >= 8 && GetPlayerType() == PLAYER_TYPE.REMOTE)
					ReportQueryAnswer();
				break;
			case 101:
				CreateDialog(DLG_TYPE.DLG_DRAW_SUGGEST);
				break;
			case 200:	//forum
			{	if( IsReplay() )
				{
					//first:0 - viewisselected, 3 - type
					string url = "https://forum.example/MobileBBS/Login.asp?param=";
					string q;
					string sScore = "(#" + csGame.my.RID + ")" + csGame.myOrgName;
					if( csGame.my.RID == playerWhite.RID )	sScore = "♔ " + playerWhite.Name;
					if( csGame.my.RID == playerBlack.RID )	sScore = "♚ " + playerBlack.Name;
					q = "2\b" + csDlgRecordList.idLastReplayed + "\b" + csGame.my.RID
						+ "\b" + sScore + "\b" + csLocale.getLanguage();
					csGameHelper.OpenBrowser(url + csTextFile.StringToBase64URLSafe(q),
					                         new Rect(0, 0, Screen.width*0.9f, Screen.height*0.9f) );
				}
			}	break;
			case 999:
			{	DLG_TYPE type;
				if(IsMiddleOfNetworkGame() )
					type = DLG_TYPE.DLG_NETQUIT_GIVEUP;
				else if(IsLocalGame() )
					type = DLG_TYPE.DLG_LOCALQUIT_REGAME;
				else if(IsReplay() )
					type = DLG_TYPE.DLG_EXIT;
				else
					type = DLG_TYPE.DLG_NETQUIT_REGAME;
				CreateDialog(type);
			}	break;
		}
	}

	/// <summary>
	/// Handles a closed dialog. It returns false only when leaving the scene, so the caller shows
	/// no next popup.
	/// </summary>
	public override bool OnDlgReturn(csDialog dialog)		//dialog escape = -1
	{
		popup.Pop();	//해당 dialog 제거
		switch((DLG_TYPE)dialog.nDlgID)
		{	case DLG_TYPE.DLG_LOCALQUIT_REGAME:
			switch(dialog.nResult)
			{	case 0: Return2MainMenu(); return false;
				case 1: resetBoard(); break;
				case 2: break;
			}	break;
			case DLG_TYPE.DLG_NETQUIT_GIVEUP:
				switch(dialog.nResult)
				{	case 0:
					if( rule.nTurn < 4 )
					{
						QuitGame(QUIT_TYPE.GIVEUP);
						QuitGame(QUIT_TYPE.ENDGAME);
						Return2MainMenu();
					}
					else
						CreateDialog(DLG_TYPE.DLG_CONFIRM_GIVEUP);
					break;
					case 1: break;
				}
				break;
			case DLG_TYPE.DLG_CONFIRM_GIVEUP:
				switch(dialog.nResult)
				{	case 0: QuitGame(QUIT_TYPE.GIVEUP); break;
					case 1: break;
				}
			break;
			case DLG_TYPE.DLG_WAIT_ENTER:
				// The enter-wait and timeout-confirm dialogs record a result with !bUpsideDown, so
				// the device owner's side is declared the winner; a game before turn 4 becomes a
				// no-game.
				ReportGameResult(!bUpsideDown, QUIT_TYPE.NO_GAME);
				break;
			case DLG_TYPE.DLG_WAIT_TIMEOUTCONFIRM:
				ReportGameResult(!bUpsideDown, QUIT_TYPE.TIMEOUT);
				break;
			case DLG_TYPE.DLG_DISCONNECT_OPPONENT:
				ReportGameResult(!bUpsideDown, QUIT_TYPE.GIVEUP);
				break;
			case DLG_TYPE.DLG_CHO_SETUP:
			case DLG_TYPE.DLG_HAN_SETUP:
				ReportSetup(dialog.nDlgID, dialog.nResult);
				break;
			case DLG_TYPE.DLG_EXIT:		case DLG_TYPE.DLG_NOGAME:
				if(dialog.nResult == 0)
				{
					QuitGame(QUIT_TYPE.ENDGAME);
					Return2MainMenu();
				}
				break;
			case DLG_TYPE.DLG_CHOWIN: case DLG_TYPE.DLG_HANWIN:
			case DLG_TYPE.DLG_CHOWIN_BYSCORE: case DLG_TYPE.DLG_HANWIN_BYSCORE:
			case DLG_TYPE.DLG_DRAWGAME:
				break;
			case DLG_TYPE.DLG_PROMOTION:
				// The promotion cannot be skipped: escaping reopens the same dialog for the same
				// pawn.
				if(dialog.nResult < 0)	//escaped: the pawn still has to be promoted
				{	CreateDialog(DLG_TYPE.DLG_PROMOTION, csText.Type.NONE, dialog.nParam);
					break;
				}
				// Buttons are ordered queen, rook, bishop, knight, so result 0-3 adds 0x000-0x300
				// to UT_QUEEN. For example, result 2 gives UT_QUEEN + 0x200. The side bit comes
				// from the pawn's index half.
				ReportPromotion(dialog.nParam,
				                csRuleC.UT_QUEEN + (dialog.nResult << 8)
				                + (dialog.nParam < 16? 0x0000: UT_WHITECHO));
				break;
			case DLG_TYPE.DLG_WAIT_ANSWER:
				// If the opponent still has not answered when the wait dialog times out, a give-up
				// is sent on the opponent's behalf and the local side wins.
				if( dialog.nResult == -1 && !bOpponentAnswered) //timeout
				{
					csGame.net.Talk((int)MSG_TYPE.QUIT, GetOpponent().RID, (int)QUIT_TYPE.GIVEUP);
					ReportGameResult(!bUpsideDown, QUIT_TYPE.GIVEUP);
				}
				break;
			case DLG_TYPE.DLG_REQ_ANSWER:
				if( dialog.nResult == -1)	//timeout
					QuitGame(QUIT_TYPE.GIVEUP);
				else
					ReportAnswer();
				break;
			case DLG_TYPE.DLG_REQ_REGAME:
				// Result 1 is the Restart button, which accepts; anything else declines.
				csGame.net.Talk((int)MSG_TYPE.AckReGame, dialog.nResult==1 ? (int)RESPONSE.OK:(int)RESPONSE.No, 0);
				if(dialog.nResult == 1)
					CreateDialog(DLG_TYPE.DLG_SIMPLEWAIT);
				break;
			case DLG_TYPE.DLG_DRAW_SUGGEST:
				if(dialog.nResult == 1)
					RequestDraw();
				break;
			case DLG_TYPE.DLG_DRAW_SUGGESTED:
				if(dialog.nResult == 1)
				{
					OnAckDraw(RESPONSE.OK);
					csGame.net.Talk((int)MSG_TYPE.AckDraw, (int)RESPONSE.OK);
				}
				else
					csGame.net.Talk((int)MSG_TYPE.AckDraw, (int)RESPONSE.No);
				break;
			case DLG_TYPE.DLG_NETQUIT_REGAME:
				switch(dialog.nResult)
				{	case 0:
						QuitGame(QUIT_TYPE.ENDGAME);
						Return2MainMenu(); return false;
					case 1:
						RequestRegame();
						break;
				}
				break;
		}
		return true;	//Next popup
	}
	
	/// <summary>
	/// Cleans up the real-time match, if any, before leaving the scene.
	/// </summary>
	private void Return2MainMenu()
	{
		if( csRealTimeManager.Instance != null)
			csRealTimeManager.Instance.CleanUp();
		csGame.ReturnLevelWithADs();
	}

	/// <summary>
	/// Rebuilds the board by replaying a saved log. Entries are split on '|', and the FORMATION and
	/// PROMOTION words are turned into the SPECIAL_MOVE codes -1 and -2. Every entry is applied,
	/// then the clocks are restored. Callers keep recovery non-null during this call, so nothing is
	/// animated. In replay mode the board is rewound again, so viewing starts at move 0.
	/// </summary>
	public void OnRecoverGame(BoardBackup bk, bool bRecovery = true)//Awake()에서 복구정보를 보낼 때 RecoveryMode true
	{
		ReplayMoves = null;
		nReplayMove = 0;
		nReplayTotalMove = 0;

		if (bk.strLog != null)		//recovery는 애니메이션을 생략한다.
		{
			bk.strLog = bk.strLog.Replace("FORMATION", "-1");
			bk.strLog = bk.strLog.Replace("PROMOTION", "-2");
			ReplayMoves = bk.strLog.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
			ReplayBackup = (string[])ReplayMoves.Clone();
			nReplayTotalMove = ReplayMoves.Length;
		}
		resetBoard();
		ReplayRewind();
		if(ReplayMoves != null)
			while(ReplayForward()) ;
		AdjustPosition();
		// The turn after the full log is remembered as the replay's total.
		nOrgReplayTotalTurn = rule.nTurn;

		bIgnoreRecalcTime = false;
		OnRecalcLeftTime(playerWhite.RID, bk.LT1);
		OnRecalcLeftTime(playerBlack.RID, bk.LT2);

		if(bRecovery)
		{
			CancelDialog(DLG_TYPE.DLG_ALL);
			OnViewChange(csOption.bTopView);
		}

		if(IsReplay())
		{
			ReplayRewind();
			WhiteClock.Enable(false);
			BlackClock.Enable(false);
			UpdateMoveCount();
		}
		csGame.theGame.ShowWait(false);
		CancelDialog(DLG_TYPE.DLG_ALL);
	}

	/// <summary>
	/// Resets the board and restores the original log, discarding any moves played into the replay.
	/// </summary>
	public void ReplayRewind()		//////////////////////////// Replay Control /////
	{
		resetBoard();
		nReplayMove = 0;
		reloadReplay();
	}

	private void reloadReplay()
	{
		nModifiedMoveStart = -1;
		bModified = false;
		nReplayTotalTurn = nOrgReplayTotalTurn;
		if(ReplayBackup != null)
		{
			ReplayMoves = (string[])ReplayBackup.Clone();
			nReplayTotalMove = ReplayMoves.Length;
		}
		else
		{
			ReplayMoves = null;
			nReplayTotalMove = 0;
		}
	}

	/// <summary>
	/// Applies log entries until the turn number changes, so a move followed by its PROMOTION entry
	/// counts as one step. Missing fields parse as 0. If the log ends while the turn is unchanged,
	/// TurnOver is forced. It returns whether entries remain, which OnRecoverGame loops on.
	/// </summary>
	public bool ReplayForward()
	{
		if(nReplayMove >= nReplayTotalMove)
			return false;
			
		int[] nums = new int[3];
		int ori_turn = rule.nTurn;
		AdjustPosition();
		do
		{
			if(nReplayMove >= nReplayTotalMove)
			{
				TurnOver();
				return true;	//Maybe game ended.
			}
			string[] param = ReplayMoves[nReplayMove].Split(',');
			for(int i=0;i<3 ;i++)
				nums[i] = param != null && i < param.Length ? int.Parse(param[i]) : 0;
		
			switch ((SPECIAL_MOVE)nums[0])
			{
				case SPECIAL_MOVE.FORMATION:
					OnSetup(nums[1], nums[2]);
					break;
				case SPECIAL_MOVE.PROMOTION:
					OnPromotion(nums[1], nums[2]);
					break;
				default:
					completeMove(nums[0], nums[1], nums[2]);
					break;
			}
			nReplayMove++;
		} while (rule.nTurn == ori_turn);
		return nReplayMove < nReplayTotalMove;
	}

	/// <summary>
	/// Walks back over entries until the turn drops. Only an ordinary move entry lowers it by one,
	/// so one snapshot of pcs and of the rule is popped per call. Stepping back to the start of a
	/// changed branch restores the original log.
	/// </summary>
	public bool ReplayBackward()
	{
		if(nReplayMove <= 0)
			return false;

		int[] nums = new int[3];
		int ori_turn = rule.nTurn;
		do
		{
			nReplayMove--;
			string[] param = ReplayMoves[nReplayMove].Split(',');
			for(int i=0;i<3 ;i++)
				nums[i] = param != null && i < param.Length ? int.Parse(param[i]) : 0;
			switch ((SPECIAL_MOVE)nums[0])
			{
				case SPECIAL_MOVE.FORMATION: //턴이 변하지 않는 경우
					break;
				case SPECIAL_MOVE.PROMOTION: //턴이 변하지 않는 경우.
					break;
				default:
					rule.nTurn--; //보드를 돌려서 턴이 하나씩 증감되는 형태이다.
					break;
			}
		} while (rule.nTurn == ori_turn);
		pop();
		rule.pop();
		AdjustPosition();
		if(nReplayMove == nModifiedMoveStart)		//수정 모드인 경우.
			reloadReplay();
		return nReplayMove > 0;
	}

	/// <summary>
	/// Shows the turn against the replay's total turn, red once the replay has been changed.
	/// </summary>
	public void UpdateMoveCount()
	{
		mtMoveCounter.SetColor(bModified ? Color.red:Color.white);
		mtMoveCounter.UpdateText(string.Format("{0:D}/{1:D}",rule.nTurn,nReplayTotalTurn), 0 ,0);
	}

	/// <summary>
	/// Searches the newest motions first, so a piece with several queued moves reports its final
	/// destination.
	/// </summary>
	private Motion GetLastMove(int id)
	{	//가장 최근의 움직임 정보
		foreach(Motion m in arrayMotion.ToArray().Reverse<object>())
			if(m.id == id)
				return m;
		return null;
	}

	/// <summary>
	/// Makes the scene match pcs after a jump through the log: it recreates models whose kind or
	/// side changed, such as after undoing a promotion, and animates pieces whose position differs
	/// by more than half a step.
	/// </summary>
	private void AdjustPosition()
	{
		int recent = -1;
	Vector3 pos, last;
	
		for(int i=0;i<32;i++)
		{
			// The last-move marker goes to an uncaptured piece moved on the previous turn; if
			// several qualify, the highest index wins.
			if(rule.nTurn > 0 && pcs[i].nLastMovedTurn == rule.nTurn-1 && !pcs[i].bCaptured)
				recent = i;

			pos = RecalcPosition(i);

			//기물의 형태가 보정되어 있지 않으면 보정함
			string format = rule.getSideString(pcs[i].bSide) + ((pcs[i].nType >> 8 & 7) - 1);
			if(goPieces[i] == null || !goPieces[i].name.StartsWith(format))
				ReCreatePiece(i);

			Motion last_move = GetLastMove(i);
			last =(last_move == null)? goPieces[i].transform.localPosition : last_move.dst;

			// The threshold is half a step. With a width of 8 and MAXROW 7 it is about 0.57, so
			// pieces already at their point, or already flying there, are left alone.
			if(Vector3.Distance(pos , last) > (RT.x - LT.x) * 0.5f / rule.MAXROW)
				arrayMotion.Add(new Motion(i, goPieces[i].transform.localPosition, pos, false));
		}
		ClearGameObject(ref lastMoved);

		if( recent != -1 )
			showGameObject(pcs[recent].x, pcs[recent].y, ref lastMoved,pfLastMoved, 0.35f);
		idLastMoved = recent;

		ClearFocus(false);
	}
	
	/// <summary>
	/// Only in replay mode. A move equal to the next recorded entry just advances through the log.
	/// A different move marks where the branch starts, overwrites that entry, grows the array by
	/// one if needed, and makes this move the new end of the log.
	/// </summary>
	private void UpdateReplay(string strMove)
	{
		if(!IsReplay())	return;

		if(nModifiedMoveStart == -1)
		{
			if( ReplayMoves != null 		//대체된 무브 백업 배열보다 리플 턴이 앞서있다.
			   	&& ReplayMoves.Length > nReplayMove && ReplayMoves[nReplayMove] == strMove)	//이전과 동일한 무브
			{
				nReplayMove ++;
				UpdateMoveCount();
				return;	
			}
			else
				nModifiedMoveStart = nReplayMove;
		}

		bModified = true;
		if(ReplayMoves == null || ReplayMoves.Length <= nReplayMove)
		{
			string[] tmp = new string[nReplayMove + 1];
			if(ReplayMoves != null)		ReplayMoves.CopyTo(tmp, 0);
			ReplayMoves = tmp;
		}
		ReplayMoves[nReplayMove] = strMove;
		nReplayMove++;
		nReplayTotalTurn = rule.nTurn;
		nReplayTotalMove = nReplayMove;
		UpdateMoveCount();
	}

	/// <summary>
	/// bPlayer1Win means the playerWhite side wins. The result type picks the dialog. Before turn 4
	/// every result becomes a no-game. The score update follows, and EndBoard always stops the
	/// game.
	/// </summary>
	private void ReportGameResult(bool bPlayer1Win, QUIT_TYPE type = QUIT_TYPE.NO_DIALOG)
	{
		bool bChoMe = (playerWhite.RID == csGame.my.RID);	//내가 초인지.
		bool bWin = (bPlayer1Win == bChoMe);		//내가 이겼나.
		bool bNoGame = false;
		bool bDraw = false;
		ResultHow mode = ResultHow.NoResult;

		//End of game, shows dialog for result.
		if(rule.nTurn < 4)
		{
			bNoGame = true;
			type = QUIT_TYPE.NO_GAME;
		}

		switch(type)
		{
			case QUIT_TYPE.GIVEUP:
				CreateDialog(bPlayer1Win? DLG_TYPE.DLG_CHOWIN : DLG_TYPE.DLG_HANWIN, csText.Type.INFO_GIVEUP);
				mode = ResultHow.GiveUp;
				break;
			case QUIT_TYPE.CHECKMATE:
				CreateDialog(bPlayer1Win? DLG_TYPE.DLG_CHOWIN : DLG_TYPE.DLG_HANWIN, csText.Type.INFO_CHECKMATE);
				mode = ResultHow.Checkmate;
				break;
			case QUIT_TYPE.TIMEOUT:
				CreateDialog(bPlayer1Win? DLG_TYPE.DLG_CHOWIN : DLG_TYPE.DLG_HANWIN, csText.Type.INFO_TIMEOUT);
				mode = ResultHow.Timeout;
				break;
			case QUIT_TYPE.NO_GAME:
				// Only the device where bWin is true shows the no-game dialog.
				if(bWin)	//연속 불창을 막기 위해 항상 턴을 순서를 번갈아가면서 식별함.
					CreateDialog(DLG_TYPE.DLG_NOGAME);
				bNoGame = true;
				break;
			case QUIT_TYPE.AGREED_DRAW:
				CreateDialog(DLG_TYPE.DLG_DRAWGAME);
				bDraw = true;
				break;
			case QUIT_TYPE.STALEMATE_REPEAT:
				CreateDialog(DLG_TYPE.DLG_DRAWGAME, csText.Type.INFO_STALEMATE_REPEAT);
				bDraw = true;
				break;
			case QUIT_TYPE.STALEMATE_NOMOVE:
				CreateDialog(DLG_TYPE.DLG_DRAWGAME, csText.Type.INFO_STALEMATE_NOMOVE);
				bDraw = true;
				break;
			case QUIT_TYPE.STALEMATE_IMPOSSIBLE:
				if( rule.nRuleVersion >= 6 )
				{	mode = ResultHow.Score;
					CreateDialog(bPlayer1Win? DLG_TYPE.DLG_CHOWIN_BYSCORE : DLG_TYPE.DLG_HANWIN_BYSCORE, csText.Type.INFO_STALEMATE_IMPOSSIBLE);
				}
				else
				{	CreateDialog(DLG_TYPE.DLG_DRAWGAME, csText.Type.INFO_STALEMATE_IMPOSSIBLE);
					bDraw = true;
				}
				break;
			case QUIT_TYPE.STALEMATE_IDLE:
				mode = ResultHow.Score;
				CreateDialog(bPlayer1Win? DLG_TYPE.DLG_CHOWIN_BYSCORE : DLG_TYPE.DLG_HANWIN_BYSCORE, csText.Type.INFO_STALEMATE_IDLE);
				break;
		}
		csGame.bBlockReturnOnDisconnect = true;	//자신이 결과를 이미 보낸 상황에서는 연결 끊김을 표시하지 않음
		// The result is reported only while a game id is set, so a second call after EndBoard
		// sends nothing. The no-game value depends on bWin, private games always report the
		// no-result value, draws report 0, and decided games report 1 or -1 for the white side.
		if( csGame.nGameRID != 0 )				//게임 결과를 밀리지 않음.
		{
			if(bNoGame)
				csGame.theGame.UpdateGameResult(bWin ? 101: 102, ResultHow.NoResult);
			else if(bPrivateGame)
				csGame.theGame.UpdateGameResult(101, ResultHow.NoResult);
			else if(bDraw)
				csGame.theGame.UpdateGameResult(0, ResultHow.NoResult);
			else
			{	//승패판정
				csClock clockme = bChoMe? WhiteClock : BlackClock;
				//기록과 관계 없는 발터지기 판정
				if( type != QUIT_TYPE.GIVEUP && !csOption.bCheckAlarm)
				{
					csAchievement.Open( bWin? csAchievement.Type.Seoul : csAchievement.Type.Tokyo);
				}
				if( bWin && !csOption.bCheckAlarm)
				{
					if(type == QUIT_TYPE.CHECKMATE
					   && rule.getNormalScore(!bChoMe) * 5 <= rule.getNormalScore(bChoMe))
						csAchievement.Open( csAchievement.Type.Athens);
					if(type == QUIT_TYPE.CHECKMATE && rule.nTurn <= 20)
						csAchievement.Open( csAchievement.Type.Istanbul);	//명시안함-20수이내이기면
					if(type == QUIT_TYPE.CHECKMATE && clockme.Get()/16 > 330)
						csAchievement.Open( csAchievement.Type.Easter);
					if(type == QUIT_TYPE.CHECKMATE && clockme.GetCountDown() <= 1)		//타임절턱
						csAchievement.Open( csAchievement.Type.Moscow);	//명시안함-남은시간1초에더지면
					if( type == QUIT_TYPE.CHECKMATE)
					      switch(pcs[idLastMoved].nType & 0x0700)
					      {
					      	case csRuleC.UT_PAWN:	csAchievement.Open( csAchievement.Type.PhnomPenh); break;
					      	case csRuleC.UT_BISHOP:	csAchievement.Open( csAchievement.Type.TajMahal);	break;
					      	case csRuleC.UT_KNIGHT:	csAchievement.Open( csAchievement.Type.Paris);	break;
					      }
					if(type == QUIT_TYPE.STALEMATE_IDLE)	//: 획득조건
						csAchievement.Open( csAchievement.Type.La);	//재미-50수쿠고승리
				}
				csGame.theGame.UpdateGameResult(bPlayer1Win ? 1:-1, mode);
			}

			if(csGame.theGame)
				csGame.theGame.UpdateTurn();
		}

		//Disable Clock and mark as end of game
		EndBoard();
	}

	/// <summary>
	/// Zeroing the game id ends the game everywhere: touches stop in a network game,
	/// IsEndOfNetworkGame becomes true, and ReportGameResult no longer reports scores.
	/// </summary>
	public void EndBoard()
	{
		csGame.nGameRID = 0;
		csGame.SaveUserData();
		
		WhiteClock.Enable(false);
		BlackClock.Enable(false);
	}

	/// <summary>
	/// Keeps the score with a no-result entry and, in a network game, tells the opponent this side
	/// gave up. It does nothing once the game already ended.
	/// </summary>
	public void OnCorrupt()
	{
		if( csGame.nGameRID == 0)			//다른 플레이어가 quit를 보낸 상태.
			return;
		csGame.theGame.UpdateGameResult(101, ResultHow.NoResult);	//Keep score
		if(IsNetworkGame())
			csGame.net.Talk((int)MSG_TYPE.QUIT, csGame.my.RID, (int)QUIT_TYPE.GIVEUP);	//게임 기권을 알려줌.
		EndBoard();
	}

	/// <summary>
	/// Records a FORMATION entry "-1,dialog,result|" with the current left time, sends it, then
	/// applies it locally as the opponent will.
	/// </summary>
	private void ReportSetup(int nDlgID, int nResult)
	{
		if(IsConnected())
		{
			int leftTime = ReportLeftTime();
			string strRecord = ((int)SPECIAL_MOVE.FORMATION) + "," + nDlgID + "," + nResult + "|";
			csGame.theGame.UpdateGameRecord(GetPlayerSide(), strRecord, leftTime);
			csGame.net.Talk((int)MSG_TYPE.FORMATION,nDlgID, nResult);
		}
		OnSetup(nDlgID, nResult);
	}
	/// <summary>
	/// The CHO setup dialog works on indices 16-31, the HAN one on 0-15. Bit 0 swaps pieces 8 and
	/// 10 and bit 1 swaps 7 and 9, both offset by the base. For example, CHO with result 3 swaps 24
	/// with 26 and 23 with 25. Then the turn advances and any wait dialog closes.
	/// </summary>
	public void OnSetup(int nDlgID, int nResult)
	{	int base_index = (nDlgID == (int)DLG_TYPE.DLG_CHO_SETUP) ? 16: 0;
		if( (nResult & 0x01) == 0x01)	Reposition(8 + base_index, 10 + base_index);
		if( (nResult & 0x02) == 0x02)	Reposition(7 + base_index, 9 + base_index);
		TurnOver();			//턴이 돌아간 이벤트를 호출함
		//Wait setup이 동일하게 끝남.
		CancelDialog(DLG_TYPE.DLG_ALL);
	}

	/// <summary>
	/// Unpacks the row from the high 16 bits and the column from the low 16, the inverse of
	/// ReportMove's (row &lt;&lt; 16) + col. Out-of-range, captured or illegal moves are dropped
	/// silently.
	/// </summary>
	public void OnReportMove(int id, int nParam)
	{
		int tx = (nParam >> 16) & 0xFFFF, ty = nParam & 0xFFFF;
		if(!IsPieceIndex(id) || tx > rule.MAXROW || ty > rule.MAXCOL)
			return;
		if(pcs[id].bCaptured || !rule.isValidMove(id, tx, ty))
			return;
		completeMove(id, tx, ty);
	}

	private bool IsPieceIndex(int id)
	{
		return pcs != null && id >= 0 && id < pcs.Length && pcs[id] != null;
	}

	/// <summary>
	/// Starts the mover's clock and logs and sends the move before applying it, so the recorded
	/// left time is taken before the turn passes. bForceEvent lets a replay tap open the promotion
	/// dialog.
	/// </summary>
	private void ReportMove(int id, int row, int col)
	{
		string record = id + "," + row + "," + col;
		if(IsConnected())
		{
			GetPlayerClock().Enable(true);
			int leftTime = ReportLeftTime();
			csGame.theGame.UpdateGameRecord(GetPlayerSide(), record + "|", leftTime);
			csGame.net.Talk((int)MSG_TYPE.MOVE, id, (row << 16) + col);
		}
		completeMove(id, row, col, true);
		UpdateReplay(record);
	}

	/// <summary>
	/// Plays the focus sound. bToMove places the persistent selection light; otherwise a move
	/// candidate is shown for MOTION_TIME*6 seconds.
	/// </summary>
	public void OnReportFocus(bool bToMove, int row, int col)
	{
		PlayOneShot(sndLight);
		if( bToMove)
			showGameObject(row, col, ref ltFocused, pfLightFocus, 3.3f);
		else
		{
			ClearGameObject(ref nextMove);
			showGameObject(row, col, ref nextMove, pfNextMove, 2.6f);
			Destroy(nextMove, MOTION_TIME*6);
		}
	}

	private void ReportFocus(bool bToMove, int row, int col)
	{
		if(IsConnected())
			csGame.net.Talk( bToMove? (int)MSG_TYPE.MOVEFOCUS : (int)MSG_TYPE.NEXTFOCUS, row, col);
		OnReportFocus(bToMove, row, col);
	}

	public void OnReportClearFocus()
	{	ClearFocus(false);	}
	
	private void ReportClearFocus()
	{
		if(IsConnected())
			csGame.net.Talk((int)MSG_TYPE.CLEARFOCUS);
	}

	//OnAskAnswer --> OnReportAnswer : Callfor answer process
	private void ReportQueryAnswer()	//답장없나 기능
	{	
		if( IsNetworkGame() && !bOpponentAnswered)
		{
			CreateDialog(DLG_TYPE.DLG_WAIT_ANSWER);
			csGame.net.Talk((int)MSG_TYPE.ASKANSWER);
		}
	}
	private void ReportAnswer()
	{
		if(IsNetworkGame())		//DLG_REQ_ANSWER wait response
			csGame.net.Talk((int)MSG_TYPE.ASKANSWER,1);
	}
	/// <summary>
	/// nType 0 is the question: on the UI thread, the local player is prompted only if it is their
	/// turn against a remote opponent; otherwise a reply is sent at once. Any other value marks the
	/// opponent as answered, and so do focus and move messages.
	/// </summary>
	private void OnAskAnswer(int nType)
	{
		if( nType == 0)
		{	csGame.theGame.RunOnUIThread(delegate()
			                            {
					if(GetPlayerType() == PLAYER_TYPE.LOCAL
				   	   && GetPlayerType(false) == PLAYER_TYPE.REMOTE)
						// 내차례가 아니면 무조건 local이다. 
						CreateDialog(DLG_TYPE.DLG_REQ_ANSWER);
					else
						ReportAnswer();
				});
		}
		else
			bOpponentAnswered = true;
	}

	/// <summary>
	/// Logs a PROMOTION entry "-2,id,newType", sends it and applies it locally.
	/// </summary>
	private void ReportPromotion(int id, int newType)
	{
		string record = ((int)SPECIAL_MOVE.PROMOTION) + "," + id + "," + newType;
		if(IsConnected())
		{
			int leftTime = ReportLeftTime();
			csGame.theGame.UpdateGameRecord(GetPlayerSide(), record + "|", leftTime);
			csGame.net.Talk((int)MSG_TYPE.PROMOTION, id, newType);
		}
		OnPromotion(id, newType);
		UpdateReplay(record);
	}

	/// <summary>
	/// Rejects a bad index or a kind outside UT_QUEEN to UT_KNIGHT, so that range must stay
	/// contiguous. Otherwise it swaps the model in place and finally passes the turn that
	/// completeMove held back.
	/// </summary>
	private void OnPromotion(int id, int newType)
	{
		int kind = newType & 0x0700;
		if(!IsPieceIndex(id) || kind < csRuleC.UT_QUEEN || kind > csRuleC.UT_KNIGHT)
			return;
		pcs[id].nType = newType;
		ReCreatePiece(id);
		TurnOver();
	}

	/// <summary>
	/// Stops net message processing and asks the server for the current game. When the reply's
	/// first argument is 3 and scene 49 can be read, a recovery log is built, which LateUpdate then
	/// applies and uses to resume messages. Otherwise synchronizing stops at once.
	/// </summary>
	public void ForceSyncGame()			//This device is error detected & Request synchornization
	{
		CreateDialog(DLG_TYPE.DLG_SIMPLEWAIT);
		bSynchronizing = true;
		csGame.theGame.RequestCurrentGame( delegate(csTextFile src)
		                                  {
				int game_status = src.getIntArg(1);
				if(game_status == 3 && src.readScene(49))		//in game status
					recovery = new BoardBackup(src.readWholeSceneText(),
					                           src.getIntArg(2), src.getIntArg(3));
			    else
					bSynchronizing = false;
			});
	}

	/// <summary>
	/// The opponent's READY arrives in two cases. If neither side's type is known yet, this is the
	/// first contact: set up the game and answer with READY and the rule version. Otherwise it is a
	/// reconnection: restore the types and clocks, and resynchronize if the opponent's turn count
	/// differs from ours.
	/// </summary>
	public void OnStartGame(int RID, int nGameTurn)
	{
		if(GetPlayerSideInfo(RID) != null)	//게임시작으로 이모티콘이 간과한 경우 제거
			GetPlayerSideInfo(RID).setOffline(false);
		if( typeWhite == PLAYER_TYPE.NONE && typeBlack == PLAYER_TYPE.NONE )
		{	//접속후 첫 이벤트로 본인 차례를 연락함.
			ReadyNetworkGame();
			csGame.net.Talk((int)MSG_TYPE.READY, csGame.my.RID, rule.nTurn);						//Report enter			
			HandshakeRuleVersion();						//Handshake the Cheat mode(본인이 Wait이므로 상대방의 룰을 받음)
		}
		else
		{	//멀티로 복귀된 상황.
			SetPlayerType(RID, PLAYER_TYPE.REMOTE);		//Local/Replay not change
			SetPlayerType(csGame.my.RID, PLAYER_TYPE.LOCAL);
			HandshakeRuleVersion();	//VICTIM-RECOGNIZED! : After the bug, rule ver. 7 but now ver. 8(ready을 보내서 버전이 다른 경우)
			ResumeOpponentLeftTime();
			ReportLeftTime();
			CancelDialog(DLG_TYPE.DLG_ALL);
			if( csGame.nGameRID != 0 && rule.nTurn != 0)
			{	//네트워크가 끊어진 상황에서 Ready가 도착한 경우 + 게임이 진행중이었을 때
				csGame.ShortMsgQue.Enqueue( new csAlarmMessage(csGame.infoTexts[3], csGame.theGame.sndWarnning));
				//네트워크가 끊어진 이후로 수를 둔 경우
				if(nGameTurn != rule.nTurn)
					ForceSyncGame();
			}
			CheckScene();
		}
	}

	/// <summary>
	/// Sets each side to LOCAL or REMOTE by comparing the device owner's id with each player, and
	/// restarts both clocks. nLastTurn ends at int.MaxValue so OnNextTurn runs on the next
	/// LateUpdate.
	/// </summary>
	private void ReadyNetworkGame()
	{	//게임의 초기화를 수행한다.
		nLastTurn = rule.nTurn;	//prevent first event
		nAnnoying = 0;
		typeWhite 	=
			(csGame.my.RID == playerWhite.RID) ? PLAYER_TYPE.LOCAL : PLAYER_TYPE.REMOTE;
		typeBlack	=
			(csGame.my.RID == playerBlack.RID) ? PLAYER_TYPE.LOCAL : PLAYER_TYPE.REMOTE;
		WhiteClock.RID = playerWhite.RID;
		BlackClock.RID = playerBlack.RID;
		WhiteClock.Set(playerWhite.RID, 6240 );
		BlackClock.Set(playerBlack.RID, 6240 );
		nValidLT = -1;
		p1Info.setOffline(false);
		p2Info.setOffline(false);
		bIgnoreRecalcTime = false;
		OnViewChange(csOption.bTopView);
		PlayOneShot(sndStart);
		CancelDialog(DLG_TYPE.DLG_ALL);
		nLastTurn = int.MaxValue;
	}
	
	//For messages				
	public void OnOpponentQuit(int RID, QUIT_TYPE nAction)
	{
		bool bWasRemote = GetPlayerType(RID) == PLAYER_TYPE.REMOTE;
		switch (nAction)
		{
			case QUIT_TYPE.GIVEUP:
				if( !IsEndOfNetworkGame() && GetPlayerType(RID) != PLAYER_TYPE.NONE)	//이미 기권 처리한 경우는 중복 처리하지 않음.
					ReportGameResult(playerWhite.RID != RID, nAction);
				break;
			case QUIT_TYPE.DISCONNECT:
				bIgnoreRecalcTime = true;
				if(RID > 0)
					if(playerWhite.RID == RID || playerBlack.RID == RID)		//player?
					{
						WhiteClock.Pause(true);
						BlackClock.Pause(true);
						CreateDialog(DLG_TYPE.DLG_DISCONNECT_OPPONENT);
					}
				SetPlayerType(RID, PLAYER_TYPE.NONE);
				break;
			case QUIT_TYPE.ENDGAME:
				SetPlayerType(RID, PLAYER_TYPE.NONE);
				break;
		}
		if(bWasRemote && GetPlayerType(RID) == PLAYER_TYPE.NONE)
		{
			csGame.ShortMsgQue.Enqueue( new csAlarmMessage( csText.get(csText.Type.REGAME_OPPONENT_QUIT),
			                                               csGame.theGame.sndAccepted));
			GetPlayerSideInfo(RID).setOffline(true);
		}
	}

	/// <summary>
	/// If both players share an id, both sides are changed.
	/// </summary>
	private void SetPlayerType(int rid, PLAYER_TYPE type)
	{
		if(playerWhite.RID == rid)
			typeWhite = type;
		if(playerBlack.RID == rid)
			typeBlack = type;
	}

	/// <summary>
	/// Only a connected game sends the quit. A give-up records the opposite side as winner:
	/// bUpsideDown true, the device owner playing black, means a white win.
	/// </summary>
	public void QuitGame(QUIT_TYPE nAction)
	{
		if(IsConnected())
		{
			csGame.net.Talk((int)MSG_TYPE.QUIT, csGame.my.RID, (int)nAction);
			if(nAction == QUIT_TYPE.GIVEUP)
				ReportGameResult(bUpsideDown, nAction);
		}
	}

	/// <summary>
	/// Sends the device owner's clock value to the opponent and schedules the next report 10
	/// seconds later. It returns 0 when the owner holds neither clock.
	/// </summary>
	public int ReportLeftTime()
	{
		int t = 0;
		int oid = 0;
		csClock clock = null;
		if( WhiteClock.RID == csGame.my.RID) { clock = WhiteClock; oid = BlackClock.RID; }
		if( BlackClock.RID == csGame.my.RID) { clock = BlackClock; oid = WhiteClock.RID; }

		if( clock != null)
		{
			t = clock.Get(); //now is my turn
			if(IsConnected() && oid > 0)
				csGame.net.Talk((int)MSG_TYPE.LEFTTIME,csGame.my.RID, t, oid);
			tmInformTimer = 10;
		}
		return t;
	}

	/// <summary>
	/// Keeps nValidLT following the opponent's running clock, so a reconnect can resend the last
	/// estimate; -1 means no estimate exists yet.
	/// </summary>
	private void UpdateOpponentLeftTime()
	{	//상대방 남은시간을 예측해둠
		if(nValidLT == -1)
			return;

		csClock clock = null;
		if(WhiteClock.RID != 0 && WhiteClock.RID != csSideInfo.GetMainPlayer().RID)	clock = WhiteClock;
		if(BlackClock.RID != 0 && BlackClock.RID != csSideInfo.GetMainPlayer().RID)	clock = BlackClock;
		if(clock != null)
			nValidLT = clock.Get();
	}

	public void ResumeOpponentLeftTime()
	{	//연결복구 이후 상대방 계산되는 시간 설정
		if(nValidLT == -1)
		{	//상대방은 이벤트가 도착하지 않은 상태.
			bIgnoreRecalcTime = false;
			return;
		}

		csClock clock = null;
		if(WhiteClock.RID != 0 && WhiteClock.RID != csSideInfo.GetMainPlayer().RID)	clock = WhiteClock;
		if(BlackClock.RID != 0 && BlackClock.RID != csSideInfo.GetMainPlayer().RID)	clock = BlackClock;
		if(clock != null && IsMiddleOfNetworkGame())	//IsMiddleOfnetworkGame() : 게임 결과로 인한 게임종료/연결단절 상태에서는 시간을 알려줄 필요가 없다.
		{
			clock.Set(clock.RID, nValidLT);
			csGame.net.Talk((int)MSG_TYPE.LEFTTIME, clock.RID, nValidLT, clock.RID);
			//마지막으로 계산된 Clock 시간을 재설정
			bIgnoreRecalcTime = false;
		}
	}

	/// <summary>
	/// Opponent values are ignored while bIgnoreRecalcTime is set, and the owner's own value once
	/// its clock is counting down. The clock is reset only when the reported time is below the
	/// local one or at least 48 ahead. For example, local 100 with reported 130 is kept, while 160
	/// resets it.
	/// </summary>
	public void OnRecalcLeftTime(int rid, int tLeft)
	{	//시간 계산은 networkGame때만 하지만 그냥 메시지가 오면 다 처리함.
		csClock clock = (playerWhite.RID == rid) ? WhiteClock : BlackClock;
		if(rid != csSideInfo.GetMainPlayer().RID)
		{
			if(bIgnoreRecalcTime)
				return;
			nValidLT = tLeft;
		}
		else if(clock.IsCountdowned())
			return;
		int counted = tLeft - clock.Get();
		if(counted < 0 || counted >= 48)
			clock.Set(rid, tLeft);
	}

	/// <summary>
	/// bPlayer1Win is true when black's clock expired, so the white side wins.
	/// </summary>
	private void OnTimeOut(int rid)
	{
		ReportGameResult(playerBlack.RID == rid, QUIT_TYPE.TIMEOUT);
	}

	/// <summary>
	/// A local timeout is reported and recorded at once. A remote one only opens the confirmation
	/// dialog, whose close records the result.
	/// </summary>
	public void TimeOut(int rid)
	{
		if( rid == csGame.my.RID || GetPlayerType(rid) == PLAYER_TYPE.LOCAL)		//로컬인 경우도 TimeOut이벤트는 호출된다.
		{
			if(IsConnected())
				csGame.net.Talk((int)MSG_TYPE.EXPIRED, rid);
			OnTimeOut(rid);
		}
		else
			CreateDialog(DLG_TYPE.DLG_WAIT_TIMEOUTCONFIRM);
	}

	//Exit button --> Report restart --> onRequestRegame --> onAckRegame with response
	public void RequestRegame()		//재도전 요청 변명
	{	if( GetOpponentType() == PLAYER_TYPE.NONE)
		{	OnAckRegame(RESPONSE.Exit);
			return;
		}
		if( csGame.nStar + csGame.my.Purchased > 0)		//하트 부족 검사.
		{
			if(IsNetworkGame())
			{	CreateDialog(DLG_TYPE.DLG_WAIT4RESPONSE);
				csGame.net.Talk((int)MSG_TYPE.ReqReGame, GetPlayer(true).RID, 0);
			}
		}
		else
			csGame.theGame.OnShortageOfHeart();
	}

	/// <summary>
	/// A request carrying the device owner's id is treated as the opponent having left. Without
	/// stars, a refusal is sent back automatically.
	/// </summary>
	public void OnRequestRegame(int RID = 0)
	{	if( RID == GetPlayer(true).RID)
		{	OnAckRegame(RESPONSE.Exit);
			return;
		}
		if( csGame.nStar + csGame.my.Purchased > 0)	//하트 부족 검사
			CreateDialog(DLG_TYPE.DLG_REQ_REGAME);
		else
			csGame.net.Talk((int)MSG_TYPE.AckReGame, (int)RESPONSE.Not_Enough_Star);
	}

	public void OnAckRegame(RESPONSE response)
	{	switch (response)
		{
			case RESPONSE.OK:	Regame();	break;
			case RESPONSE.No:	CreateDialog(DLG_TYPE.DLG_SIMPLECONFIRM, csText.Type.REGAME_DECLINED); break;
			case RESPONSE.Not_Enough_Star:	CreateDialog(DLG_TYPE.DLG_SIMPLECONFIRM, csText.Type.REGAME_NOT_ENOUGH_STAR); break;
			case RESPONSE.Exit:	CreateDialog(DLG_TYPE.DLG_SIMPLECONFIRM, csText.Type.REGAME_OPPONENT_QUIT); break;
		}
	}

	/// <summary>
	/// Asks the server for a new match record, then restarts on the UI thread with the game id from
	/// argument 2. In a network game the restart goes out as a message.
	/// </summary>
	private void Regame()		//match ID를 해당 매치 ID로 옮겨야 함. 다른 정보를 검색.
	{
		CreateDialog(DLG_TYPE.DLG_SIMPLEWAIT);
		csGame.theGame.RequestMatchRecord(playerWhite.RID, playerBlack.RID, delegate(csTextFile src)
		                                  {
				csGame.theGame.RunOnUIThread(delegate()
				                            {
						RestartGame(src.getIntArg(2));
					});
			});
	}

	private void RestartGame(int NewGameID)
	{
		if(IsNetworkGame())
			csGame.net.Talk((int)MSG_TYPE.RestartGame, NewGameID, 0, 0, null, true);
		else
			OnRestartGame(NewGameID);
	}

	/// <summary>
	/// Adopts the new game id, saves it, and rebuilds the board before readying the clocks and
	/// types.
	/// </summary>
	private void OnRestartGame(int NewGameID)
	{	//GamePanel은 기존의 게임ID 취득을 무시한다.
		csGame.nGameRID = NewGameID;
		csGame.SaveUserData();
		resetBoard();
		ReadyNetworkGame();
	}

	/// <summary>
	/// Resets the suggestion delay to 6 turns. Without a network opponent, the draw is accepted at
	/// once.
	/// </summary>
	public void RequestDraw()
	{
		nDrawSuggestDelay = 6;
		if( GetOpponentType() == PLAYER_TYPE.NONE)
		{	OnAckRegame(RESPONSE.Exit);
			return;
		}
		if( IsNetworkGame())
		{	CreateDialog(DLG_TYPE.DLG_WAIT4RESPONSE);
			csGame.net.Talk((int)MSG_TYPE.ReqDraw, GetPlayer(true).RID, 0);
		}
		else
			OnAckDraw(RESPONSE.OK);
	}
	public void OnRequestDraw(int RID = 0)
	{	if( RID == GetPlayer(true).RID)
		{	OnAckRegame(RESPONSE.Exit);
			return;
		}
		CreateDialog(DLG_TYPE.DLG_DRAW_SUGGESTED);
	}

	public void OnAckDraw(RESPONSE param)
	{	switch (param)
		{
			case RESPONSE.OK:	ReportGameResult(bUpsideDown, QUIT_TYPE.AGREED_DRAW);	break;
			case RESPONSE.No:	CreateDialog(DLG_TYPE.DLG_SIMPLECONFIRM, csText.Type.DRAW_DECLINED); break;
		}
	}

	/// <summary>
	/// Dispatches one queued network message to its handler. nParam1 and nParam2 carry the values
	/// the matching Report method sent.
	/// </summary>
	private void OnNetMessage(csNetwork.typeNotify r)				
	{
		switch ((MSG_TYPE)r.nNotifyType)
		{
			case MSG_TYPE.READY:
				OnStartGame(r.nParam1, r.nParam2); break;
			case MSG_TYPE.FORMATION:
				OnSetup(r.nParam1, r.nParam2); break;
			case MSG_TYPE.MOVEFOCUS:
				OnAskAnswer(1);
				OnReportFocus(true, r.nParam1, r.nParam2);
				break;
			case MSG_TYPE.NEXTFOCUS:
				OnAskAnswer(1);
				OnReportFocus(false, r.nParam1, r.nParam2);
				break;
			case MSG_TYPE.CLEARFOCUS:
				OnReportClearFocus();
				break;
			case MSG_TYPE.MOVE:
				OnAskAnswer(1);
				OnReportMove(r.nParam1, r.nParam2);
				break;
			case MSG_TYPE.LEFTTIME:
				OnRecalcLeftTime(r.nParam1, r.nParam2);
				break;
			case MSG_TYPE.EXPIRED:
				OnTimeOut(r.nParam1);
				break;
			case MSG_TYPE.QUIT:
				OnOpponentQuit(r.nParam1, (QUIT_TYPE)r.nParam2);
				break;
			case MSG_TYPE.PROMOTION:
				OnPromotion(r.nParam1, r.nParam2);
				break;
			// The opponent's handshake sets the rule version for this game and schedules a time
			// report in 10 seconds.
			case MSG_TYPE.CANCHECKMATE:
				rule.bVersion2Rule = true;
				rule.nRuleVersion = r.nParam2;
				//결과요청
				tmInformTimer = 10;
				p1Info.bDirty = true;
				p2Info.bDirty = true;
				break;
			case MSG_TYPE.ASKANSWER:
				OnAskAnswer(r.nParam1);
				break;
			case MSG_TYPE.ReqReGame:
				OnRequestRegame(r.nParam1);
				break;
			case MSG_TYPE.AckReGame:
				OnAckRegame((RESPONSE)r.nParam1);	//취소선택시
				break;
			case MSG_TYPE.RestartGame:
				OnRestartGame(r.nParam1);
				break;
			case MSG_TYPE.AckDraw:
				OnAckDraw((RESPONSE)r.nParam1);
				break;
			case MSG_TYPE.ReqDraw:
				OnRequestDraw(r.nParam1);
				break;
		}
	}

	/// <summary>
	/// Sends rule version 9, the highest version the checks in this class test for.
	/// </summary>
	private void HandshakeRuleVersion()
	{	//현재 룰 버전을 상대방에게 알림
		csGame.net.Talk((int)MSG_TYPE.CANCHECKMATE, csGame.my.RID, 9);
	}
	
	public enum DLG_TYPE
	{	DLG_ALL,
		DLG_CHO_SETUP,		//ChoWon     Reposition
		DLG_HAN_SETUP,		//HanWon     Reposition
		DLG_WAIT_ENTER,		//I'am first player, wait for opponent enter
		DLG_WAIT_SETUP,		//I'am not first player, wait for another player finish
		DLG_WAIT_TIMEOUTCONFIRM,	//Opponent timeout confirmation(wait 5 seconds)
		DLG_LOCALQUIT_REGAME,	//Confirm Exit
		DLG_NETQUIT_GIVEUP,	//Confirm Exit or Giveup
		DLG_EXIT,			//Exit	
		DLG_NETQUIT_REGAME,	//Confirm Exit or Continue
		DLG_CONFIRM_GIVEUP,	//Confirm give up or not		
		DLG_DISCONNECT_SELF,	//self timeout
		DLG_DISCONNECT_OPPONENT,	//Opponent timeout
		DLG_CHOWIN,			//End of game & Cho_won(Timeout)
		DLG_HANWIN,			//End of game & Han_won(Timeout)
		DLG_CHOWIN_BYSCORE,		//win by disadvantage
		DLG_HANWIN_BYSCORE,		//win by disadvantage
		DLG_DRAWGAME,		//NO Winners(Stalemate, Aggression)
		DLG_NOGAME,			//Game no started.
		DLG_PROMOTION,		//Show doalog on promote of a piece
		DLG_SIMPLEWAIT,		//Network Wait
		DLG_REQ_ANSWER,		//답장없나 요청 받음
		DLG_WAIT_ANSWER,	//답장없나 응답 대기중
		DLG_SIMPLECONFIRM,	//단순 확인창
		DLG_REQ_REGAME,		//Continuous play request again
		DLG_WAIT4RESPONSE,	//Wait for response to regame or draw request
		DLG_DRAW_SUGGESTED,	//Draw suggested
		DLG_DRAW_SUGGEST,	//Want to draw
	}
	/// <summary>
	/// These numbers travel over the network, so existing values must not change.
	/// </summary>
	public enum MSG_TYPE
	{	//readyInfo는 (네트워킹이 필요하므로)위에 정의해둠.
			READY = 0,
			FORMATION,
			MOVEFOCUS = 2,	//MoveFocus	x	y
			NEXTFOCUS = 3,	//NextFocus x	y
			CLEARFOCUS = 4, //ClearFocus
			LEFTTIME = 5,	//nd	Left time in seconds(player id, left)
			MOVE = 6,		//39(id)	x(4)	y(4)
			QUIT = 7,		//nd	RID	Type
			EXPIRED = 8,	//nd	타임아웃 (Clock)
			PROMOTION = 9,
			CANCHECKMATE = 10,
			ASKANSWER = 11,
			ReqReGame,
			AckReGame,
			RestartGame,
			ReqDraw,
			AckDraw,
	}
	public enum QUIT_TYPE
	{	NO_DIALOG = -1,
		GIVEUP = 0,
		DISCONNECT,
		NO_GAME,
		CHECKMATE,
		TIMEOUT,
		STALEMATE_REPEAT,
		STALEMATE_NOMOVE,
		STALEMATE_IDLE,
		STALEMATE_IMPOSSIBLE,
		AGREED_DRAW,
		ENDGAME,		//End game
	}
	
	public enum ResultHow
	{	NoResult,		//current turn is below 4
		GiveUp,
		Score,
		Checkmate,
		Timeout,
	}
	
	/// <summary>
	/// Negative so they cannot be mistaken for piece indices 0-31 in the first field of a log
	/// entry.
	/// </summary>
	public enum SPECIAL_MOVE
	{	FORMATION = -1,		//Formation
		PROMOTION = -2,		//Promotion	x(4)	y(4)	idx(4)	newType(3)
	}

	public enum PLAYER_TYPE 
	{
		LOCAL = 0,
		REMOTE = 1,
		REPLAY = 2,
		NONE = 3,
	}

	public enum RESPONSE
	{	OK = 0,
		No = 1,
		Not_Enough_Star = 2,
		Exit = 3,
	}
	
	public static csBoard theBoard;
	
	#region StaticTouchData
	//Touchdata status(static field)
	private const float MOTION_TIME  = 0.5f;
	private const int WAIT_FOR_DISCONNECTED_OPPONENT = 30;
	private const int DISCONNECTED_PENALTY = 30;
	#endregion
	/// <summary>
	/// Side bit within nType; placePieces sets it on pieces 16-31.
	/// </summary>
	private const int UT_WHITECHO	= 0x0800;	//piece 상수 복사 (기물의 백흑을 표시하는 마스크)
	#region DynamicTouchData
	/// <summary>
	/// Turns a remote player's disconnect into a QUIT message queued for Update, so it is handled
	/// on the board's frame loop. ENDGAME is used if the game has already ended, DISCONNECT
	/// otherwise.
	/// </summary>
	public static void OnPlayerDisconect(int id)
	{	//본체가 중요하므로 다운캐스트 하지 않음.
		if(GetPlayerType(id) == PLAYER_TYPE.REMOTE)
		{
			csNetwork.typeNotify notify = new csNetwork.typeNotify();
			notify.nNotifyType = (int)MSG_TYPE.QUIT;
			notify.nParam1 = id;
			notify.nParam2 = (int)(csGame.nGameRID == 0 ? QUIT_TYPE.ENDGAME : QUIT_TYPE.DISCONNECT);
			csGame.netMsgs.Enqueue(notify);
		}
	}

	#endregion
	/// <summary>
	/// Returns null when the id belongs to neither player.
	/// </summary>
	public static player GetPlayer(int id)			//지정한 id가 플레이어이기도 한 경우 == RID?
	{
		return playerWhite.RID == id? playerWhite : (playerBlack.RID == id? playerBlack : null);
	}
	public static player GetOpponent()		//나인 경우 초 플레이어가 상대방이다.
	{
		return playerWhite.RID == csGame.my.RID ? playerBlack: playerWhite;
	}
	public PLAYER_TYPE GetOpponentType()
	{	return bUpsideDown ? typeWhite : typeBlack;	}

	/// <summary>
	/// With bMy true this is the device owner's player: white unless the board is upside down.
	/// </summary>
	public player GetPlayer(bool bMy){
		return (bUpsideDown ^ bMy) ? playerWhite : playerBlack;
	}

	/// <summary>
	/// bCurrent picks the side to move; false picks the other side.
	/// </summary>
	private PLAYER_TYPE GetPlayerType(bool bCurrent = true)
	{
		return (bCurrent? GetPlayerSide() : !GetPlayerSide()) ? typeWhite : typeBlack;
	}

	private csSideInfo GetPlayerSideInfo(int rid)
	{
		if(playerWhite.RID == rid) return p1Info;
		if(playerBlack.RID == rid) return p2Info;
		return null;
	}

	/// <summary>
	/// C# keeps the sign of %, so turns 0, 2, 4 and -1 give true, while 1, 3 and -2 give false. The
	/// true side (UT_WHITECHO, WhiteClock) therefore opens play, and on the MAXCOL 9 board it makes
	/// the second setup choice at turn -1.
	/// </summary>
	private bool GetPlayerSide()
	{
		return Mathf.Abs(rule.nTurn % 2) == (rule.nTurn < 0? 1:0);
	}
	/// <summary>
	/// The RL_SIDE text holds both names separated by '/', the true side first.
	/// </summary>
	private string GetPlayerSideName()
	{
		return csText.get(csText.Type.RL_SIDE).Split('/')[GetPlayerSide()?0:1];
	}
	private csClock GetPlayerClock()
	{
		return GetPlayerSide()? WhiteClock : BlackClock;
	}
	/// <summary>
	/// Ties go to the bSide false side.
	/// </summary>
	private bool GetDominentSide()	//점수가 앞서고 있는 쪽
	{
		return rule.getNormalScore(true) > rule.getNormalScore(false);
	}

	public static PLAYER_TYPE GetPlayerType(int rid)
	{
		return playerWhite.RID == rid? typeWhite : playerBlack.RID == rid ? typeBlack : PLAYER_TYPE.NONE;
	}

	/*For Replay*/
	public csMsText t1Text, t10Text;
	public Transform tAuto, t1, t10;
	/// <summary>
	/// Turn of the last capture or counted pawn move; OnNextTurn and the draw button measure idle
	/// turns from it.
	/// </summary>
	private int nLastCaptureTurn = -1;
	private int nAnnoying = 0;
	public csClock WhiteClock, BlackClock;		//2 modes - connected to server / self count
	/// <summary>
	/// Seconds the remote side has been on move, counted in LateUpdate.
	/// </summary>
	private float tMyTurnWait = 0;
	private bool bOpponentAnswered;
	public GameObject btnASk, btnDraw;

	/// <summary>
	/// Static, so auto replay and its delay carry over to the next replay scene.
	/// </summary>
	private static bool bAutoReplay;
	private static int tReplayDelay = 1;
	private float tLastReplay = 0;

	/// <summary>
	/// -1 means the opponent's remaining time is not known yet.
	/// </summary>
	private int nValidLT = -1;
	/// <summary>
	/// Starts true, so opponent time reports are ignored until a game is readied or recovered.
	/// </summary>
	private bool bIgnoreRecalcTime = true;

	/// <summary>
	/// Log index where a replay first differed from the recording; -1 means unchanged.
	/// </summary>
	private int nModifiedMoveStart = -1;		//Compare
}
