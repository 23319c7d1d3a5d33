// The levels and prefabs the scenes would hold: the project's components with their public fields wired as the scripts
// use them, box colliders on what a user taps (layer 8, seen by the main camera), blank placeholders for art.
// Layout: every level has a "Main Camera" (orthographic, size 5, at z -5 looking +z); its UI stands at z 5, the
// scripts' dialogs come nearer (z 0..1). The board level's board and its perspective camera are far below (y -100).
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Host
{
	/// <summary>
	/// Go puts every object it builds on this layer. The menu's globe is moved back to layer 0 and
	/// the board to layer 4, so a main-camera raycast on this layer does not reach them.
	/// </summary>
	const int UI = 8;					// the layer the buttons raycast on with the main camera
	static readonly string[] nations = { "kr", "us", "jp", "de", "cn", "fr", "gb", "es", "ru", "br", "it", "in" };

	/// <summary>
	/// Host.Setup calls this once. It maps level indices to builder methods and prefab paths to
	/// factories; the builders below run later, when the engine loads a level or asks for a prefab.
	/// </summary>
	static void RegisterScenes()
	{
		// Host.Start loads index 0 and runs frames until the loaded level is no longer 0, so the
		// intro must keep index 0.
		Engine.RegisterLevel(0, "Intro", Intro);
		Engine.RegisterLevel(1, "MainMenu", MainMenu);
		Engine.RegisterLevel(2, "Board", Board);
		Engine.RegisterLevel(3, "Option", Option);
		Engine.RegisterLevel(4, "TOU2015", TermsOfUse);
		Engine.RegisterLevel(5, "Ceremony", Ceremony);
		Engine.RegisterLevel(6, "Ranking", Ranking);
		Engine.RegisterLevel(7, "RecordList", RecordList);

		// The folder registration covers the sounds, while every nation texture is also registered
		// by its full path, one per code in the array above.
		Engine.RegisterArtFolder("Sound", typeof(AudioClip));
		Engine.RegisterArtFolder("imgNations", typeof(Texture2D));
		foreach (string n in nations)
			Engine.RegisterAsset("imgNations/" + n, typeof(Texture2D));

		Engine.RegisterPrefab("UI/txtButton", TextButton);
		// This button has no PANNEL or strTitle child, so it shows no text and Host.Label falls
		// back to its object's name.
		Engine.RegisterPrefab("UI/imgButton", () => {
			GameObject g = Go("imgButton", null, 0, 0);
			Box(g, 1.2f, 1.2f);
			g.AddComponent<csButton>();
			Quad(Go("cube", g.transform, 0, 0), 1, 1);
			return g;
		});
		Engine.RegisterPrefab("UI/pfDialog", Dialog);
		// The tips prefab starts with empty text; Host.Snapshot skips empty texts, so it prints
		// nothing until a script fills it.
		Engine.RegisterPrefab("UI/pfTips", () => Text("Tips", null, 0, 0, "").gameObject);
		// The spot message carries its own orthographic camera at depth 10, which ranks it after
		// any camera of lower depth. Its text stands 5 units in front of that camera.
		Engine.RegisterPrefab("UI/pfSpotMessage", () => {
			GameObject g = Go("pfSpotMessage", null, 0, 0);
			Camera c = g.AddComponent<Camera>();
			c.orthographic = true;
			c.depth = 10;
			g.AddComponent<AudioSource>().playOnAwake = false;
			// Host.Snapshot prints this csMsText as a "spot:" line and leaves texts under a
			// csSpotMessage out of its plain text lines.
			g.AddComponent<csSpotMessage>().mMsg = Ms("Message", g.transform, 0, 3.5f, 5);
			return g;
		});
		Engine.RegisterPrefab("UI/pfSimpleText", () => {
			GameObject g = Go("pfSimpleText", null, 0, 0);
			g.AddComponent<csSimpleText>().txt = Ms("Text", g.transform, 0, 0);
			return g;
		});
		Engine.RegisterPrefab("Sound/pfSpotSound", () => {
			GameObject g = Go("pfSpotSound", null, 0, 0);
			g.AddComponent<AudioSource>();
			g.AddComponent<csSimpleSpotSound>();
			return g;
		});
		// Both list dialogs share one builder; the flag picks the script, and with it the Apply
		// button's id.
		Engine.RegisterPrefab("UI/pfScrollDocView_LanguageSelect", () => ListDialog("pfScrollDocView_LanguageSelect", true));
		Engine.RegisterPrefab("UI/pfDlgNationSelect", () => ListDialog("pfDlgNationSelect", false));
		Engine.RegisterPrefab("UI/pfMCDialog_MsgLog", () => MsgLog(null, 0, 0));
		Engine.RegisterPrefab("UI/pfRanker", () => Ranker(null, "pfRanker", 0, 0));
		Engine.RegisterPrefab("UI/pfRecord", Record);
		Engine.RegisterPrefab("UI/pfLineItem", LineItem);
		Engine.RegisterPrefab("UI/pfStar", () => Quad(Go("Star", null, 0, 0), 0.8f, 0.8f).gameObject);
		Engine.RegisterPrefab("UI/pfStarBurst", () => Ms("NextStar", null, 0, 0).gameObject);
		Engine.RegisterPrefab("Achieve/city", () => City("city"));
		Engine.RegisterPrefab("Achieve/city_empty", () => City("city_empty"));
		Engine.RegisterPrefab("Achieve/Star 1", () => Quad(Go("Star 1", null, 0, 0), 1, 1).gameObject);
		// Each foreach iteration has its own fx variable, so every lambda builds an effect with
		// its own name rather than the last one's.
		foreach (string fx in new string[] { "LightFocus", "NextMove", "LastMoved", "BannedMove", "CaptureEffect", "Castling", "EnPassant", "Check", "Choilgi" })
			Engine.RegisterPrefab("FX/" + fx, () => Quad(Go(fx, null, 0, 0), 1, 1, 1).gameObject);
		// The 12 models (white_0 king .. white_5 pawn, black_*) of both piece sets, named as csBoard checks them.
		for (int set = 0; set < 2; set++)
			foreach (string side in new string[] { "white_", "black_" })
				for (int k = 0; k < 6; k++) {
					// The loop variable k is shared by all iterations, so the name is copied into
					// a local first. Without this, every lambda would read k after the loop ended
					// and build "white_6" or "black_6".
					string name = side + k;
					Engine.RegisterPrefab("Pieces/Set" + set + "/" + name, () => Quad(Go(name, null, 0, 0), 0.8f, 1.2f, 0.8f).gameObject);
				}
	}

	//------------------------------------------------------------ building blocks

	static GameObject Go(string name, Transform parent, float x, float y, float z = 0)
	{
		// Every object starts on the UI layer; callers that need another layer change it
		// afterwards.
		GameObject g = new GameObject(name);
		g.layer = UI;
		// SetParent with false keeps local values, and the position is set after parenting, so x,
		// y and z are always relative to the parent (to the world when there is none).
		if (parent != null)
			g.transform.SetParent(parent, false);
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	static Renderer Quad(GameObject g, float w, float h, float d = 0.02f)
	{
		// A renderer with only local bounds and no mesh. It stands in for art: it gives the object
		// a size for bounds checks, and the default depth of 0.02 makes it a thin panel.
		MeshRenderer r = g.AddComponent<MeshRenderer>();
		r.localBounds = new Bounds(Vector3.zero, new Vector3(w, h, d));
		return r;
	}

	static BoxCollider Box(GameObject g, float w, float h, float d = 0.3f)
	{
		// The collider is centred on the object's origin unless the caller moves it.
		// Host.ScreenPoint taps the centre of its bounds.
		BoxCollider c = g.AddComponent<BoxCollider>();
		c.size = new Vector3(w, h, d);
		return c;
	}

	static TextMesh Text(string name, Transform parent, float x, float y, string text)
	{
		GameObject g = Go(name, parent, x, y);
		g.AddComponent<MeshRenderer>();
		TextMesh t = g.AddComponent<TextMesh>();
		// The text is anchored in the middle, so its position is the centre of the label.
		t.anchor = TextAnchor.MiddleCenter;
		t.characterSize = 0.2f;
		t.text = text;
		return t;
	}

	// A system-font text: csMsText with its SysFontText on the same object.
	static csMsText Ms(string name, Transform parent, float x, float y, float z = 0, csText.Type id = csText.Type.NONE)
	{
		GameObject g = Go(name, parent, x, y, z);
		g.AddComponent<MeshRenderer>();
		csMsText m = g.AddComponent<csMsText>();
		// csMsText reaches its SysFontText through sft, so the two must stay on the same object.
		m.sft = g.AddComponent<SysFontText>();
		// When idText is left at NONE, no localized text id is set, and the text stays whatever
		// the script writes into it.
		m.idText = id;
		return m;
	}

	/// <summary>
	/// These helpers load by folder-qualified name, so a caller passes only the last part, for
	/// example "Focus" for "Materials/Focus".
	/// </summary>
	static Material Mat(string name) { return Resources.Load<Material>("Materials/" + name); }
	static AudioClip Clip(string name) { return Resources.Load<AudioClip>("Sound/" + name); }
	static GameObject Pf(string path) { return Engine.Prefab(path); }

	static Camera MainCamera()
	{
		GameObject g = Go("Main Camera", null, 0, 0, -5);
		// The tag makes this camera Camera.main, which Host.ScreenPoint uses for every csButton
		// and for any csSimpleButton without its own myCam.
		g.tag = "MainCamera";
		Camera c = g.AddComponent<Camera>();
		// An orthographic size of 5 shows 5 units above and below the centre, so the UI keeps y
		// within about ±5. The camera at z -5 looks toward the UI at z 5.
		c.orthographic = true;
		c.orthographicSize = 5;
		g.AddComponent<AudioListener>();
		return c;
	}

	// csButton: collider on the root, the "PANNEL" with its "strTitle" text (label, or the localized text id).
	static csButton Btn(Transform parent, string name, int id, csMobileHelper handler, float x, float y, string label = null,
		csText.Type idText = csText.Type.NONE, float w = 2.4f)
	{
		// The collider on the root is w wide and 0.7 high. This root is what Host finds and taps.
		GameObject g = Go(name, parent, x, y);
		Box(g, w, 0.7f);
		csButton b = g.AddComponent<csButton>();
		b.buttonID = id;
		b.handler = handler;
		b.idText = idText;
		b.Rotate = false;
		GameObject pan = Go("PANNEL", g.transform, 0, 0);
		Quad(pan, w, 0.7f);
		// The title is the given label; with no label, the button's own name when it has no text
		// id, otherwise empty for the script to fill. Example: Btn(u, "Share", 5, m, ...) shows
		// "Share". An empty title makes Host.Label fall back to the object's name.
		Text("strTitle", pan.transform, 0, 0, label ?? (idText == csText.Type.NONE ? name : string.Empty));
		return b;
	}

	// csSimpleButton (or a subclass): collider and a quad on the root, a label text.
	static T SBtn<T>(Transform parent, string name, int id, csMobileHelper handler, float x, float y, string label, float w = 2.4f, float h = 0.7f)
		where T : csSimpleButton
	{
		GameObject g = Go(name, parent, x, y);
		Box(g, w, h);
		Quad(g, w, h);
		// The generic type lets a caller add a csSimpleButton subclass; every caller here passes
		// csSimpleButton itself.
		T b = g.AddComponent<T>();
		b.id = id;
		b.handler = handler;
		// With a null label there is no text child, so Host.Label returns the object's name. An
		// empty label such as "" adds a text that Label skips, with the same result.
		if (label != null)
			Text("label", g.transform, 0, 0, label);
		return b;
	}

	// A clipped scroll view (csScrollView1): its collider (set back) frames the view, the document scrolls under it.
	static csScrollView1 Scroll(Transform parent, float x, float y, float w, float h, float docScale)
	{
		GameObject v = Go("View", parent, x, y);
		BoxCollider c = Box(v, w, h, 0.1f);
		// The view's collider sits 1 unit behind the view's origin and is only 0.1 deep, so the
		// rows in the document in front of it are hit first. The dragger uses it as its frame.
		c.center = new Vector3(0, 0, 1);
		csScrollView1 s = v.AddComponent<csScrollView1>();
		// The document camera stands 10 units in front of the view at depth 1, and csClipRect on
		// that camera is handed to the script as its clip.
		GameObject cg = Go("Camera:Document", v.transform, 0, 0, -10);
		s.cam = cg.AddComponent<Camera>();
		s.cam.orthographic = true;
		s.cam.depth = 1;
		s.clip = cg.AddComponent<csClipRect>();
		GameObject d = Go("Document", v.transform, 0, 0);
		// The document is scaled by docScale; the ranking list passes 12, the language and nation
		// lists 6, the terms of use 1.
		d.transform.localScale = Vector3.one * docScale;
		s.objScroll = d.transform;
		s.dragger = d.AddComponent<csSimpleXYDragger>();
		s.dragger.col = c;
		return s;
	}

	static csSideInfo Side(Transform parent, string name, float x, float y, csBoard board, bool white)
	{
		GameObject g = Go(name, parent, x, y);
		csSideInfo s = g.AddComponent<csSideInfo>();
		s.Board = board;
		s.bWhiteCho = white;
		s.strInfo = Ms("Name", g.transform, 0.4f, 0.3f);
		s.strNation = Ms("Nation", g.transform, 0.4f, -0.1f);
		s.tLoc = Quad(Go("Flag", g.transform, -1, -0.1f), 0.5f, 0.35f).transform;
		s.tProfile = Quad(Go("Photo", g.transform, -1, 0.3f), 0.5f, 0.5f).transform;
		// Only sides on the board get grade, score and captured-pieces texts; the main menu's
		// champions and the record list's player pass a null board and get just name, nation, flag
		// and photo.
		if (board != null) {
			s.strGameInfo = Ms("Grade", g.transform, 0.4f, 0.7f);
			s.strScore = Ms("Score", g.transform, 0.4f, -0.5f);
			s.ChessScore = Text("Pieces", g.transform, 0.4f, -0.9f, "");
		}
		return s;
	}

	//------------------------------------------------------------ prefabs

	static GameObject TextButton()
	{
		GameObject g = Go("txtButton", null, 0, 0);
		Box(g, 2.4f, 0.7f);
		g.AddComponent<csButton>();
		Quad(Go("PANNEL", g.transform, 0, 0), 2.4f, 0.7f);
		// The title has to end up under PANNEL, as Btn builds it, so the same layout serves both
		// script-placed and level buttons.
		Text("strTitle", g.transform.Find("PANNEL"), 0, 0, "");
		return g;
	}

	// csDialog: a panel, the message above the answers (the script places the answer buttons), tips and count effects.
	static GameObject Dialog()
	{
		// Host.IsPopup checks for a csDialog whose object name starts with "pfDialog", so this
		// name decides whether the dialog's buttons are listed as answers.
		GameObject g = Go("pfDialog", null, 0, 0);
		// The panel is 0.5 behind the dialog's origin, so the message and the answer buttons stand
		// in front of it.
		Quad(Go("Panel", g.transform, 0, 0, 0.5f), 9, 5);
		csDialog d = g.AddComponent<csDialog>();
		// Host.Snapshot reads the dialog's message from the TextMesh on this object, with csMsText
		// as the fallback.
		d.dlgMessage = Text("Message", g.transform, 0, 1, "").gameObject;
		d.pfTips = Pf("UI/pfTips");
		d.tFXFlow = Go("FXFlow", g.transform, 0, -2).transform;
		d.tFXStandBy = Go("FXStandBy", g.transform, 0, -2).transform;
		return g;
	}

	// The language (csDlgLanguage, apply 1000) or nation (csDlgNation, apply 2) list with its line rows.
	static GameObject ListDialog(string name, bool language)
	{
		// These names do not start with "pfDialog", so Host does not treat these lists as popups:
		// their Apply and Close count as scene buttons, and their line items count as rows.
		GameObject g = Go(name, null, 0, 0);
		Quad(Go("Panel", g.transform, 0, 0, 1.5f), 8, 9);
		csDialog d;
		if (language) {
			csDlgLanguage l = g.AddComponent<csDlgLanguage>();
			l.pfNationButton = Pf("UI/pfLineItem");
			l.View = Scroll(g.transform, 0, 0.5f, 6.5f, 7, 6);
			d = l;
		} else {
			csDlgNation n = g.AddComponent<csDlgNation>();
			n.pfNationButton = Pf("UI/pfLineItem");
			n.View = Scroll(g.transform, 0, 0.5f, 6.5f, 7, 6);
			d = n;
		}
		// Both buttons report to the list script through its csDialog reference; Apply sends 1000
		// for the language list and 2 for the nation list, and Close sends 999 for both.
		Btn(g.transform, "Apply", language ? 1000 : 2, d, -1.4f, -3.8f, null, csText.Type.OK);
		Btn(g.transform, "Close", 999, d, 1.4f, -3.8f, null, csText.Type.CANCEL);
		return g;
	}

	static GameObject LineItem()
	{
		GameObject g = Go("pfLineItem", null, 0, 0);
		// The row's collider spans the whole 6-unit line, and Base sits 0.1 behind it, so a tap
		// anywhere on the line selects the row.
		Box(g, 6, 0.7f, 0.2f);
		csLineItem li = g.AddComponent<csLineItem>();
		li.tBase = Quad(Go("Base", g.transform, 0, 0, 0.1f), 6, 0.7f).transform;
		li.matFocus = Mat("Focus");
		li.matUnFocus = Mat("UnFocus");
		li.rImage = Quad(Go("Image", g.transform, -2.5f, 0), 0.6f, 0.4f);
		li.msTitle = Ms("Title", g.transform, 0.5f, 0);
		return g;
	}

	static GameObject Ranker(Transform parent, string name, float x, float y)
	{
		GameObject g = Go(name, parent, x, y);
		// A ranking row is 10 wide. Host.IsRow counts csRanker as a row, so "press #N" reaches it
		// by its height on screen.
		Box(g, 10, 0.6f, 0.2f);
		csRanker r = g.AddComponent<csRanker>();
		r.tBase = Quad(Go("Base", g.transform, 0, 0, 0.1f), 10, 0.6f).transform;
		r.matFocus = Mat("Focus");
		r.matUnFocus = Mat("UnFocus");
		r.tRank = Text("Rank", g.transform, -4.5f, 0, "").transform;
		r.tLSR = Text("LastRank", g.transform, -3.7f, 0, "").transform;
		r.tRP = Text("RP", g.transform, -2.6f, 0, "").transform;
		r.tVictory = Text("Victory", g.transform, -1.7f, 0, "").transform;
		r.tRecord = Text("Record", g.transform, -0.5f, 0, "").transform;
		r.tName = Text("Name", g.transform, 2, 0, "").transform;
		r.tLoc = Quad(Go("Flag", g.transform, 4.5f, 0), 0.5f, 0.35f).transform;
		// The popup sits 0.6 above the row's centre, next to its row.
		r.popup = Go("Popup", g.transform, 0, 0.6f).AddComponent<csSimplePopup>();
		return g;
	}

	// A record row: its root stands at its top left (csDlgRecordList stacks rows by their height).
	static GameObject Record()
	{
		GameObject g = Go("pfRecord", null, 0, 0);
		// Root at the top left: the 14 by 0.6 box is centred at (7, -0.3), so it spans x 0 to 14
		// and y -0.6 to 0. Host's tap at the bounds centre lands in the middle of the row.
		BoxCollider c = Box(g, 14, 0.6f, 0.2f);
		c.center = new Vector3(7, -0.3f, 0);
		csRecord r = g.AddComponent<csRecord>();
		r.tBase = Quad(Go("Base", g.transform, 7, -0.3f, 0.1f), 14, 0.6f).transform;
		r.matFocus = Mat("Focus");
		r.matUnFocus = Mat("UnFocus");
		r.tDate = Text("Date", g.transform, 1.3f, -0.3f, "").transform;
		r.tSide = Text("Side", g.transform, 3.2f, -0.3f, "").transform;
		r.tResult = Text("Result", g.transform, 5.2f, -0.3f, "").transform;
		r.tVSResult = Text("VS", g.transform, 7.4f, -0.3f, "").transform;
		r.tName = Text("Name", g.transform, 10, -0.3f, "").transform;
		r.tLoc = Quad(Go("Flag", g.transform, 13.2f, -0.3f), 0.5f, 0.35f).transform;
		return g;
	}

	/// <summary>
	/// A city has no collider, so it is never a button; Host only counts the active children of the
	/// globe.
	/// </summary>
	static GameObject City(string name)
	{
		GameObject g = Go(name, null, 0, 0);
		csCity c = g.AddComponent<csCity>();
		c.txtTitle = Text("Title", g.transform, 0, 0.3f, "").transform;
		c.txtInfo = Text("Info", g.transform, 0, -0.3f, "").transform;
		c.imgCity = Quad(Go("Image", g.transform, 0, 0), 1, 1).transform;
		return g;
	}

	// The chat log (csMsgLogDialog): tab (0) at its bottom, page (1, 2), send (3), mute (4).
	static GameObject MsgLog(Transform parent, float x, float y)
	{
		GameObject g = Go("MsgLog", parent, x, y);
		Quad(Go("Body", g.transform, 0, 0, 0.5f), 4.4f, 8);
		csMsgLogDialog m = g.AddComponent<csMsgLogDialog>();
		// The body is 8 high and centred, so its bottom edge is at -4. The 0.6-high tab at -4.35
		// spans -4.65 to -4.05, entirely below the body.
		csSimpleButton tab = SBtn<csSimpleButton>(g.transform, "Chat", 0, m, 0, -4.35f, "Chat", 1.6f, 0.6f);
		SBtn<csSimpleButton>(g.transform, "Prev", 1, m, -1.6f, -3.4f, "<", 0.8f, 0.6f);
		SBtn<csSimpleButton>(g.transform, "Next", 2, m, -0.7f, -3.4f, ">", 0.8f, 0.6f);
		SBtn<csSimpleButton>(g.transform, "Send", 3, m, 0.4f, -3.4f, "Send", 1.2f, 0.6f);
		m.btnMute = SBtn<csSimpleButton>(g.transform, "Mute", 4, m, 1.6f, -3.4f, "Mute", 1, 0.6f);
		m.msTitle = Ms("Title", g.transform, 0, 3.5f);
		m.msFrom = Ms("From", g.transform, 0.4f, 2.8f);
		m.msMsg = Ms("Message", g.transform, 0, 1.5f);
		m.tIcon = Quad(Go("Icon", g.transform, -1.6f, 2.8f), 0.6f, 0.6f).transform;
		m.inputBox = Quad(Go("Input", g.transform, 0, -2.7f), 4, 0.5f).transform;
		// The incoming signal drives two colour lerps, one on the tab and one on a small lamp at
		// the top right.
		m.incomming = new csSimpleColorLerp[] { tab.gameObject.AddComponent<csSimpleColorLerp>(),
			Quad(Go("Lamp", g.transform, 1.8f, 3.5f), 0.3f, 0.3f).gameObject.AddComponent<csSimpleColorLerp>() };
		m.buttonMotion = tab.gameObject.AddComponent<csSimpleMotion>();
		return g;
	}

	//------------------------------------------------------------ levels

	static void Intro()
	{
		MainCamera();
		// csGame is built in the intro and gets its sounds here.
		csGame g = new GameObject("Game").AddComponent<csGame>();
		g.sndAccepted = Clip("Accepted");
		g.sndDeclined = Clip("Declined");
		g.sndIncoming = Clip("Incoming");
		g.sndWarnning = Clip("Warnning");
		new GameObject("Intro").AddComponent<csIntro>();
		// The title is moved to z 5 after Text places it at the origin, so it stands with the
		// other UI in front of the camera.
		Text("Title", null, 0, 0, "Chess").transform.localPosition = new Vector3(0, 0, 5);
	}

	static void TermsOfUse()
	{
		MainCamera();
		GameObject g = Go("TOU", null, 0, 0, 5);
		csSimpleTextView2 v = g.AddComponent<csSimpleTextView2>();
		v.strPath = "TOU2015";
		v.Title = Text("Title", g.transform, 0, 4.3f, "").transform;
		v.mView = Scroll(g.transform, 0, 0.2f, 15, 7, 1);
		// The terms view's body is the scroll view's own collider, and the paper is a child of the
		// scrolled document, so it moves with the drag.
		v.Body = v.mView.GetComponent<Collider>();
		v.mPaper = Ms("Paper", v.mView.objScroll, 0, 0);
	}

	static void MainMenu()
	{
		MainCamera();
		GameObject ui = Go("_UI", null, 0, 0, 5);
		// The animation is built with an empty 0.5 s clip named "InApps", so the script can play
		// it by that name.
		ui.AddComponent<Animation>().AddClip(new AnimationClip() { name = "InApps", length = 0.5f }, "InApps");
		GameObject mg = Go("MainMenu", null, 0, 0, 5);
		csMainMenu m = mg.AddComponent<csMainMenu>();
		Transform u = ui.transform;

		Btn(u, "Start", 0, m, 5.6f, 2.2f, null, csText.Type.GAME_START);
		Btn(u, "Option", 2, m, 5.6f, 1.4f, null, csText.Type.GAME_CONFIG);
		Btn(u, "Ranking", 3, m, 5.6f, 0.6f, "Ranking");
		Btn(u, "RecordList", 4, m, 5.6f, -0.2f, "Records");
		Btn(u, "Offline_2Play", 14, m, 5.6f, -1, null, csText.Type.OFFLINE_2PLAYER);
		Btn(u, "GooglePlusMultiplay", 7, m, 5.6f, -1.8f, "Invite");
		Btn(u, "Achieve", 1, m, -7, -4.4f, "Achievements", csText.Type.NONE, 2.6f);
		Btn(u, "Share", 5, m, -4.4f, -4.4f);
		Btn(u, "Forum", 8, m, -2, -4.4f);
		Btn(u, "Language", 16, m, 0.4f, -4.4f);
		m.TextMode = Ms("Language", u, 0.4f, -3.6f);
		m.goSignIn = Btn(u, "GooglePlusSignIn", 6, m, 5.6f, 3.8f, null, csText.Type.GP_SIGNIN, 3).gameObject;
		m.goGuestLogIn = Btn(u, "GuestSignIn", 9, m, 5.6f, 3, null, csText.Type.GUEST_LOGIN, 3).gameObject;
		m.goTri2Player = Quad(Go("Tri2Player", u, 3.9f, -1), 0.3f, 0.3f).gameObject;
		m.goRatingMark = Quad(Go("RatingMark", u, 7.6f, 2.2f), 0.3f, 0.3f).gameObject;
		m.goVolunteer = Go("Volunteer", u, 0, 0);
		Btn(m.goVolunteer.transform, "Babel", 15, m, 2.9f, -4.4f, null, csText.Type.BETTER_EXPRESSION);
		m.VolunteerText = Ms("VolunteerText", m.goVolunteer.transform, 2.9f, -3.6f);
		m.AdsRemoveItemAndroid = Go("AdsRemoveAndroid", u, 0, 0);
		Btn(m.AdsRemoveItemAndroid.transform, "Buy", 888, m, 5.6f, -4.4f, null, csText.Type.BUY_STAR);
		m.AdsRemoveItemIOS = Quad(Go("AdsRemoveIOS", u, 7.6f, -4.4f), 0.3f, 0.3f).gameObject;
		m.AdsRemovedInfo = Text("AdsRemoved", u, 5.6f, -3.6f, "Ads removed").gameObject;
		// The ads-removed note starts hidden.
		m.AdsRemovedInfo.SetActive(false);
		m.BannerHouseAds = Go("BannerHouseAds", u, 0, 0);
		Btn(m.BannerHouseAds.transform, "OpenMarket", 10, m, -1, 4.4f, "House App");
		m.titleHouseApp = Ms("HouseApp", m.BannerHouseAds.transform, 1.8f, 4.4f);
		// The shop panel that the "InApps" animation shows.
		GameObject shop = Go("InApps", u, 0, 0);
		// The shop buttons sit under the InApps object and share the main menu as their handler,
		// like every other menu button.
		Btn(shop.transform, "Buy30", 8830, m, -1, 3.6f, "30 Stars");
		Btn(shop.transform, "TapJoy", 8900, m, -3.6f, 3.6f, "Free Stars");
		Btn(shop.transform, "Buy_Cancel", 889, m, 1.6f, 3.6f, null, csText.Type.CANCEL);

		// The profile board, the champions, the season and the invitations.
		GameObject pb = Go("PlayerBoard", u, -4.6f, 2.6f);
		Quad(Go("Panel", pb.transform, 0, 0, 0.3f), 7, 2.6f);
		csPlayerBoard p = pb.AddComponent<csPlayerBoard>();
		p.tID = Text("ID", pb.transform, -2.2f, 1, "").transform;
		p.tName = Text("Name", pb.transform, 0.3f, 1, "").transform;
		p.tPurchased = Text("Purchased", pb.transform, 2.5f, 0.55f, "").transform;
		p.tGrade = Text("Grade", pb.transform, 1.5f, 0.55f, "").transform;
		p.txtRecord = Ms("Record", pb.transform, -1.5f, -0.2f);
		p.txtVictory = Ms("Victory", pb.transform, 1.5f, -0.2f);
		p.txtRating = Ms("RP", pb.transform, -1.5f, -0.8f);
		p.txtRank = Ms("Rank", pb.transform, 1.5f, -0.8f);
		p.pfStar = Pf("UI/pfStar").transform;
		p.pfStarBurst = Pf("UI/pfStarBurst").transform;
		p.tPhoto = Quad(Go("Photo", pb.transform, -3, 0.2f), 0.8f, 0.8f).transform;
		m.myInfo = p;
		// Each champion side also becomes a button: a 5 by 1 collider and a csButton with ids 11,
		// 12 and 13.
		m.Champions = new csSideInfo[3];
		for (int i = 0; i < 3; i++) {
			csSideInfo s = Side(u, "Champion" + (i + 1), -5, -0.4f - i * 1.1f, null, true);
			Box(s.gameObject, 5, 1);
			csButton b = s.gameObject.AddComponent<csButton>();
			b.buttonID = 11 + i;
			b.handler = m;
			b.Rotate = false;
			// The title is CHAMP_1 plus i, so this relies on the next enum values naming the
			// second and third champions. Host.Label joins all of the side's texts, so the
			// button's label includes the name as well as the title.
			Text("Title", s.transform, -2, 0.3f, csText.get(csText.Type.CHAMP_1 + i));
			m.Champions[i] = s;
		}
		m.csInfo = Ms("Info", u, 0, -4.85f);
		m.SeasonInfo = Ms("Season", u, 0, 1.2f);
		m.SeasonDay = Ms("SeasonDays", u, 0, 0.8f);
		m.mtRound = Ms("Round", u, 0, 0.3f);
		m.mtInvitation = Ms("Invitations", u, 7.6f, -1.8f);
		m.smInvitation = m.mtInvitation.gameObject.AddComponent<csSimpleMotion>();

		GameObject scene = new GameObject("_Scene");
		// The globe stands 20 units behind the camera at three times its size. It is put back on
		// layer 0 so UI raycasts on layer 8 pass by it.
		GameObject earth = Go("Earth", scene.transform, 0, -1.5f, 20);
		earth.layer = 0;
		earth.transform.localScale = Vector3.one * 3;
		Quad(earth, 1, 1, 1);
		earth.AddComponent<Rigidbody>();
		csEarth e = earth.AddComponent<csEarth>();
		e.Sun = Go("Sun", scene.transform, 0, 10, 20).transform;
	}

	static void Board()
	{
		Camera uiCam = MainCamera();
		// The board is on layer 4, 100 units below the UI. Its 7 by 7 collider spans the centres
		// of the corner squares, one unit per square. Host.SquarePoint aims at its top face; for
		// "e2" that is local x -3.5 + 4 = 0.5 and z -3.5 + 1 = -2.5.
		GameObject bg = Go("Board", null, 0, -100, 0);
		bg.layer = 4;
		Box(bg, 7, 0.2f, 7);
		bg.AddComponent<Animation>().AddClip(new AnimationClip() { name = "notyourturn", length = 0.5f }, "notyourturn");
		bg.AddComponent<AudioSource>().playOnAwake = false;
		csBoard b = bg.AddComponent<csBoard>();
		// There is one image path and one board material per piece set, matching the Set0 and Set1
		// prefabs registered above.
		b.strImagePath = new string[] { "Pieces/Set0/", "Pieces/Set1/" };
		b.matBoard = new Material[] { Mat("Board0"), Mat("Board1") };
		b.goBoard = Quad(Go("BoardMesh", bg.transform, 0, -0.1f), 8.4f, 0.1f, 8.4f).gameObject;
		b.boardSurface = Go("Surface", bg.transform, 0, 0.1f);
		b.bgTexture = Quad(Go("Background", null, 0, -110, 0), 40, 0.1f, 40).transform;
		b.pfLightFocus = Pf("FX/LightFocus");
		b.pfNextMove = Pf("FX/NextMove");
		b.pfLastMoved = Pf("FX/LastMoved");
		b.pfBannedMove = Pf("FX/BannedMove");
		b.pfCaptureEffect = Pf("FX/CaptureEffect");
		b.pfCastling = Pf("FX/Castling");
		b.pfEnPassant = Pf("FX/EnPassant");
		b.pfCheck = Pf("FX/Check");
		b.sndMoved = Clip("Moved");
		b.sndLight = Clip("Light");
		b.sndCapture = Clip("Capture");
		b.sndStart = Clip("Start");
		// The board camera (csCamera moves it between the top and the side view of the board below its pivot).
		GameObject vc = Go("ViewCamera", Go("CameraPivot", null, 0, -80, 0).transform, 0, 0);
		vc.transform.localRotation = Quaternion.Euler(90, 0, 0);
		vc.AddComponent<Camera>().fieldOfView = 28.9f;
		// Host.SquarePoint projects through viewCamera's camera, and uiCamera keeps the main
		// camera for the UI.
		b.viewCamera = vc;
		b.boardCam = vc.AddComponent<csCamera>();
		b.uiCamera = uiCam;

		GameObject ui = Go("_UI", null, 0, 0, 5);
		Transform u = ui.transform;
		Btn(u, "Exit", 999, b, 7.1f, 4.4f, null, csText.Type.DLG_EXIT, 2);
		// The 2D/3D button reports to the board camera script, not to the board; every other
		// button on this level goes to csBoard.
		Btn(u, "View", 300, b.boardCam, 7.1f, 3.6f, "2D/3D", csText.Type.NONE, 2);
		b.btnForum = Btn(u, "Forum", 200, b, 7.1f, -4.4f, null, csText.Type.NONE, 2).gameObject;
		b.p1Info = Side(u, "White", -6.2f, -3.6f, b, true);
		b.p2Info = Side(u, "Black", -6.2f, 3.6f, b, false);
		// Each clock reports a timeout to the board.
		b.WhiteClock = Clock(u, "WhiteClock", -6.2f, -1.6f, b);
		b.BlackClock = Clock(u, "BlackClock", -6.2f, 1.6f, b);
		// Network play: "are you there?" (100), draw offer (101), the chat log.
		b.uiPlay = Go("uiPlay", u, 0, 0);
		// The network-only buttons live under uiPlay, so the board can show or hide them together.
		b.btnASk = Btn(b.uiPlay.transform, "Ask", 100, b, 7.1f, 1.2f, "Are you there?", csText.Type.NONE, 2).gameObject;
		b.btnDraw = Btn(b.uiPlay.transform, "Draw", 101, b, 7.1f, 0.4f, "Draw?", csText.Type.NONE, 2).gameObject;
		MsgLog(b.uiPlay.transform, -6, 0);
		// Replay: rewind, back, forward, -10, +10, auto, speed; move counter, speed and countdown.
		b.uiReplay = Go("uiReplay", u, 0, 0);
		Transform r = b.uiReplay.transform;
		string[] labels = { "|<", "<", ">", "<<10", "10>>", "Auto", "Speed" };
		csButton[] rb = new csButton[7];
		// The replay buttons get ids 10 to 16 and go down in steps of 0.75, from 2.6 to 2.6 - 6 ×
		// 0.75 = -1.9 for "Speed".
		for (int i = 0; i < 7; i++)
			rb[i] = Btn(r, "Replay" + labels[i], 10 + i, b, 7.1f, 2.6f - i * 0.75f, labels[i], csText.Type.NONE, 2);
		// The script gets the PANNELs of Auto and Speed, not the buttons, and the speed text is
		// placed on the Speed row at x 5.6, beside the button.
		b.tAuto = rb[5].transform.Find("PANNEL");
		b.t1 = rb[6].transform.Find("PANNEL");
		b.t1Text = Ms("ReplaySpeed", r, 5.6f, 2.6f - 6 * 0.75f);
		b.t10 = Quad(Go("ReplayLamp", r, 5.6f, -3.4f), 0.4f, 0.4f).transform;
		b.t10Text = Ms("ReplayCountdown", r, 5.6f, -2.9f);
		b.mtMoveCounter = Ms("MoveCounter", r, 7.1f, -3.4f);
	}

	static csClock Clock(Transform parent, string name, float x, float y, csBoard board)
	{
		GameObject g = Go(name, parent, x, y);
		g.AddComponent<AudioSource>().playOnAwake = false;
		csClock c = g.AddComponent<csClock>();
		c.LightOn = Mat("LightOn");
		c.LightOff = Mat("LightOff");
		c.Expired = Mat("Expired");
		c.tickSound = Clip("Tick");
		c.WarnSound = Clip("Warn");
		c.ClockBody = Quad(Go("Body", g.transform, 0, 0, 0.2f), 2.4f, 1.1f).gameObject;
		// A clock reaches the board only through this handler, so a clock built without it has
		// nobody to report a timeout to.
		c.OnTimeoutHandler = board;
		GameObject l = Go("Light", g.transform, -0.9f, 0.3f);
		Quad(l, 0.3f, 0.3f);
		c.lightCIG = l.AddComponent<csSimpleColorLerp>();
		c.decoLight = l.transform;
		c.pfChoilgi = Pf("FX/Choilgi");
		c.tTime = Text("Time", g.transform, 0.2f, 0, "").transform;
		c.tExtend = Text("Periods", g.transform, 0.9f, 0.3f, "").transform;
		return c;
	}

	static void Option()
	{
		MainCamera();
		GameObject g = Go("Option", null, 0, 0, 5);
		csOption o = g.AddComponent<csOption>();
		Transform u = g.transform;
		// One row per setting: its button (the enum value of csOption.ButtonID) and the value shown beside it.
		Func<string, int, csText.Type, float, float, Transform> row = (name, id, t, x, y) => {
			Btn(u, name, id, o, x, y, null, t, 2.6f);
			return Text(name + "Value", u, x + 2.4f, y, "").transform;
		};
		o.txtMusic = row("Music", 0, csText.Type.OPT_MUSIC, -7, 3.6f);
		o.txtEffect = row("Effect", 1, csText.Type.OPT_EFFECT, -7, 2.8f);
		o.txtVoice = row("Voice", 4, csText.Type.OPT_VOICE, -7, 2);
		o.txtView = row("View", 2, csText.Type.OPT_DEFAULT_VIEW, -7, 1.2f);
		o.txtMove = row("Move", 3, csText.Type.OPT_MOVE, -7, 0.4f);
		o.txtCheck = row("CheckAlarm", 5, csText.Type.IAP_CHECK_NOTIFY, -7, -0.4f);
		o.txtHeat = row("BatterySave", 11, csText.Type.OPT_HEATREDUCE, -7, -1.2f);
		o.txtVideoAds = row("VideoAds", 8, csText.Type.OPT_VIDEOADS, -7, -2);
		o.txtChessPiece = row("PieceSet", 13, csText.Type.OPT_GRAPHIC, -7, -2.8f);
		Btn(u, "Name", 10, o, 0, 3.6f, null, csText.Type.OPT_USERNAME, 2.6f);
		o.msName = Ms("MyName", u, 3, 3.6f);
		// The name box sits just behind the name text at the same point, 0.1 further back.
		o.inputBox = Quad(Go("NameBox", u, 3, 3.6f, 0.1f), 3, 0.6f).transform;
		Btn(u, "Nation", 15, o, 0, 2.8f, "Nation", csText.Type.NONE, 2.6f);
		o.NationFlag = Quad(Go("NationFlag", u, 2, 2.8f), 0.6f, 0.4f).transform;
		Btn(u, "ResetRecord", 6, o, 0, 2, null, csText.Type.IAP_RESET_RECORD, 2.6f);
		o.txtRating = Btn(u, "Rating", 7, o, 0, 1.2f, null, csText.Type.OPT_RATING, 2.6f).transform;
		Btn(u, "Report", 12, o, 0, 0.4f, null, csText.Type.OPT_REPORT, 2.6f);
		o.btnBabel = Btn(u, "Babel", 14, o, 0, -0.4f, null, csText.Type.BETTER_EXPRESSION, 2.6f).gameObject;
		// Sign-out, one per login type (csGame.LOGIN_TYPE order); the script shows the current one.
		o.goLogout = new GameObject[] {
			Btn(u, "GuestSignOut", 9, o, 0, -1.2f, "Guest: Sign out", csText.Type.NONE, 2.6f).gameObject,
			Btn(u, "SignOut", 9, o, 0, -1.2f, null, csText.Type.GP_SIGNOUT, 2.6f).gameObject };
		o.btnLogout = o.goLogout[1].transform.Find("PANNEL").GetComponent<Renderer>();
		foreach (GameObject l in o.goLogout)
			l.SetActive(false);
		string[] locs = { "KO", "EN", "JA", "DE", "ZH" };
		// The locale buttons are a grid of three per row with ids 1000 and up. For example, i = 3
		// goes to x 3.6 and y 2 - 0.8 = 1.2.
		for (int i = 0; i < locs.Length; i++)
			Btn(u, "Locale" + locs[i], 1000 + i, o, 3.6f + (i % 3) * 1.3f, 2 - (i / 3) * 0.8f, locs[i], csText.Type.NONE, 1.2f);
		o.txtInfo = Text("Version", u, 5, -2.8f, "").transform;
		Btn(u, "MainMenu", 999, o, 6.4f, -4.3f, null, csText.Type.OPT_MAINMENU, 2.6f);
	}

	static void Ceremony()
	{
		MainCamera();
		GameObject g = Go("Ceremony", null, 0, 0, 5);
		csCeremony c = g.AddComponent<csCeremony>();
		// Each particle system gets its own muted audio source on the same object.
		Func<string, ParticleSystem> ps = n => {
			GameObject p = Go(n, g.transform, 0, 0);
			p.AddComponent<AudioSource>().playOnAwake = false;
			return p.AddComponent<ParticleSystem>();
		};
		c.Tail = ps("Tail");
		c.Bomb = ps("Bomb");
		c.Cracker = ps("Cracker");
		c.title = Text("Title", g.transform, 0, 2, "").transform;
		c.info = Text("Info", g.transform, 0, 0.5f, "").transform;
		// The OK button's label is read from csText at build time, in the language set when the
		// level loads.
		SBtn<csSimpleButton>(g.transform, "OK", 999, c, 0, -3.5f, csText.get(csText.Type.OK));
	}

	static void Ranking()
	{
		MainCamera();
		GameObject g = Go("Ranking", null, 0, 0, 5);
		csDlgRanking d = g.AddComponent<csDlgRanking>();
		Transform u = g.transform;
		d.pfRanker = Pf("UI/pfRanker");
		d.sf3Title = Ms("Title", u, -5.5f, 4.3f);
		d.sfSeasonInfo = Ms("SeasonDays", u, 0, 4.3f);
		d.tSeason = Text("Season", u, 3.5f, 4.3f, "").transform;
		d.tTabs = new Transform[8];
		// There are 8 tab texts, 1.9 apart, from x -6.5 to 6.8.
		for (int i = 0; i < d.tTabs.Length; i++)
			d.tTabs[i] = Text("Tab" + i, u, -6.5f + i * 1.9f, 3.5f, "").transform;
		d.bottomTips = Text("Tips", u, 0, -4.6f, "").gameObject;
		// "Me" is a full ranking row on its own, outside the scroll view, so Host lists it as a
		// row too.
		d.my = Ranker(u, "Me", 0, -3.9f).GetComponent<csRanker>();
		d.View = Scroll(u, 0, -0.2f, 15, 6.4f, 12);
		SBtn<csSimpleButton>(u, "Back", 999, d, 7, -4.6f, csText.get(csText.Type.OPT_MAINMENU), 2.4f);
	}

	static void RecordList()
	{
		MainCamera();
		GameObject ui = Go("_UI", null, 0, 0, 5);
		Transform u = ui.transform;
		GameObject g = Go("RecordList", null, 0, 0, 5);
		csDlgRecordList d = g.AddComponent<csDlgRecordList>();
		d.pfRecord = Pf("UI/pfRecord");
		d.goBottomTips = Text("Tips", u, 0, -4.7f, "").gameObject;
		d.infoPlayer = Side(u, "Player", -5.5f, 4.2f, null, true);
		d.sf3Title = Ms("Title", u, 0, 4.2f);
		d.tTitleArea = Quad(Go("TitleArea", u, 0, 4.2f, 0.2f), 3, 0.8f).transform;
		d.tTabs = new Transform[8];
		for (int i = 0; i < d.tTabs.Length; i++)
			d.tTabs[i] = Text("Tab" + i, u, -6.5f + i * 2, 3.3f, "").transform;
		d.uiRoot = Go("List", u, -7.2f, 2.9f).transform;
		// Three buttons with ids -1, -2 and -3 and empty labels, so Host shows them by their names
		// "Button0" to "Button2". The fourth slot is only a text.
		int[] ids = { -1, -2, -3 };
		d.tButtons = new Transform[4];
		for (int i = 0; i < 3; i++)
			d.tButtons[i] = SBtn<csSimpleButton>(u, "Button" + i, ids[i], d, -5 + i * 2.6f, -3.8f, "").transform;
		d.tButtons[3] = Text("Button3", u, 3, -4.6f, "").transform;
		// RL_TITLE is split on '/'; it needs at least two parts, the first for MyRecords and the
		// second for Favorites.
		string[] titles = csText.get(csText.Type.RL_TITLE).Split('/');
		SBtn<csSimpleButton>(u, "MyRecords", 1, d, 2.8f, -3.8f, titles[0], 2.8f);
		SBtn<csSimpleButton>(u, "Favorites", 2, d, 5.8f, -3.8f, titles[1], 2.8f);
		csSimpleButton back = SBtn<csSimpleButton>(u, "toMainMenu", 999, d, 7, 4.4f, "Back", 2);
		// Two marks share one spot at the left of the back button; neither has a collider, so only
		// the button's own box takes taps.
		Quad(Go("cube", back.transform, -0.8f, 0), 0.3f, 0.3f);
		Quad(Go("sphere", back.transform, -0.8f, 0), 0.3f, 0.3f);
	}
}
