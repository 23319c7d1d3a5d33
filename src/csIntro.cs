/*
 * Intro scene: it loads user data and text, then moves on after 3 seconds, on an accepted
 * invitation, or on a key press once the text has loaded.
 */
using UnityEngine;

public class csIntro : csMobileHelper
{
	bool					bMoveNextScene	= false;
	float					tmWait			= 3f;

    public override void Start()
    {
		base.Start();
		csGame.LoadUserData();
		csText.LoadBabel(false, delegate {
			bMoveNextScene = true;
		});

		// A running game or an accepted invitation skips the intro at once.
		if (csGame.nGameRID!=0 || csGame.mAcceptedInvitation!=null) {
			Application.LoadLevel("MainMenu");
			return;
		}
    }
	public override void Update()
	{
		base.Update();

		tmWait -= Time.deltaTime;
		if (tmWait<0 || csGame.mAcceptedInvitation!=null || (csGame.IsKeyDowned() && bMoveNextScene)) {
			LoadNext();
		}
	}
	void LoadNext()
	{
		// A user with a UUID goes straight to MainMenu; otherwise the TOU2015 scene opens with
		// csGame.OnEventResult as its callback.
		if (csGame.my.UUID!=string.Empty) {
			Application.LoadLevel("MainMenu");
		} else {
			csSimpleTextView2.setCallBack(csGame.OnEventResult);
			Application.LoadLevel("TOU2015");
		}
	}
}
