/*
 * Shows a paged list of game records fetched from the server and starts replays of them. Server
 * replies arrive through callbacks (OnAddRecord, OnReplay) that only store the reply and set
 * bDirty. Update then does the UI work: it drains the list reply through AddRecord or hands a
 * replay reply to Replay, which fills csBoard and loads the game level. Static fields keep the
 * owner id, page, list type and a 30-minute copy of the last list across dialog instances, so
 * reopening the dialog can skip the request.
 */
using UnityEngine;
using System.Text;
using System.IO;

public class csDlgRecordList : csDialog
{
	public GameObject pfRecord;
	public GameObject goBottomTips;
	public csSideInfo infoPlayer;
	public csMsText sf3Title;
	public Transform[] tTabs;
	public Transform[] tButtons;
	public Transform tTitleArea; // left top and right bottom

	public enum ListType
	{
		MyRecords,
		Favorites,
		Public,
	};

	/// <summary>
	/// Owner whose records are listed and sent with every list request; RF is sent only with the
	/// first request from Start, while the paging and tab buttons send 2 and a typed ID sends 0.
	/// </summary>
	static public int NID = 0;
	static public int RF = 0;
	static public player NPlayer = new player();

	static ListType Type = ListType.MyRecords;
	private Vector3 vNextLeftTop = Vector3.zero;
	private csTextFile aspRecordList;
	private csTextFile aspReplay;
	bool bDirty = false;
	int nCount = 0;
	/// <summary>
	/// Starts at the current time, so no cached list counts as valid until OnAddRecord copies a
	/// server reply.
	/// </summary>
	static private System.DateTime tCacheExpire = System.DateTime.Now;
	static private csTextFile cacheAsp = new csTextFile();
	static private int nPage = 1;
	static private int nTotalPage = 1;

	static public int idLastReplayed = -1;
	static public csDlgRecordList theReplay;

	/// <summary>
	/// Resets paging and drops the cache so the previous player's list is not reused. RF takes the
	/// last matching case: a player with both LOC and imgURL set gives 2.
	/// </summary>
	static public void setNID(player he)
	{
		NID = he.RID;
		nPage = 1;
		nTotalPage = 1;
		NPlayer = he;
		Type = ListType.MyRecords;
		cacheAsp.Clear();
		RF = 0;
		if (he.LOC != null)
			RF = 1;
		if (he.imgURL != null)
			RF = 2;
	}

	// Use this for initialization
	override public void Start () {
		base.Start();

		theReplay = this;

		if(csGame.theGame.isAdFreed() == false)
			goBottomTips.SetActive(false);

		// Splits the '/'-separated text into tab labels in order; more pieces than tTabs entries
		// would index past the array.
		int i = 0;
		foreach (string strTab in csText.get(csText.Type.RL_TABS).Split('/'))
		{
			csMobileHelper.setText(tTabs[i], strTab);
			i++;
		}

		i = 0;
		foreach (string strButton in csText.get(csText.Type.RL_BUTTONS).Split('/'))
			csMobileHelper.setText(tButtons[i++], strButton);


		Clear(uiRoot);
		UpdateTitle();
		bDirty = false;
		strChat = NID.ToString();

		// Exactly one marker is visible when the parent level is 6 or 1; for any other level both
		// are hidden.
		GameObject.Find("_UI/toMainMenu/cube").SetActive(csGame.GetParentLevel() == 6);
		GameObject.Find("_UI/toMainMenu/sphere").SetActive(csGame.GetParentLevel() == 1);


		if (csGame.theGame != null)
			{
			infoPlayer.Set(NPlayer);

			csGame.theGame.ShowWait(true);
			csGame.theGame.ShowBanner(true);

			// The cache path fills the list without a request; passing cacheAsp itself keeps its
			// expiry unchanged.
			if (IsCacheAvailable())
				OnAddRecord(cacheAsp);
			else
				csGame.theGame.RequestRecordList((int)Type, nPage, NID, RF, OnAddRecord);
			}
	}

	// Update is called once per frame
	override public void Update () {
		base.Update();

		if (bDirty)
		{
			// AddRecord is called with 0, 1, 2… until it reports no more scenes: call 0 reads the
			// header scenes and later calls add one row each.
			if (null != aspRecordList)
			{
				while (AddRecord(nCount++));

				aspRecordList = null;
				bDirty = false;
				csGame.theGame.ShowWait(false);
			}
			if (null != aspReplay)
			{
				Replay();
				aspReplay = null;
			}
		}

		// A global flag set elsewhere also hides the wait indicator, for example when a request
		// ends without a list reply.
		if (csGame.theGame != null && csGame.bDirty)
		{
			csGame.bDirty = false;
			csGame.theGame.ShowWait(false);
		}
	}

	void UpdateTitle()
	{
		// Type indexes the '/'-separated title pieces, so Favorites (1) shows the second piece,
		// followed by the page number.
		sf3Title.UpdateText(string.Format("{0:S}\nPage {1:D}",
			csText.get(csText.Type.RL_TITLE).Split('/')[(int) Type], nPage, nTotalPage));
	}

	private void Clear(Transform parent)
	{
		// Counts down from the last child so each index passed to GetChild stays in range.
		for (int i = parent.childCount; i > 0;)
			Object.Destroy(parent.GetChild(--i).gameObject);
	}

	bool IsCacheAvailable()
	{
		// The cache is usable only when it holds data and less than 30 minutes have passed since
		// it was copied.
		return !cacheAsp.IsEmpty() && tCacheExpire > System.DateTime.Now;
	}

	public void OnAddRecord(csTextFile src)
	{
		nCount = 0;
		vNextLeftTop = Vector3.zero;
		aspRecordList = src;
		// Only a fresh server reply is copied and restarts the 30-minute window; replaying the
		// cache does not extend it.
		if (src != cacheAsp)
		{
			cacheAsp.Copy(src);
			tCacheExpire = System.DateTime.Now.AddMinutes(30);
		}
		bDirty = true;
	}

	// return : has more
	bool AddRecord(int nCount)
	{
		// The first call reads the header scenes by number: 2 has stats and three text lines
		// (name, location, image URL), 3 can override the image URL, and 1 gives the list type,
		// page and page count. The list type, page and page count from the server replace the
		// local values, so the title follows whatever page the server actually returned.
		if (nCount == 0)
		{
			if (aspRecordList.readScene(2))
			{
				NPlayer.RID = NID;
				NPlayer.Win = aspRecordList.getIntArg(0);
				NPlayer.Draw = aspRecordList.getIntArg(1);
				NPlayer.Lose = aspRecordList.getIntArg(2);
				NPlayer.Name = aspRecordList.readNextLine();
				NPlayer.LOC = aspRecordList.readNextLine();
				NPlayer.imgURL = aspRecordList.readNextLine();
				infoPlayer.Set(NPlayer);
			}

			if (aspRecordList.readScene(3))
			{
				NPlayer.imgURL = aspRecordList.readNextLine();
				infoPlayer.Set(NPlayer);
			}

			if (aspRecordList.readScene(1))
			{
				Clear(uiRoot);
				Type = (ListType) aspRecordList.getIntArg(1);
				nPage = aspRecordList.getIntArg(2);
				nTotalPage = aspRecordList.getIntArg(3);
				UpdateTitle();
			}
		} else
		{
			Add(aspRecordList, ref vNextLeftTop);
		}

		return aspRecordList.readNextScene();
	}

	/// <summary>
	/// Each row is placed at lt, then lt moves down by the row's height, so rows stack: with
	/// 40-unit rows they sit at y 0, -40, -80.
	/// </summary>
	private void Add(csTextFile src, ref Vector3 lt)
	{
		GameObject goRecord = (GameObject) Instantiate(pfRecord);
		if (null != goRecord)
		{
			csRecord rec = goRecord.GetComponent<csRecord>();

			rec.UpdateRecord(
				src.getIntArg(0), // idRecord
				src.getLongArg(1), // tDate
				src.getIntArg(2), // RID1
				src.getIntArg(3), // RID2
				src.getIntArg(4), // nWinReason
				src.getIntArg(5), // nStopReason
				string.Format("{0:D}-{1:D}-{2:D}", src.getIntArg(6), src.getIntArg(7), src.getIntArg(8)), // record
				src.readNextLine(), // Player1
				src.readNextLine(), // Player2
				src.getIntArg(9)); // myIndex

			rec.OnDblClickNotify = DoRecordReplay;
			goRecord.transform.parent = uiRoot;
			goRecord.transform.localPosition = lt;
			goRecord.transform.localScale = new Vector3(1f, 1f, 1f);

			// Restores the highlight on the record last replayed or focused, after a reload of the
			// list.
			if (idLastReplayed == rec.idRecord)
				csRecord.Focused = rec;

			lt.y -= csGraphics.GetBounds(goRecord.transform).size.y;
		}
	}

	public void DoRecordReplay(csRecord cs)
	{
		if (csGame.theGame != null)
		{
			idLastReplayed = cs.idRecord;

			CheckAndReplay(cs.idRecord);
		}
	}

	string getRecordString(player p)
	{
		return string.Format("{0:D}-{1:D}-{2:D}", p.Win, p.Draw, p.Lose);
	}

	public void OnReplay(csTextFile src)
	{
		bDirty = true;
		aspReplay = src;
	}

	private void Replay()
	{
		// The reply's first scene gives both players' RIDs. Each scene after scene 2 describes one
		// player, matched to White or Black through csBoard.GetPlayer. Scene 3 holds both clocks
		// and the move text.
		csBoard.playerWhite = new player();
		csBoard.playerBlack = new player();
		csBoard.playerWhite.RID = aspReplay.getIntArg(1);
		csBoard.playerBlack.RID = aspReplay.getIntArg(2);
		csBoard.typeWhite = csBoard.PLAYER_TYPE.REPLAY;
		csBoard.typeBlack = csBoard.PLAYER_TYPE.REPLAY;
		if (aspReplay.readScene(2))	// player info
		{
			while(aspReplay.readNextScene())
			{
				player p = csBoard.GetPlayer(aspReplay.getIntArg(0)); // idPlayer
				p.RP = aspReplay.getIntArg(1);
				p.Name = aspReplay.readNextLine();
				p.LOC = aspReplay.readNextLine();
				p.imgURL = aspReplay.readNextLine();
			}
		}
		if (aspReplay.readScene(3))	// record
		{
			int nTime1 = aspReplay.getIntArg(0);
			int nTime2 = aspReplay.getIntArg(1);
			// When arg 3 is 4 and arg 2 is 1, the second clock is set to 0; any other arg 2 sets
			// the first clock to 0.
			if (aspReplay.getIntArg(3) == 4)	// timeout
			{
				if (aspReplay.getIntArg(2) == 1)
					nTime2 = 0;
				else
					nTime1 = 0;
			}

			csBoard.recovery = new BoardBackup(aspReplay.readWholeSceneText(), nTime1, nTime2);

			// Level 2 is loaded only when scene 3 was found, because it reads the board state from
			// csBoard.recovery.
			csGame.CallLevel(2);
		}
	}

	public override void OnClick(csButton button)
	{
		OnClick(button.buttonID, null);
	}

	override public bool OnClick(int idButton, object param)
	{
		// Remembers the focused record so its highlight comes back after the list reloads.
		if (csRecord.Focused)
			idLastReplayed = csRecord.Focused.idRecord;

		switch(idButton)
		{
		// -1 and -2 step the page within 1..nTotalPage and clear idLastReplayed, so no row is
		// refocused on the new page.
		case -1:
			if (csGame.theGame != null && nPage > 1)
			{
				idLastReplayed = -1;
				csGame.theGame.ShowWait(true);
				csGame.theGame.RequestRecordList((int)Type, nPage-1, NID, 2, OnAddRecord);
				return true;
			}
			break;
		case -2:
			if (csGame.theGame != null && nPage < nTotalPage)
			{
				idLastReplayed = -1;
				csGame.theGame.ShowWait(true);
				csGame.theGame.RequestRecordList((int)Type, nPage+1, NID, 2, OnAddRecord);
				return true;
			}
			break;
		case -3:
			// start replaying
			if (csGame.theGame != null && csRecord.Focused != null)
			{
				CheckAndReplay(csRecord.Focused.idRecord);
				return true;
			}
			break;
		// The tab buttons request page 0, and the server's header scene then sets the real page
		// number.
		case 1:	// My Records
			csGame.theGame.ShowWait(true);
			csGame.theGame.RequestRecordList((int)ListType.MyRecords, 0, NID, 2, OnAddRecord);
			return true;
		case 2:	// Favorites
			csGame.theGame.ShowWait(true);
			csGame.theGame.RequestRecordList((int)ListType.Favorites, 0, NID, 2, OnAddRecord);
			return true;
		case 999:	// back
			csGame.ReturnLevel();
			return true; }
		
		// Any button that was not handled, or whose condition failed, plays a warning and returns
		// false.
		csSimpleSpotSound.Create("warn");
		return false;
	}

	void CheckAndReplay(int id)
	{
		// Replay goes ahead if the REPLAY item is owned, or if these are the player's own records
		// and nUsedTurn is 10 or less. Otherwise a dialog is shown; for example, own records with
		// nUsedTurn 11 and no item show the dialog, which is the reward dialog when a reward video
		// is available.
		if (csGame.bProperty[(int) csGame.ITEM.REPLAY] == false && (
			csGame.my.RID == NID && csGame.nUsedTurn > 10 || csGame.my.RID != NID))
		{
			csGame.theGame.CreateDialog(
				(csGame.DLG_TYPE) (csGame.theGame.IsRewardVideoAvailable()?
				(int) csGame.DLG_TYPE.DLG_GET_REWARD_REPLAY: (int) csGame.DLG_TYPE.DLG_NO_REPLAY),
				string.Format(csText.get(csText.Type.IAP_REPLAY_END), csGame.iteminfos[(int) csGame.ITEM.REPLAY].nToken)).nParam = 3;
		} else
		{
			csGame.theGame.ShowWait(true);
			DoReplay();
		}
	}

	/// <summary>
	/// Replays idLastReplayed, so that field must already hold the chosen record; DoRecordReplay
	/// and OnClick set it first.
	/// </summary>
	public void DoReplay()
	{
		csGame.theGame.RequestReplay(idLastReplayed, OnReplay);
	}

	//--------------------------- on sreen type

	private string strChat = string.Empty;
	/// <summary>
	/// A failed int.TryParse sets NID to 0, the same as an empty entry; the player info is reset
	/// and the list is requested again from page 0.
	/// </summary>
	void OnNewID()
	{
		strChat.Trim();
		if (strChat == null || strChat.Length == 0)
			NID = 0;
		else
			int.TryParse(strChat, out NID);	// an ID that is no number shows one's own records
		NPlayer = new player();
		csGame.theGame.RequestRecordList(0, 0, NID, 0, OnAddRecord);
		csGame.theGame.ShowWait(true);
		// Clearing the keyboard stops OnGUI from polling it again.
		keyboard = null;
	}
	private TouchScreenKeyboard keyboard;

	void OnGUI()
	{
		// The ID entry button is drawn only when the local RID is 100 or less.
		if (csGame.my.RID > 100) return;

		SetGUIMatrix();

		Rect r = new Rect();
		// Maps the title area's world bounds to GUI coordinates; y is flipped because GUI rows
		// count from the top while screen points count from the bottom.
		Vector3 p1 = GUI.matrix.inverse.MultiplyPoint(Camera.main.WorldToScreenPoint(tTitleArea.renderer.bounds.min));
		Vector3 p2 = GUI.matrix.inverse.MultiplyPoint(Camera.main.WorldToScreenPoint(tTitleArea.renderer.bounds.max));
		r.width = p2.x - p1.x;
		r.height = p2.y - p1.y;
		r.x = p1.x;
		r.y = csMobileHelper.DefaultScreenHeight - p1.y - r.height;

		if (GUI.Button(r, strChat))
			keyboard = TouchScreenKeyboard.Open(strChat, TouchScreenKeyboardType.NumberPad);

		if (keyboard != null)
		{
			if (keyboard.active)
			{
				// While the keyboard is open, the text is trimmed and cut to at most 64 UTF-8
				// bytes.
				strChat = makeShort(keyboard.text.Trim(), 64);
			}
			else if (keyboard.wasCanceled)
			{
				// Cancelling clears the text, so OnNewID reloads with NID 0.
				strChat = string.Empty;
				OnNewID();
			}
			else if (keyboard.done)
			{
				OnNewID();
			}
		}
	}

	/// <summary>
	/// Returns the longest prefix of chars whose UTF-8 size fits nBytes; 70 ASCII characters with
	/// nBytes 64 give the first 64. If no prefix fits, including for an empty string, raw is
	/// returned unchanged.
	/// </summary>
	private string makeShort(string raw, int nBytes)
	{
		char[] chars = raw.ToCharArray();
		for (int i = chars.Length; i > 0; i--)
		{
			if (Encoding.UTF8.GetBytes(chars, 0, i).Length <= nBytes)
				return new string(chars, 0, i);
		}
		return raw;
	}
}
