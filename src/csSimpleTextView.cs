/*
 * Shows a scene of a text file in an IMGUI scroll box, with one button per action listed in the
 * file. Touch or mouse drags inside region move the scroll position. The velocity measured during
 * the drag continues as inertia after release and is damped linearly to zero. A static callback
 * receives each chosen action; when it returns true, the view destroys itself.
 */
using UnityEngine;
using System;

public class csSimpleTextView : csMobileHelper {
	public string strPath;
	public Transform Title;
	csTextFile txt = new csTextFile();
	
	public int margin_left, margin_top, margin_right, margin_bottom;
	
	public GUISkin Skin;
	/// <summary>
	/// Static, so a single callback is shared by every instance.
	/// </summary>
	static OnEventResult callback;
	
	string strScene;
	Vector2 scrollPosition = Vector2.zero;
	/// <summary>
	/// Last pointer position seen during the current drag.
	/// </summary>
	Vector2 hingePosition = Vector2.zero;
	
	/// <summary>
	/// Smoothed drag velocity in default-screen units per second.
	/// </summary>
	Vector2 dV = Vector2.zero;
	/// <summary>
	/// Inertial scroll velocity applied while no drag is in progress.
	/// </summary>
	Vector2 dScrollV = Vector2.zero;
	/// <summary>
	/// Inertia loses this much speed per second on each axis.
	/// </summary>
	float	damperScroll = 1250;
	
	/// <summary>
	/// Content height; -1 tells OnGUI to measure it again.
	/// </summary>
	float Height = 0;
	Rect region = new Rect();
	string[] strActions = new string[0];
	float dt;
	float rx;
	float ry;
	public static void setCallBack(OnEventResult cb) {
		callback = cb;
	}
	public override void Start() {
		base.Start();

		if(strPath != null)
			setText(strPath);

		ry = Screen.height / csMobileHelper.DefaultScreenHeight;
		rx = Screen.width  / csMobileHelper.DefaultScreenWidth;
		// Region in default-screen coordinates: 10 units in from each side and 100 from top and
		// bottom.
		region = new Rect(10, 100, csMobileHelper.DefaultScreenWidth-20, csMobileHelper.DefaultScreenHeight-200);
	}

	/// <summary>
	/// Reads scene 1 as the title, scene 10 as the body, and scene 11 as the action labels, split
	/// on '/' and newlines.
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
		
		// skip 'select'
		txt.readScene(11);
		strActions = txt.readWholeSceneText().Trim().Split(new char[]{'/','\n'});

		Height = -1; // to force recalculate
	}

	public float calcHeight(string str, float width) {
		GUIContent con = new GUIContent(str);
		GUIStyle gs = Skin.GetStyle("Box");
		return gs.CalcHeight(con, width);
	}
	
	public override void OnClick(csButton button) {
		base.OnClick(button);
		switch(button.buttonID) {
		case 999:
			Application.LoadLevel("MainMenu");
			break;
		}
	}	

	void UpdateTouch() {
		Vector2 vec;
		foreach(Touch touch in Input.touches)
		{
			// Dividing by rx and ry maps screen pixels into the default-screen coordinates of
			// region.
			vec = new Vector2(touch.position.x / rx, touch.position.y / ry); 
			if(region.Contains(vec))
			{
				if(touch.phase == TouchPhase.Began)
				{
					hingePosition = vec;
					dt = 0;
					dV.Set(0,0);
					dScrollV.Set(0,0);
				}
				if(touch.phase == TouchPhase.Moved)
				{
					Vector2 delta = vec - hingePosition;
					dt += Time.deltaTime;
					scrollPosition += delta;
					if(delta != Vector2.zero || dt >= 0.05f) {
						// Blends three parts old velocity with one part new. From 0, a 10 unit
						// move over 0.02 s gives (0 + 500) / 4 = 125.
						dV = (dV*3 + delta/dt)/4;
						dt = 0;
					}
					hingePosition = vec;
				}
				if(touch.phase == TouchPhase.Ended)
				{
					hingePosition.Set(0,0);
					// On release the last drag velocity becomes inertia.
					dScrollV = dV;
				}
			}
		}
	}
	public override void Update() {
		base.Update();
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			UpdateTouch();
		}
		else {
			Vector2 mousePos = new Vector2(Input.mousePosition.x / rx, Input.mousePosition.y / ry);
			if(region.Contains(mousePos)) {
				if (Input.GetMouseButtonDown(0) || Input.GetButtonDown("Fire1"))
				{
					hingePosition = mousePos;
					dt = 0;
					dV.Set(0,0);
					dScrollV.Set(0,0);
				}
				if (Input.GetMouseButton(0))
				{
					Vector2 delta = mousePos - hingePosition;
					dt += Time.deltaTime;
					scrollPosition += delta;
					if(delta != Vector2.zero || dt >= 0.05f) {
						dV = (dV*3 + delta/dt)/4;
						dt = 0;
					}
					hingePosition = mousePos;
					// Returning while the button is held skips the inertia step.
					return;
				}
				else if(Input.GetMouseButtonUp(0))
				{
					hingePosition.Set(0,0);
					dScrollV = dV;
				}
			}
		}
		scrollPosition += dScrollV*Time.deltaTime;
		// Linear decay: at 1250 per second and 0.02 s frames, a speed of 125 drops by 25 each
		// frame and stops after five frames.
		dScrollV.Set(Mathf.MoveTowards(dScrollV.x, 0, damperScroll * Time.deltaTime), Mathf.MoveTowards(dScrollV.y, 0, damperScroll * Time.deltaTime));
	}
	
	public void OnGUI() {
		SetGUIMatrix();
		GUI.skin = Skin;

		float wScrollBar = 0;
		if(strScene != null) {
			GUI.Box(new Rect(region.xMin-2, region.yMin-2, region.width+4, region.height+4), string.Empty);
			wScrollBar = Skin.GetStyle("verticalslider").fixedWidth + Skin.GetStyle("verticalslider").margin.horizontal;
			// After new text, the height is measured at the width left beside the scrollbar, and
			// scroll and inertia are reset.
			if(Height == -1) {
				Height = calcHeight(strScene, region.width-wScrollBar);
				scrollPosition.Set(0,0);
				dScrollV.Set(0,0);
			}

			if(scrollPosition.y <= 0) {
				scrollPosition.y = 0;
				dScrollV.y = 0;
			}

			// The bottom clamp applies only when the text is taller than the region.
			float hScroll = Height-region.height;
			if( hScroll > 0) {
				if(scrollPosition.y >= hScroll) {
					scrollPosition.y = hScroll;
					dScrollV.y = 0;
				}
			}
			scrollPosition = GUI.BeginScrollView (region, scrollPosition, new Rect(0,0,region.width-wScrollBar,Height));
			GUI.Label (new Rect(0, 0, region.width-wScrollBar, Height), strScene);
			GUI.EndScrollView ();
		}
		
		float w = 160;
		// Buttons are right-aligned, 160 apart and 136 wide; two actions start at region.xMax -
		// 308.
		float x = region.xMax-strActions.Length * w + 12;
		float y = DefaultScreenHeight-58;
		
		for(int i=0; i<strActions.Length; i++) {
			if(GUI.Button(new Rect(x, y, w-24, 32), strActions[i])) {
				// The action's integer argument is passed on; a true result closes the view.
				if(callback != null && callback(txt.getIntArg(i) , txt)) 
					DestroyObject(this.gameObject);
			}
			x += w;
		}
	}
}
