/*
 * Builds a text panel from scenes of a text file. The title is set, and the body is written onto a
 * csMsText word-wrapped to the Body collider's on-screen width and shown in a csScrollView1. One
 * csButton is created per action label. A static callback gets the chosen action's integer
 * argument.
 */
using UnityEngine;
using System;

public class csSimpleTextView2 : csMobileHelper {
	public string strPath;
	public csScrollView1 mView;
	public Transform Title;
	public Collider Body;
	public csMsText mPaper;
	csTextFile txt = new csTextFile();
	
	public float Left_Margin, Right_Margine, Top_Margine, Bottom_Margine;
	static OnEventResult callback;
	
	public Font font;
	
	string strScene;
	string[] strActions = null;
	GameObject[] buttons = null;

	public static void setCallBack(OnEventResult cb) {
		callback = cb;
	}
	public override void Start() {
		base.Start();

		if(strPath != null)
			setText(strPath);
	}

	/// <summary>
	/// Reads scene 1 as the title, scene 10 as the body, and scene 11 as the '/'- or
	/// newline-separated action labels. The wrap width is set before the text is written so the
	/// lines break at the panel width.
	/// </summary>
	public void setText(string strPath) {
		if(!txt.open(strPath))
			return;

		if(txt.readScene(1))
			setText(Title, txt.readWholeSceneText());

		// skip topic
		txt.readScene(10);
		// get scene text
		strScene = txt.readWholeSceneText();
		SetWordWrap();
		
		// skip 'select'
		txt.readScene(11);
		strActions = txt.readWholeSceneText().Trim().Split(new char[]{'/','\n'});

		WriteOnPaper(strScene);
		CreateButton();
	}

	public void SetWordWrap() {
		// Measures the Body width minus both margins in screen pixels, as the distance between two
		// projected points on the main camera.
		Bounds bd = Body.bounds;
		float len = Camera.main.WorldToScreenPoint(new Vector3(bd.size.x - Right_Margine - Left_Margin, 0,0)).x
				   -Camera.main.WorldToScreenPoint(Vector3.zero).x;
		mPaper.SetWordWrap((int)len);
	}
	public void WriteOnPaper(string strText) {
		mPaper.UpdateText(strText, 0, 0);
		// Marks the scroll view so its layout is refit next frame.
		mView.SetDirty();
	}
	public void CreateButton() {
		buttons = new GameObject[strActions.Length];

		float w = 3;
		// The start x is -0.25 times the total width. Two actions give -1.5, so the buttons sit at
		// -1.5 and 1.5.
		float x = -0.25f * (strActions.Length * w);

		for(int n = 0; n < buttons.Length; n++) {
			buttons[n] = csButton.Create(n, strActions[n], this, Vector3.zero);
			buttons[n].transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
			buttons[n].transform.localPosition = new Vector3(x, -4.25f, -0.5f);
			x += w;
		}
	}
	public override void OnClick(csButton button) {
		base.OnClick(button);
		// The button ID is used as the action index; the callback's return value is ignored here.
		if(callback != null)
			callback(txt.getIntArg(button.buttonID), txt);
	}	
}
