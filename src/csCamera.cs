/*
 * Animates a camera between a top view and a side view by blending position, rotation and field of
 * view over tAnimation seconds. ChangeView, setView, Reset and UpdateView only set the target view
 * and the start time tStart. Update turns tStart into a blend factor each frame and applies the
 * pose. When the blend completes it commits bTopView, sets tStart to -1 (idle) and calls
 * cbViewChange.
 */
using UnityEngine;

public class csCamera : csMobileHelper {
	public Vector3 TopPosition	= Vector3.zero;
	public Vector3 TopRotation	= new Vector3( 90.0f, 0.0f, 0.0f );
	public float TopFOV	= 28.9f;

	public bool bTopView;
	public Vector3 SidePosition	= new Vector3( 0.0f, -2.496014f, -15.91166f);
	public Vector3 SideRotation	= new Vector3( 48.0f, 0.0f, 0.0f );
	public float SideFOV	= 22;
	public bool FOVAdjust	= true;

	public bool bWantTopView;
	public delegate void OnCamera_ViewChanged(bool bTopView);
	public OnCamera_ViewChanged cbViewChange;

	private float	tStart;
	private bool bFocusOnBottom	= true;
	public float tAnimation	= 2;

	// Update is called once per frame
	public override void Update () {
		if ( tStart == -1 )
			return;

		// k runs from 0 to 1 over tAnimation seconds. With tStart 0 (setView, Reset) it is already
		// 1 once Time.time reaches tAnimation, so the camera snaps at once.
		float k	= Mathf.Clamp( (Time.time-tStart)/tAnimation, 0, 1 );
		if ( k == 1 ) {
			bTopView	= bWantTopView;
			tStart		= -1;
			if ( null != cbViewChange )
				cbViewChange( bTopView );
		}
		// k 0 is the top pose and 1 the side pose, so inverting it makes a move toward the top
		// view end on the top pose.
		if ( bWantTopView )
			k = 1-k;

		Vector3 sidePos	= SidePosition;
		Vector3 sideRot	= SideRotation;
		// Viewing from the other end mirrors the side pose. For example, pitch 48 becomes 132 and
		// z -15.91 becomes 15.91.
		if ( !bFocusOnBottom ) {
			sidePos.z	= -sidePos.z;
			sideRot.x	= 180-sideRot.x;
		}
			
		transform.localPosition	= Vector3.Lerp( TopPosition, sidePos, k );
		transform.localRotation	= Quaternion.Lerp( Quaternion.Euler(TopRotation), Quaternion.Euler(sideRot), k );

		camera.fieldOfView	= Mathf.Lerp( TopFOV, SideFOV, k );
		if ( FOVAdjust ) {
			// Compares the screen ratio with the default ratio. On a narrower screen, for example
			// aspect 0.75, a FOV of 22 grows to about 29.3 so the width stays in view.
			float aspect	= ((float)Screen.width/DefaultScreenWidth) / ((float)Screen.height/DefaultScreenHeight);
			if ( aspect < 1 ) {
				camera.fieldOfView /= aspect;
			}
		}
	}

	public override void OnClick( csButton button ) {
		base.OnClick( button );
		ChangeView();
	}

	//====================강제 호출========================
	private void ChangeView() {
		tStart		= Time.time;
		bWantTopView= !bTopView;
	}

	public void Reset() {
		tStart		= 0;
	}

	public void setView( bool bTopView )
	{
		// Returns when the camera is already in the requested view, so no animation and no
		// callback follow.
		if ( this.bTopView == bTopView )
			return;

		bWantTopView= bTopView;
		tStart		= 0;
	}

	public void UpdateView( bool bFocusOnBottom ) {
		if ( this.bFocusOnBottom == bFocusOnBottom )
			return;
		
		bWantTopView		= bTopView;
		// The start time lies tAnimation in the future, so k stays clamped at 0 for that long.
		// Completion and cbViewChange therefore come after 2*tAnimation.
		tStart				= Time.time + tAnimation;
		this.bFocusOnBottom	= bFocusOnBottom;
	}
}
