// The host: does the engine's part for the game. Registers the levels and prefabs (Scenes.cs), runs frames, types a
// user's taps through Input (screen points from the cameras, hit by the scripts' own raycasts) and reads the screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using GooglePlayGames;
using Object = UnityEngine.Object;

public static partial class Host
{
	/// <summary>Frames run after each command so its effects show (taps, level loads, server replies).</summary>
	public static int SettleFrames = 15;

	static bool registered;
	static object levelKey = new object();
	static float lastLevelTime = float.MaxValue;
	static readonly Dictionary<object, string> shown = new Dictionary<object, string>();
	static readonly List<object> pendingOrder = new List<object>();
	static readonly Dictionary<object, string> pending = new Dictionary<object, string>();
	static readonly List<string> said = new List<string>();

	/// <summary>Settings and registrations: server "host:port", persistent data folder, the Play Games peer's RID.</summary>
	public static void Setup(string server = null, string data = null, int peer = 0)
	{
		if (!string.IsNullOrEmpty(server))
			csGame.strServer = server;
		if (!string.IsNullOrEmpty(data)) {
			Directory.CreateDirectory(data);
			Application.persistentDataPath = Path.GetFullPath(data);
			// the device's Play Games player: one per data folder, so two hosts on one machine are two players
			PlayGamesPlatform.LocalPlayerId = "gpg-" + Path.GetFileName(Path.GetFullPath(data).TrimEnd('/', '\\'));
		}
		if (peer != 0)
			PlayGamesPlatform.PeerRID = peer;
		if (registered)
			return;
		registered = true;
		RegisterScenes();
		Engine.OnReset += Forget;
	}

	/// <summary>Loads level 0 and runs it until the game leaves the intro (at most 10 s of game time).</summary>
	public static void Start()
	{
		Forget();
		Engine.Start(0);
		for (int i = 0; i < 300 && Application.loadedLevel == 0 && !Engine.QuitRequested; i++)
			Frames(1);
		Frames(SettleFrames);
	}

	static void Forget()
	{
		lastLevelTime = float.MaxValue;
		shown.Clear(); pending.Clear(); pendingOrder.Clear(); said.Clear();
	}

	public static bool Quit { get { return Engine.QuitRequested; } }

	//------------------------------------------------------------ frames

	public static void Frames(int n)
	{
		for (int i = 0; i < n && !Engine.QuitRequested; i++) {
			Engine.Frame();
			Observe();
		}
	}

	public static void Wait(float seconds)
	{
		Frames(Mathf.CeilToInt(seconds / Engine.DefaultDeltaTime));
	}

	// Until the scripts have read what was typed, then a little more.
	static void Settle()
	{
		for (int i = 0; i < 30 && (Input.pendingSteps > 0 || GUI.pendingPresses > 0) && !Engine.QuitRequested; i++)
			Frames(1);
		if (GUI.pendingPresses > 0) {
			GUI.ClearPresses();
			Say("(nothing answered that press)");
		}
		Frames(SettleFrames);
	}

	//------------------------------------------------------------ commands

	/// <summary>Runs one typed command; false when it could not be done (the reason is in the output).</summary>
	public static bool Command(string line)
	{
		line = (line ?? string.Empty).Trim();
		int sp = line.IndexOf(' ');
		string cmd = (sp < 0 ? line : line.Substring(0, sp)).ToLowerInvariant();
		string arg = sp < 0 ? string.Empty : line.Substring(sp + 1).Trim();
		switch (cmd) {
		case "": return true;
		case "press": return Press(arg);
		case "double": return Press(arg, false, 2);
		case "answer": return Press(arg, true);
		case "tap": return Tap(arg);
		case "type": return Keyboard(arg, 0);
		case "done": return Keyboard(null, 1);
		case "cancel": return Keyboard(null, 2);
		case "wait":
			float s;
			if (!float.TryParse(arg.Length > 0 ? arg : "1", System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out s))
				return Fail("wait needs seconds");
			Wait(s);
			return true;
		case "show":
			foreach (KeyValuePair<object, string> kv in Snapshot())
				Say(kv.Value);
			return true;
		case "invitation":
			// the Play Games peer (--peer) invites us; "accept": the user accepted it from the notification
			if (!PlayGamesPlatform.DeliverInvitation(arg == "accept"))
				return Fail("no invitation: it needs Play Games sign-in and a peer (--peer RID)");
			Settle();
			return true;
		case "quit": Application.Quit(); return true;
		case "help":
			Say("press ID|LABEL|#ROW, double ID|LABEL|#ROW, tap e2 | tap X Y, answer N|LABEL, type TEXT, done, cancel, wait SECONDS, invitation [accept], show, quit");
			return true;
		}
		return Fail("unknown command '" + cmd + "' (help lists them)");
	}

	/// <summary>Taps (count times, quickly) the scene button with this id or label; dialog answers first when answer.</summary>
	public static bool Press(string what, bool answer = false, int count = 1)
	{
		// An immediate-mode GUI button drawn with that label first (the record list's ID field shows a number that is also a button id).
		bool gui = !answer && Array.IndexOf(GUI.drawnItems, "Button: " + what) >= 0;
		Component b = gui ? null : FindButton(what, answer);
		if (b == null) {
			if (gui) {
				GUI.PressButton(what);
				Settle();
				return true;
			}
			return Fail("no " + (answer ? "answer" : "button") + " '" + what + "'");
		}
		Vector3 p = ScreenPoint(b);
		for (int i = 0; i < count; i++)
			Input.SimulateTap(p);
		Settle();
		return true;
	}

	/// <summary>"e2": taps that square of the board; "X Y": taps that screen point (pixels from the bottom left).</summary>
	public static bool Tap(string what)
	{
		string[] xy = what.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
		float x, y;
		System.Globalization.CultureInfo ic = System.Globalization.CultureInfo.InvariantCulture;
		if (xy.Length == 2 && float.TryParse(xy[0], System.Globalization.NumberStyles.Float, ic, out x)
			&& float.TryParse(xy[1], System.Globalization.NumberStyles.Float, ic, out y)) {
			Input.SimulateTap(new Vector2(x, y));
			Settle();
			return true;
		}
		Vector3? sq = SquarePoint(what);
		if (sq == null)
			return Fail("no square '" + what + "' on screen");
		Input.SimulateTap(sq.Value);
		Settle();
		return true;
	}

	/// <summary>The on-screen keyboard: kind 0 types text, 1 presses Done, 2 cancels.</summary>
	public static bool Keyboard(string text, int kind)
	{
		TouchScreenKeyboard k = TouchScreenKeyboard.current;
		if (k == null)
			return Fail("no keyboard is open");
		if (kind == 0)
			k.HostType(text, false);
		else if (kind == 1)
			k.HostType(k.text, true);
		else
			k.HostCancel();
		Settle();
		return true;
	}

	static bool Fail(string why) { Say(why); return false; }
	static void Say(string s) { said.Add(s); }

	//------------------------------------------------------------ finding what to tap

	static bool Alive(Object o) { return o != null; }

	// Popup dialogs made from UI/pfDialog (their buttons are the answers).
	static bool IsPopup(Component c)
	{
		csDialog d = c as csDialog;
		return d != null && d.gameObject.name.StartsWith("pfDialog");
	}

	static bool IsRow(Component c) { return c is csRanker || c is csRecord || c is csLineItem; }

	static int IdOf(Component b)
	{
		csButton cb = b as csButton;
		return cb != null ? cb.buttonID : ((csSimpleButton)b).id;
	}

	static csDialog PopupOf(Component b)
	{
		for (Transform t = b.transform; t != null; t = t.parent) {
			csDialog d = t.GetComponent<csDialog>();
			if (d != null && IsPopup(d))
				return d;
		}
		return null;
	}

	// Buttons on screen: csButton and csSimpleButton (rows included) with a live collider.
	static List<Component> AllButtons()
	{
		List<Component> l = new List<Component>();
		foreach (Type t in new Type[] { typeof(csButton), typeof(csSimpleButton) })
			foreach (Object o in Object.FindObjectsOfType(t)) {
				Component c = (Component)o;
				Collider col = c.GetComponent<Collider>();
				if (col != null && col.enabled && ((Behaviour)c).enabled)
					l.Add(c);
			}
		return l;
	}

	static string Norm(string s) { return string.Join(" ", (s ?? string.Empty).ToLowerInvariant().Split(new char[] { ' ', '\n', '\r', '\t' }, StringSplitOptions.RemoveEmptyEntries)); }

	/// <summary>The button with this id, label or object name: answers of the newest popup dialog first when answer, scene buttons first otherwise.</summary>
	public static Component FindButton(string what, bool answer)
	{
		string w = Norm(what);
		int id;
		bool byId = int.TryParse(w, out id);
		List<Component> all = AllButtons();
		// "#N": the Nth row (list item) from the top of the screen
		if (w.StartsWith("#") && int.TryParse(w.Substring(1), out id)) {
			List<Component> rows = all.Where(IsRow).OrderByDescending(r => ScreenPoint(r).y).ToList();
			return id >= 1 && id <= rows.Count ? rows[id - 1] : null;
		}
		// newest popup first, then the others; scene buttons before popups unless answering
		all.Sort((a, b) => {
			csDialog da = PopupOf(a), db = PopupOf(b);
			int pa = da != null ? (answer ? 0 : 1) : (answer ? 1 : 0), pb = db != null ? (answer ? 0 : 1) : (answer ? 1 : 0);
			if (pa != pb) return pa.CompareTo(pb);
			return (db != null ? db.GetInstanceID() : 0).CompareTo(da != null ? da.GetInstanceID() : 0);
		});
		for (int pass = 0; pass < 3; pass++)
			foreach (Component b in all) {
				if (byId) {
					if (pass == 0 && IdOf(b) == id && !IsRow(b)) return b;
					continue;
				}
				string l = Norm(Label(b)), n = Norm(b.gameObject.name);
				if (pass == 0 && (l == w || n == w)) return b;
				if (pass == 1 && (l.StartsWith(w) || n.StartsWith(w))) return b;
				if (pass == 2 && w.Length >= 3 && l.Contains(w)) return b;
			}
		return null;
	}

	/// <summary>Where a user taps the button: its collider's centre seen through the camera its script raycasts from.</summary>
	public static Vector3 ScreenPoint(Component b)
	{
		csSimpleButton sb = b as csSimpleButton;
		Camera cam = sb != null && sb.myCam != null ? sb.myCam : Camera.main;
		return cam.WorldToScreenPoint(b.GetComponent<Collider>().bounds.center);
	}

	/// <summary>Screen point of a board square ("e2") on top of the board's collider. csBoard takes its square origins from
	/// the collider when it starts, before it turns the board for the black side, so the squares are the collider's local box.</summary>
	public static Vector3? SquarePoint(string sq)
	{
		csBoard b = csBoard.theBoard;
		if (!Alive(b) || !b.gameObject.activeInHierarchy || sq == null || sq.Length != 2)
			return null;
		int row = char.ToLowerInvariant(sq[0]) - 'a', col = sq[1] - '1';
		if (row < 0 || row > 7 || col < 0 || col > 7)
			return null;
		// the collider spans the centres of the corner squares: on the edge squares aim a quarter square inwards
		BoxCollider c = b.GetComponent<BoxCollider>();
		Vector3 min = c.center - c.size / 2;
		float x = row == 0 ? 0.25f : row == 7 ? 6.75f : row, z = col == 0 ? 0.25f : col == 7 ? 6.75f : col;
		Vector3 local = new Vector3(min.x + c.size.x * x / 7, min.y + c.size.y, min.z + c.size.z * z / 7);
		return b.viewCamera.camera.WorldToScreenPoint(b.transform.TransformPoint(local));
	}

	//------------------------------------------------------------ the screen

	static string TextOf(Component c)
	{
		TextMesh tm = c as TextMesh;
		return tm != null ? tm.text : ((csMsText)c).strText;
	}

	static IEnumerable<Component> Texts(Transform root)
	{
		foreach (Component c in root.GetComponentsInChildren<TextMesh>())
			yield return c;
		foreach (Component c in root.GetComponentsInChildren<csMsText>())
			yield return c;
	}

	/// <summary>What a button shows: the texts in it, in one line.</summary>
	public static string Label(Component b)
	{
		List<string> l = new List<string>();
		foreach (Component c in Texts(b.transform)) {
			string s = TextOf(c);
			if (!string.IsNullOrEmpty(s))
				l.Add(s.Replace("\r", "").Replace('\n', ' ').Trim());
		}
		return l.Count > 0 ? string.Join(" | ", l) : b.gameObject.name;
	}

	static bool Under<T>(Transform t) where T : Component
	{
		for (; t != null; t = t.parent)
			if (t.GetComponent<T>() != null)
				return true;
		return false;
	}

	/// <summary>The board as 8x8 letters (white upper case), rank 8 on top; null when no board is shown.</summary>
	public static string BoardText()
	{
		csBoard b = csBoard.theBoard;
		if (!Alive(b) || !b.gameObject.activeInHierarchy || b.pcs == null)
			return null;
		char[,] g = new char[8, 8];
		for (int x = 0; x < 8; x++)
			for (int y = 0; y < 8; y++)
				g[x, y] = '.';
		foreach (piece p in b.pcs)
			if (p != null && !p.bCaptured && p.x >= 0 && p.x < 8 && p.y >= 0 && p.y < 8) {
				char c = "?KQRBNP?"[(p.nType >> 8) & 7];
				g[p.x, p.y] = p.bSide ? c : char.ToLowerInvariant(c);
			}
		StringBuilder sb = new StringBuilder("  a b c d e f g h");
		for (int y = 7; y >= 0; y--) {
			sb.Append('\n').Append(y + 1);
			for (int x = 0; x < 8; x++)
				sb.Append(' ').Append(g[x, y]);
		}
		return sb.ToString();
	}

	/// <summary>Everything shown now, one entry per item (key: the object it comes from).</summary>
	public static List<KeyValuePair<object, string>> Snapshot()
	{
		List<KeyValuePair<object, string>> l = new List<KeyValuePair<object, string>>();
		Action<object, string> add = (k, v) => l.Add(new KeyValuePair<object, string>(k, v));
		// each load of a level is its own item, so its line comes before what the level shows
		if (Time.timeSinceLevelLoad < lastLevelTime)
			levelKey = new object();
		lastLevelTime = Time.timeSinceLevelLoad;
		add(levelKey, "level " + Application.loadedLevel + " " + Application.loadedLevelName);
		foreach (Type t in new Type[] { typeof(TextMesh), typeof(csMsText) })
			foreach (Object o in Object.FindObjectsOfType(t)) {
				Component c = (Component)o;
				string s = TextOf(c);
				if (string.IsNullOrEmpty(s) || Under<csButton>(c.transform) || Under<csSimpleButton>(c.transform)
					|| Under<csSpotMessage>(c.transform) || PopupOf(c) != null)
					continue;
				Transform pt = c.transform.parent;
				add(c, (pt != null && pt.parent != null ? pt.name + "/" : string.Empty) + c.gameObject.name.Replace("(Clone)", "") + ": " + s);
			}
		List<string> buttons = new List<string>();
		foreach (Component b in AllButtons()) {
			if (IsRow(b))
				add(b, "row: " + Label(b));
			else if (PopupOf(b) == null)
				buttons.Add("[" + IdOf(b) + "] " + Label(b));
		}
		if (buttons.Count > 0)
			add("buttons", "buttons: " + string.Join("  ", buttons));
		foreach (Object o in Object.FindObjectsOfType(typeof(csDialog))) {
			csDialog d = (csDialog)o;
			if (!IsPopup(d))
				continue;
			string msg = d.dlgMessage != null ? TextOf((Component)d.dlgMessage.GetComponent<TextMesh>() ?? d.dlgMessage.GetComponent<csMsText>()) : string.Empty;
			List<string> answers = new List<string>();
			bool started = true;
			foreach (csButton b in d.GetComponentsInChildren<csButton>().OrderBy(x => x.buttonID)) {
				answers.Add("[" + b.buttonID + "] " + Label(b));
				started &= Label(b) != b.gameObject.name;
			}
			if (!started)		// shown from its next frame, when its texts are set
				continue;
			add(d, "dialog: " + msg + (answers.Count > 0 ? "\n  answers: " + string.Join("  ", answers) : string.Empty));
		}
		foreach (Object o in Object.FindObjectsOfType(typeof(csSpotMessage))) {
			csSpotMessage m = (csSpotMessage)o;
			if (m.mMsg != null && !string.IsNullOrEmpty(m.mMsg.strText))
				add(m, "spot: " + m.mMsg.strText);
		}
		// the main menu's globe: the city it has turned to (it stops spinning for one) and how many cities are lit on it
		csEarth earth = Alive(csMainMenu.goEarth) ? csMainMenu.goEarth.GetComponent<csEarth>() : null;
		if (earth != null) {
			int lit = earth.transform.Cast<Transform>().Count(t => t.gameObject.activeSelf), city = -1;
			for (int i = 0; i < 20 && earth.fRPS <= 0; i++) {
				Vector2 a = csCity.getCityAngle(i);
				if (Mathf.Abs(Quaternion.Dot(Quaternion.AngleAxis(a.y, Vector3.left) * Quaternion.AngleAxis(a.x, Vector3.up), earth.transform.rotation)) > 0.9999f)
					city = i;
			}
			add("globe", "globe: " + (city >= 0 ? (csAchievement.Type)city + ", " : "") + lit + " of 20 cities lit");
		}
		string board = BoardText();
		if (board != null)
			add("board", board);
		TouchScreenKeyboard k = TouchScreenKeyboard.current;
		if (k != null)
			add("keyboard", "keyboard: [" + k.text + "] (type TEXT, done, cancel)");
		string[] gui = GUI.drawnItems;
		if (gui.Length > 0)
			add("gui", "gui: " + string.Join("  ", gui));
		return l;
	}

	// Each frame: what changed since it was last printed waits in pending (latest value, first-change order).
	static void Observe()
	{
		HashSet<object> now = new HashSet<object>();
		foreach (KeyValuePair<object, string> kv in Snapshot()) {
			now.Add(kv.Key);
			string old;
			if (shown.TryGetValue(kv.Key, out old) && old == kv.Value && !pending.ContainsKey(kv.Key))
				continue;
			if (!pending.ContainsKey(kv.Key))
				pendingOrder.Add(kv.Key);
			pending[kv.Key] = kv.Value;
		}
		// what is gone shows again when it comes back
		foreach (object k in shown.Keys.ToList())
			if (!now.Contains(k))
				shown.Remove(k);
	}

	/// <summary>The lines to print: messages of the last commands, then what changed on screen since the last call.</summary>
	public static List<string> TakeOutput()
	{
		List<string> l = new List<string>(said);
		said.Clear();
		foreach (object k in pendingOrder) {
			string v = pending[k], old;
			if (shown.TryGetValue(k, out old) && old == v)
				continue;
			shown[k] = v;
			l.Add(v);
		}
		pending.Clear();
		pendingOrder.Clear();
		return l;
	}
}
