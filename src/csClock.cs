/*
 * Runs the turn clock for the player given by RID. Time is a main period followed by up to nMaxCD
 * countdown periods of 30 seconds, held as tmLeft and nCountDown; Set and Get exchange the total
 * in 1/16 second units. Update runs the time while not paused, colors the digits, and calls
 * NewSecond whenever the whole second changes. NewSecond moves into the next countdown period or
 * calls Expire, which notifies OnTimeoutHandler. Enable pauses or resumes the clock, and bDirty
 * defers the text refresh to UpdateClock.
 */
using UnityEngine;
using System.Collections;

public class csClock : csMobileHelper {
	public Material		LightOn;
	public Material		LightOff;
	public Material		Expired;
	public AudioClip	tickSound;
	public AudioClip	WarnSound;
	
	public GameObject ClockBody;
	public csBoard	 OnTimeoutHandler;
	public csSimpleColorLerp lightCIG;
	
	public int	RID;
	
	// Use this for initialization
	public override void Start () {
		base.Start();
		// Turns the clock to face the other way for an upside-down board or for RID -2.
		if ( csBoard.theBoard.bUpsideDown || RID == -2 )
			transform.RotateAround( transform.position, Vector3.up, 180 );
	}

	private int nCountDown	= 3;
	private int nMaxCD		= 3;

	private float tmLeft	= 300;
	private bool		bPaused	=true;

	// Update is called once per frame
	public override void Update () {
		if ( !bPaused )
			tmLeft		-= Time.deltaTime;

		// The light flashes only while the clock is running inside a countdown period.
		lightCIG.tAutoFlash	= nCountDown < nMaxCD && !bPaused ? 1f : 0;
		if ( bPaused )
			lightCIG.on		= false;

		Color c	= Color.black;
		if ( nCountDown < nMaxCD ) {
			// Digits are orange during countdown periods, red in the last one, and black
			// otherwise.
			c	= nCountDown == 0 ? Color.red : new Color( 1, 0.25f, 0, 1 );
		}
		
		tTime.renderer.material.SetColor( "_Color", c );
		tExtend.renderer.material.SetColor( "_Color", c );

		// tmLast is updated only in UpdateClock, so while paused this check repeats each frame
		// without effect.
		if ( Mathf.CeilToInt( tmLeft ) != tmLast )
			NewSecond();
		
		if ( bDirty ) {
			bDirty = false;
			UpdateClock();
		}
	}

	private float	tAppPaused;
	void OnApplicationPause( bool pauseStatus ) {
		if ( pauseStatus )
			tAppPaused = Time.realtimeSinceStartup;
		else {
			// Subtracts the real time the app was suspended, but only when the clock was running
			// and a pause was recorded.
			if ( !bPaused && tAppPaused != 0 )
				tmLeft -= ( Time.realtimeSinceStartup - tAppPaused );
			tAppPaused = 0;
		}
	}

	System.Collections.IEnumerator playCountDown() {
		for ( int i = 0; i < nCountDown; i++ ) {
			audio.PlayOneShot( WarnSound );
			yield return new WaitForSeconds(2);
		}
	}
	int	tmLast = 0;
	void NewSecond() {
		if ( !bPaused ) {
			if ( tmLeft <= 10 ) {
				if ( tmLeft <= 0 ) {
					// Post-decrement: when the last period (0) runs out, nCountDown becomes -1 and
					// the clock expires. Otherwise a new 30 second period starts, and the local
					// player hears nCountDown warnings 2 seconds apart.
					if ( nCountDown-- <= 0 ) {
						Expire();
					}
					else {
						tmLeft		= 30;
						if ( csBoard.GetPlayerType( RID ) == csBoard.PLAYER_TYPE.LOCAL )
							StartCoroutine( "playCountDown" );
					}
				}
				else
				{
					if ( nCountDown < nMaxCD && csBoard.GetPlayerType( RID ) == csBoard.PLAYER_TYPE.LOCAL )
						PlayOneShot( tickSound );
				}
			}
			else {
				// In the final period the tick sounds every second, not just in the last 10.
				if ( nCountDown == 0 && csBoard.GetPlayerType( RID ) == csBoard.PLAYER_TYPE.LOCAL )
					PlayOneShot( tickSound );
			}
			bDirty= true;
		}
	}
	void UpdateClock() {
		tmLast	= Mathf.CeilToInt(tmLeft);
		if ( tmLast < 0 ) {
			setText( tTime, "--:--" );
		}
		else if ( nCountDown < 0 ) {
			setText( tTime, "**:**" );
		}
		else {
			int nMinute	= tmLast / 60;
			int nSecond	= tmLast % 60;
			// For example, tmLast 210 shows 03:30.
			setText( tTime, string.Format( "{0:00}:{1:00}", nMinute,nSecond ) );
		}
		setText( tExtend, nCountDown < 0 ? "*" : nCountDown.ToString() );
	}
	
	// Property
	public void	Set( int RID, int tmLeftSecond ) {
		this.RID	= RID;
		bExpired	= false;
		
		// Example: 4800 gives 300 s, which is 3 countdowns and 210 s of main time. 1440 gives 90
		// s, which would leave 0, so it becomes 2 countdowns with a full 30 s period, and Get
		// returns 1440 again.
		float tmCS	= tmLeftSecond / 16f;
		nCountDown		= Mathf.Min((int)(tmCS/30), nMaxCD);
		tmLeft	= tmCS - nCountDown*30;
		if ( tmCS <= nMaxCD*30 && tmLeft == 0 ) {
			nCountDown--;
			tmLeft	= 30;
		}

		bDirty	= true;
	}
	
	public int	Get() {
		return (int)((tmLeft + nCountDown*30)*16);
	}
	
	public void Pause( bool bPause ) {
		this.bPaused = bPause;
	}
	
	public bool IsCountdowned()
	{
		// True right after a pause during a countdown period, since Enable then sets tmLeft to
		// exactly 30.
		return bPaused && nCountDown < nMaxCD && nCountDown >= 0 && tmLeft == 30;
	}
	
	public void Enable( bool bEnable ) {
		if ( !bExpired ) {
			bool chk	= false;
			// Switching the clock on or off during a countdown period resets that period to 30
			// seconds. Switching off also spawns pfChoilgi for half a second.
			if ( bPaused && bEnable && nCountDown < nMaxCD && nCountDown >= 0 )
				chk		= true;
			
			if ( !bPaused && !bEnable && nCountDown < nMaxCD && nCountDown >= 0 ) {
				chk	= true;
				GameObject effect	= (GameObject)MonoBehaviour.Instantiate( pfChoilgi, transform.position, Quaternion.identity );
				effect.transform.parent	= transform;
				Destroy( effect, 0.5f );
			}

			bPaused	= !bEnable;
			if ( chk ) {
				tmLeft	= 30;
			}
			decoLight.GetComponent<MeshRenderer>().material = bEnable ? LightOn : LightOff;
			ClockBody.transform.renderer.material.color	= bEnable ? Color.white : Color.gray;
		}

		// Set even for an expired clock, so the text still redraws.
		bDirty	= true;
	}
	
	public bool Extendable() {
		return !bPaused && nCountDown < nMaxCD && nCountDown >= 0;
	}
	
	private bool	bExpired;
	public	GameObject pfChoilgi;
	
	private void Expire() {
		bPaused		= true;
		bExpired	= true;
		
		decoLight.GetComponent<MeshRenderer>().material = Expired;
		OnTimeoutHandler.TimeOut( RID );
	}
	
	public int GetCountDown() {
		return nCountDown;
	}
	
	private bool	bDirty	= false;
	public Transform tTime;
	public Transform tExtend;
	public Transform decoLight;
}
