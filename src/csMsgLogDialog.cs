/*
 * Chat log panel for a match. Start registers OnTextIncomming as csGame.cbOnTextMessage, and
 * OnDestroy clears it. Messages from the board's two players collect in msgs, and nIndex picks the
 * one shown. Changes set bDirty so Update redraws the title and message once. Button ids drive it:
 * 0 slides the panel in or out, 1 and 2 browse, 3 opens the keyboard and then sends, and 4 toggles
 * muting.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;

public delegate void OnInputResult(csMsgLogDialog dialog, bool ok);
/// <summary>
/// Pairs a sender from the board with the decoded message text.
/// </summary>
public class csMsg
{
	public player	p;
	public string	strMessage;
	public csMsg(player p, string Msg)
	{
		this.p			= p;
		this.strMessage	= Msg;
	}
}
public class csMsgLogDialog : csMobileHelper
{
	public List<csMsg>		msgs			= new List<csMsg>();
	TouchScreenKeyboard		keyboard		=null;
	string					strChat			= string.Empty;
	public GUISkin			skin;
	public static csMsgLogDialog	theLog;
	
	public csMsText			msTitle;
	public csMsText			msMsg;
	public csMsText			msFrom;
	public Transform		inputBox;
	public Transform		tIcon;
	
	public csSimpleButton	btnMute;
	
	public csSimpleColorLerp[]	incomming;
	public csSimpleMotion	buttonMotion;
	
	bool					bDirty			= true;
	
	bool					bTyping			= false;
	int						nIndex			= 0;
	
	protected static string	strDialogPrefab	= "UI/pfMCDialog_MsgLog";

	public static bool		bMaximized;
	Vector3					downPosition;
	Vector3					orgPosition		= Vector3.zero;
	Transform				root;
	static public csMsgLogDialog Create()
	{
		// Spawned far off at x 1000; LateUpdate later eases it between its captured position and
		// the minimized one.
		GameObject		go	= (GameObject)UnityEngine.Object.Instantiate(Resources.Load(strDialogPrefab), new Vector3(1000, 0, -2), Quaternion.identity);
		
		return	go.GetComponent<csMsgLogDialog>();
	}
	public override void Start()
	{
		bMaximized		= false;
		theLog			= this;
		msgs.Clear();
		
		// Captured before OnMuteChange, so unmuting can restore the prefab's original off color.
		oldColor		= incomming[1].offColor;
		OnMuteChange();
		csGame.cbOnTextMessage = OnTextIncomming;
	}
	public void OnDestroy()
	{
		bMaximized		= false;
		csGame.cbOnTextMessage = null;
	}
	void LateUpdate()
	{
		// Vector3.zero marks the resting position as not captured yet; the minimized spot lies 8.5
		// scaled units above it.
		if (orgPosition == Vector3.zero) {
			orgPosition		= transform.position;
			downPosition	= transform.position + Vector3.up*8.5f*transform.localScale.y;
		}
		// Eases a fraction of the remaining distance each frame, scaled by 5 times deltaTime.
		transform.position	= Vector3.Lerp(transform.position, (bMaximized?orgPosition:downPosition), Time.deltaTime*5f);
	}
	Color	oldColor;
	void OnMuteChange()
	{
		incomming[1].offColor	= (csOption.bChat ? oldColor : new Color(0.5f, 0, 0));
		btnMute.transform.renderer.material.SetFloat("_Alpha", csOption.bChat ? 0.5f : 1);
	}
	public override void Update ()
	{
		if (bDirty) {
			bDirty		= false;

			msTitle.UpdateText(string.Format(csText.get(csText.Type.INFO_INCOMMING_MSG), msgs.Count>0?nIndex+1:0, msgs.Count));
			if (nIndex < msgs.Count)
				loadMsg(msgs[nIndex]);
		}
		// Once the newest message is shown in the open panel, flashing and the button motion stop.
		if (nIndex == msgs.Count - 1 && bMaximized) {
			foreach(csSimpleColorLerp img in incomming)
			{
                img.tAutoFlash = 0;
			}
			buttonMotion.bOn = false;
		}
	}
	void loadMsg(csMsg msg)
	{
		if (msg == null)
			return;
		tIcon.gameObject.SetActive(true);
		msFrom.gameObject.SetActive(true);
		msMsg.gameObject.SetActive(true);
		// The sender name is cut to 16 UTF-8 bytes. The texture is reset first so a sender without
		// an image doesn't keep the previous icon.
		msFrom.UpdateText(makeShort(msg.p.Name, 16));
		msMsg.UpdateText(msg.strMessage);
		tIcon.renderer.material.mainTexture	= null;
		if (msg.p.image != null) {
			tIcon.renderer.material.mainTexture	= msg.p.image;
		}
	}
	public void OnTextIncomming(int rid, byte[] raw)
	{
		if (csOption.bChat == false)
			return;
		player	p	= null;

		// Only the white or black player on the board can match; text from any other rid is
		// dropped. The player's own messages skip the flash and sound.
		if (csBoard.playerWhite!=null && csBoard.playerWhite.RID == rid) {
			p	= csBoard.playerWhite;
		}
		if (csBoard.playerBlack!=null && csBoard.playerBlack.RID == rid) {
			p	= csBoard.playerBlack;
		}
		if (p!=null) {
			if (rid != csGame.my.RID) {
				foreach(csSimpleColorLerp img in incomming)
				{
                    img.tAutoFlash = 1;
				}
				buttonMotion.bOn		= true;
                csSimpleSpotSound.Create("incomming");
			}
			msgs.Add(new csMsg(p, System.Text.Encoding.UTF8.GetString(raw)));
			// Each new message jumps the view to the newest entry.
			nIndex	= msgs.Count-1;
			bDirty	= true;
		}
	}
	void OnGUI()
	{		
		if (bTyping == false)
			return;
		SetGUIMatrix();
		GUI.skin	= skin;
		Rect rectWin = new Rect();
		
		Vector3 min = GUI.matrix.inverse.MultiplyPoint(Camera.main.WorldToScreenPoint(inputBox.renderer.bounds.min));
		Vector3 max = GUI.matrix.inverse.MultiplyPoint(Camera.main.WorldToScreenPoint(inputBox.renderer.bounds.max));
		
		rectWin.width  = max.x - min.x - 20;
		rectWin.height = max.y - min.y;
		rectWin.x = min.x + 10;
		rectWin.y = DefaultScreenHeight - min.y - rectWin.height;
		
		GUIStyle myTexStyle = GUI.skin.GetStyle ("TextField");
		myTexStyle.alignment = TextAnchor.MiddleLeft;
		

		// Polled every GUI pass: the text is trimmed and cut to 64 bytes. Cancel clears it before
		// action 3, so nothing is sent and typing ends.
		if (keyboard != null) {
			strChat	= makeShort(keyboard.text.Trim(), 64);
			if (keyboard.wasCanceled) {
				strChat = string.Empty;
				OnClick(3, null);
			} else if (keyboard.done) {
				OnClick(3, null);
			}
		}
	}
	string	makeShort(string raw, int nBytes)
	{
		char[] chars		= raw.ToCharArray();

		// Shortens one char at a time until the UTF-8 prefix fits: héllo with 3 bytes gives hé
		// (1+2 bytes). Empty input is returned unchanged.
		for (int i=chars.Length; i>0; i--) {
			if (Encoding.UTF8.GetBytes(chars, 0, i).Length <= nBytes) {
				return	new string(chars, 0, i);
			}
		}
		return	raw;
	}
	public void CloseKeyboard ()
	{
		if (keyboard != null && keyboard.active) {
			keyboard.active	= false;
			keyboard		= null;
		}
		strChat = string.Empty;
	}
	void DoAction()
	{
		// The first call opens the keyboard; the next one sends any text and ends typing.
		if (bTyping) {
			strChat.Trim();
			if (strChat.Length> 0) {
				byte[]	raw	= Encoding.UTF8.GetBytes(strChat.ToCharArray());
				if (csGame.net!=null)
				csGame.net.Talk(0, csGame.my.RID, csNetwork.ContentsType.Text, raw);
				// Chat is unmuted first because OnTextIncomming ignores text while muted, and that
				// local echo is what adds the sender's own message to the log.
				if (csOption.bChat == false) {
					csOption.bChat		= true;
					OnMuteChange();
				}
				OnTextIncomming(csGame.my.RID, raw);
			}
			bTyping	= false;
		} else {
			bTyping	= true;
			strChat = string.Empty;
			keyboard = TouchScreenKeyboard.Open (strChat, TouchScreenKeyboardType.Default, false, false, false, false, string.Empty);
		}
	}
	public override void OnClick(csButton button)
	{
        // A false result, such as browsing past either end, plays the failure sound.
        csSimpleSpotSound.Create(OnClick(button.buttonID, 0) ? "Button" : "ButtonFail");
	}
	public override bool OnClick(int idButton, object param)
	{
		switch (idButton) {
		case	0:
				bMaximized	= !bMaximized;
				break;
		case	1:
				if (nIndex > 0) {
					nIndex--;
					bDirty	= true;
				} else
					return false;
				break;
		case	2:
				if (nIndex < msgs.Count-1) {
					nIndex++;
					bDirty	= true;
				} else
					return false;
				break;
		case	3:
				DoAction();
				break;
		case	4:
				// Unmuting opens the panel and muting closes it; the setting is saved at once.
				csOption.bChat	= !csOption.bChat;
				bMaximized		= csOption.bChat;
				csGame.SaveUserData();
				OnMuteChange();
				break;
		}
		return	true;
	}
}
