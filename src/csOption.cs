/*
 * Runs the options screen: it reads player settings from PlayerPrefs into static flags, shows each
 * one as a label, and flips them when buttons are pressed. Button presses reach OnClick(int,
 * object) through their ButtonID; each handler changes its state and then redraws every label with
 * updateDisplay. Start and dialog returns set csGame.bDirty instead, so the next Update redraws
 * and hides the wait indicator. Renaming opens a touch keyboard whose result OnGUI polls while
 * bEditName is set. MAINMENU pushes a changed name, saves every setting and calls
 * csGame.ReturnLevel.
 */
using System;
using System.Text;
using UnityEngine;

public class csOption : csMobileHelper
{
	/// <summary>
	/// Values are the integer IDs passed to OnClick(int, object). The locale IDs start at 1000, so
	/// subtracting LOC_KOREA gives a locale index from 0 to 4.
	/// </summary>
	private enum ButtonID
	{
		MUSIC,
		EFFECT,
		VIEW,
		MOVE,
		VOICE,
		IAP_CHECK_NOTIFY,
		IAP_RESET_RECORD,
		RATING,
		VIDEO_ADS,
		SIGN_OUT,
		CHANGE_NAME,
		HEAT_REDUCE,
		REPORT,
		COMM_LAG_WARN,
		BABEL,
		SET_MY_NATION,
		MAINMENU = 999,
		LOC_KOREA = 1000,
		LOC_USA,
		LOC_JPN,
		LOC_GER,
		LOC_CHN
	};

	/// <summary>
	/// nPieceSet cycles modulo this value, so it is always 0 or 1 after a click.
	/// </summary>
	private const int MAX_PIECE_SET = 2;
	public Transform txtMusic;
	public Transform txtEffect;
	public Transform txtVoice;
	public Transform txtView;
	public Transform txtMove;
	public Transform txtCheck;
	public Transform txtHeat;
	public Transform txtInfo;
	public Transform txtRating;
	public Transform txtVideoAds;
	public Transform txtChessPiece;
	public Transform inputBox;
	public Transform NationFlag;
	public GameObject btnBabel;
	public Renderer btnLogout;
	public GameObject[] goLogout;
	/// <summary>
	/// These statics outlive the scene; load and save copy them to and from PlayerPrefs under fixed
	/// keys.
	/// </summary>
	public static bool bChat = true;
	public static bool bCheckAlarm = true;
	public static bool bDoubleClick;
	public static bool bTopView;
	public static bool bVideoAds = true;
	public static int nPieceSet;
	/// <summary>
	/// Saved under "Lang" and restored by load; no button here changes it.
	/// </summary>
	public static string strForceLanguage = string.Empty;
	public static bool bHeatReduce;
	public static bool bVideoAdsInitialized;
	public static bool bInterAdsInitialized;
	public GUISkin Skin;
	public csMsText msName;
	[HideInInspector]
	public string strOldName;
	[HideInInspector]
	public string strMaking;

	/// <summary>
	/// Non-null only while a name edit is in progress; a second CHANGE_NAME press uses it to
	/// cancel.
	/// </summary>
	private TouchScreenKeyboard keyboard;
	private bool bEditName;


	/// <summary>
	/// Awake runs before Start, so the flags are loaded before the first label is drawn.
	/// </summary>
	private void Awake() { load(); }

	public override void Start()
	{
		base.Start();

		// Keeps the name non-null so the comparison on MAINMENU and the name label always have a
		// string. strOldName is the snapshot used to detect a rename on exit.
		if (csGame.my.Name == null) { csGame.my.Name = string.Empty; }
		strOldName = csGame.my.Name;

		setText(txtInfo, "V " + csGameHelper.VERSION_NAME + "\nBuild " + csGameHelper.VERSION_CODE + "\n");
		// The rating button appears only when the current language has rating text.
		txtRating.gameObject.SetActive(!string.IsNullOrEmpty(csText.get(csText.Type.OPT_RATING_DATA)));
		// goLogout holds one object per login type, indexed by the enum's integer value.
		goLogout[(int)csGame.typeLogIn].SetActive(true);

		btnBabel.SetActive(!string.IsNullOrEmpty(csLocale.getBabelURL(true)));
		updateDisplay();
		// Makes the first Update redraw and clear the wait indicator.
		csGame.bDirty = true;
	}

	public override void Update()
	{
		base.Update();
		if (csGame.theGame != null && csGame.bDirty)
		{
			csGame.bDirty = false;
			updateDisplay();
			csGame.theGame.ShowWait(false);
		}
	}

	private void updateDisplay()
	{
		setText(txtMusic, csText.get(bMusic ? csText.Type.OPT_ON : csText.Type.OPT_OFF));
		setText(txtEffect, csText.get(bEffect ? csText.Type.OPT_ON : csText.Type.OPT_OFF));
		setText(txtVoice, csText.get(bChat ? csText.Type.OPT_ON : csText.Type.OPT_OFF));
		setText(txtView, csText.get(bTopView ? csText.Type.OPT_TOP : csText.Type.OPT_SIDE));
		setText(txtMove, csText.get(bDoubleClick ? csText.Type.OPT_DOUBLE : csText.Type.OPT_ONE));
		setText(txtCheck, csText.get(bCheckAlarm ? csText.Type.OPT_ON : csText.Type.OPT_OFF));
		setText(txtHeat, csText.get(bHeatReduce ? csText.Type.OPT_ON : csText.Type.OPT_OFF));
		setText(txtVideoAds, csText.get(bVideoAds ? csText.Type.OPT_ON : csText.Type.OPT_OFF));
		// Relies on GRP_STANDARD being followed by one text type per piece set; nPieceSet
		// ranges 0 to MAX_PIECE_SET - 1.
		setText(txtChessPiece, csText.get(csText.Type.GRP_STANDARD + nPieceSet));
		csRanker.SetNationFlag(NationFlag, csGameHelper.ISOCOUNTRY);
		msName.UpdateText(csGame.my.Name, 0, 0);
	}

	private void OnLocaleChanged()
	{
		updateDisplay();
		// Scans every GameObject in the scene so each csMsText can reload its text in the new
		// language.
		UnityEngine.Object[] goArray = FindObjectsOfType(typeof(GameObject));
		foreach (GameObject el in goArray)
		{
			csMsText ms = el.GetComponent<csMsText>();
			if (ms != null)
			{
				ms.OnLocaleChanged();
			}
		}
	}

	/// <summary>
	/// EscapeURL turns spaces into "+", which a mailto body would show literally, so they become
	/// %20.
	/// </summary>
	string URLEscape(string url) { return WWW.EscapeURL(url).Replace("+", "%20"); }

	public override void OnClick(csButton button) { OnClick(button.buttonID, button); }
	/// <summary>
	/// Returns true for every ID. MAINMENU returns early and skips the final updateDisplay.
	/// </summary>
	public override bool OnClick(int idButton, object param)
	{
		switch ((ButtonID)idButton)
		{
			case ButtonID.MUSIC: bMusic = !bMusic; break;
			case ButtonID.EFFECT: bEffect = !bEffect; break;
			case ButtonID.VOICE: bChat = !bChat; break;
			case ButtonID.VIEW: bTopView = !bTopView; break;
			case ButtonID.MOVE: bDoubleClick = !bDoubleClick; break;
			// Frame rate is reapplied at once so the heat setting takes effect without a restart.
			case ButtonID.HEAT_REDUCE: bHeatReduce = !bHeatReduce; csGame.UpdateFrameRate(); break;
			// Cycles the piece set 0, 1, 0…; the label comes from GRP_STANDARD + nPieceSet.
			case ButtonID.COMM_LAG_WARN: nPieceSet = (nPieceSet + 1) % MAX_PIECE_SET; break;
			case ButtonID.IAP_CHECK_NOTIFY:
				bCheckAlarm = !bCheckAlarm;
				// The help dialog is shown only when the alarm is turned off.
				if (!bCheckAlarm) { csGame.theGame.CreateDialog(csGame.DLG_TYPE.DLG_SIMPLE_TEXT, csText.get(csText.Type.OPT_CHECKOFF_HELP)); }
				break;
			case ButtonID.CHANGE_NAME:
				// A second press while the keyboard is open abandons the edit and leaves the name
				// unchanged.
				if (keyboard != null)
				{
					strMaking = string.Empty;
					CloseKeyboard();
				}
				else
				{
					// Anonymous players get a message and cannot rename.
					if (csGame.typeLogIn == csGame.LOGIN_TYPE.Anonymous)
					{
						csGame.theGame.CreateDialog(csGame.DLG_TYPE.DLG_SIMPLE_TEXT, csText.get(csText.Type.GUEST_DONTDOTHAT));
						break;
					}
					bEditName = true;
					strMaking = csGame.my.Name;
					keyboard = TouchScreenKeyboard.Open(csGame.my.Name, TouchScreenKeyboardType.Default, false, false, false, false);
				}
				break;
			case ButtonID.IAP_RESET_RECORD:
				// The message is formatted with the reset-record text and the number 10; nParam is
				// set on the returned dialog after it is created.
				csDialog dlg = csGame.theGame.CreateDialog(csGame.DLG_TYPE.DLG_BUY_WITH_STAR, string.Format(csText.get(csText.Type.IAP_MESSAGE), csText.get(csText.Type.IAP_RESET_RECORD), 10));
				dlg.nParam = 2;
				break;
			case ButtonID.RATING: csGame.theGame.CreateDialog(csGame.DLG_TYPE.DLG_REVIEW_BONUS, null); break;
			case ButtonID.REPORT:
				// The mail body carries the registration ID, device model and build code, each
				// URL-escaped.
				Application.OpenURL("mailto:help@support.example?subject=" + URLEscape("WCC Issue Report") + "&body=" + URLEscape("REG ID:" + csGame.my.RID + "\r\nH/W:" + SystemInfo.deviceModel + "\r\nS/W:" + csGameHelper.VERSION_CODE + "\r\n"));
				break;
			case ButtonID.BABEL: csGame.theGame.VolunteerTranslation(); break;
			case ButtonID.VIDEO_ADS:
				bVideoAds = !bVideoAds;
				// The native video-ad setup call is made at most once per run, the first time ads
				// are switched on.
				if (bVideoAds && !bVideoAdsInitialized)
				{
					bVideoAdsInitialized = true;
					csGame.theGame.MakeJavaCall("makeupVideoAds");
				}
				break;
			case ButtonID.MAINMENU:
				// Anonymous players always leave as "Guest", so UpdateName runs only if the stored
				// name was different.
				if (csGame.typeLogIn == csGame.LOGIN_TYPE.Anonymous) { csGame.my.Name = "Guest"; }
				if (strOldName != csGame.my.Name) { csGame.theGame.UpdateName(); }
				save();
				csGame.ReturnLevel();
				return (true);
			case ButtonID.SET_MY_NATION: csDialog.Create(0, "UI/pfDlgNationSelect", this, new Vector3(0, 0, -2)); break;
			case ButtonID.LOC_KOREA: case ButtonID.LOC_USA: case ButtonID.LOC_JPN: case ButtonID.LOC_GER: case ButtonID.LOC_CHN:
				// For example, LOC_JPN (1002) minus LOC_KOREA (1000) gives locale index 2.
				csLocale.setLocale(idButton - (int)ButtonID.LOC_KOREA);
				OnLocaleChanged();
				break;
			case ButtonID.SIGN_OUT:
				// The real-time session is cleaned up before the sign-out proceeds.
				if (csRealTimeManager.Instance != null) { csRealTimeManager.Instance.CleanUp(); }
				csGame.theGame.OnSignOut();
				break;
		}
		updateDisplay();
		return (true);
	}

	public override bool OnDlgReturn(csDialog dialog)
	{
		// A returning dialog, such as the nation selector, may change what is shown, so the next
		// Update redraws.
		csGame.bDirty = true;
		return base.OnDlgReturn(dialog);
	}

	/// <summary>
	/// The keys must match those in load; the check alarm uses "bCheckAlarm2".
	/// </summary>
	public static void save()
	{
		PlayerPrefs.SetInt("Music", bMusic ? 1 : 0);
		PlayerPrefs.SetInt("Effect", bEffect ? 1 : 0);
		PlayerPrefs.SetInt("Voice", bChat ? 1 : 0);
		PlayerPrefs.SetInt("bDoubleClick", bDoubleClick ? 1 : 0);
		PlayerPrefs.SetInt("bTopView", bTopView ? 1 : 0);
		PlayerPrefs.SetInt("bCheckAlarm2", bCheckAlarm ? 1 : 0);
		PlayerPrefs.SetInt("bHeatReduce", bHeatReduce ? 1 : 0);
		PlayerPrefs.SetInt("iBgTile", csBoard.iBackgroundTile);
		PlayerPrefs.SetInt("VideoAds", bVideoAds ? 1 : 0);
		PlayerPrefs.SetString("Lang", strForceLanguage);
		PlayerPrefs.SetInt("PieceSet", nPieceSet);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// When a key is missing, music, effects, voice, check alarm and video ads default to on, the
	/// background tile to 18 and the piece set to 0. The locale is then set from csLocale's
	/// default.
	/// </summary>
	public static void load()
	{
		bMusic = PlayerPrefs.GetInt("Music", 1) == 1;
		bEffect = PlayerPrefs.GetInt("Effect", 1) == 1;
		bChat = PlayerPrefs.GetInt("Voice", 1) == 1;
		bDoubleClick = PlayerPrefs.GetInt("bDoubleClick", 0) == 1;
		bTopView = PlayerPrefs.GetInt("bTopView", 0) == 1;
		bCheckAlarm = PlayerPrefs.GetInt("bCheckAlarm2", 1) == 1;
		bHeatReduce = PlayerPrefs.GetInt("bHeatReduce", 0) == 1;
		csBoard.iBackgroundTile = PlayerPrefs.GetInt("iBgTile", 18);
		bVideoAds = PlayerPrefs.GetInt("VideoAds", 1) == 1;
		strForceLanguage = PlayerPrefs.GetString("Lang", string.Empty);
		nPieceSet = PlayerPrefs.GetInt("PieceSet", 0);
		csLocale.setLocale(csLocale.getDefaultLocale());
	}

	private void CloseKeyboard()
	{
		// Hides the keyboard if it is still on screen before the reference is dropped.
		if (keyboard != null && keyboard.active) { keyboard.active = false; }
		keyboard = null;
		bEditName = false;
		msName.UpdateText(csGame.my.Name, 0, 0);
	}

	void OnGUI()
	{
		// Nothing is drawn or polled unless a name edit is active.
		if (!bEditName) { return; }
		SetGUIMatrix();
		GUI.skin = Skin;

		Rect r = new Rect();
		// The input box's world bounds are projected to screen space and then into GUI space
		// through the inverse GUI matrix.
		Vector3 min = GUI.matrix.inverse.MultiplyPoint(Camera.main.WorldToScreenPoint(inputBox.renderer.bounds.min));
		Vector3 max = GUI.matrix.inverse.MultiplyPoint(Camera.main.WorldToScreenPoint(inputBox.renderer.bounds.max));
		r.width = max.x - min.x;
		r.height = max.y - min.y;
		r.x = min.x;
		// Screen y grows upward and GUI y grows downward, so y is flipped against
		// DefaultScreenHeight.
		r.y = DefaultScreenHeight - min.y - r.height;
		GUIStyle style = GUI.skin.GetStyle("TextField");
		style.alignment = TextAnchor.MiddleLeft;

		if (keyboard != null)
		{
			// Cancel keeps the old name. Done stores the trimmed text, cut to at most 16 UTF-8
			// bytes.
			if (keyboard.wasCanceled)
			{
				CloseKeyboard();
			}
			else if (keyboard.done)
			{
				csGame.my.Name = makeShort(keyboard.text.Trim(), 16);
				CloseKeyboard();
			}
		}
	}

	/// <summary>
	/// Tries prefixes from longest to shortest and returns the first whose UTF-8 encoding fits
	/// nBytes. For example, six 3-byte characters (18 bytes) with a limit of 16 give 5 characters,
	/// which is 15 bytes.
	/// </summary>
	private string makeShort(string raw, int nBytes)
	{
		char[] chars = raw.ToCharArray();
		for (int i = chars.Length; i > 0; i--)
		{
			if (Encoding.UTF8.GetBytes(chars, 0, i).Length <= nBytes) { return (new string(chars, 0, i)); }
		}
		// Reached when raw is empty or even its first character exceeds nBytes.
		return (raw);
	}
}
