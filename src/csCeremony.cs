/*
 * Runs the victory ceremony screen. On start it fills the title and info texts, and button 999
 * returns to the previous level. While bEffect is set, each frame plays a particle system's sound
 * when its particle count has grown since the previous frame.
 */
using UnityEngine;

public class csCeremony : csMobileHelper {
	public ParticleSystem	Tail;
	public ParticleSystem Bomb;
	public ParticleSystem Cracker;

	public Transform title;
	public Transform info;
	
	// Use this for initialization
	public override void Start () {
		base.Start();
		
		setText( title, string.Format( csText.get(csText.Type.VICTORY_CEREMONY), csGame.my.Victory ) );
		setText( info, csText.get(csText.Type.VICTORY_INFO) );
	}

	public override bool OnClick( int idButton, object param ) {
		switch ( idButton ) {
			case 999:
				csGame.ReturnLevel();
				return true;
		}
		return base.OnClick(idButton, param);
	}
	
	// Update is called once per frame
	int nTail;
	int nBomb;
	int nCracker;
	public override void Update () {
		if ( bEffect ) {
			if ( nTail < Tail.particleCount ) {
				Tail.gameObject.audio.Play();
			}
			nTail	= Tail.particleCount;

			if ( nBomb < Bomb.particleCount ) {
				Bomb.gameObject.audio.Play();
			}
			nBomb	= Bomb.particleCount;

			// The cracker needs more than 10 new particles, and its sound restarts only if idle or
			// past 0.1 s, so one burst does not retrigger it every frame.
			if ( nCracker + 10 < Cracker.particleCount ) {
				if ( !Cracker.gameObject.audio.isPlaying || Cracker.gameObject.audio.time > 0.1f ) {
					Cracker.gameObject.audio.Play();
				}
			}
			nCracker	= Cracker.particleCount;
		}
	}
}
