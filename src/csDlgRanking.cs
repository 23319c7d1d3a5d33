/*
 * Shows the ladder ranking dialog. Start sets the tab, title and season texts and asks csGame for
 * the top 100 rankers, or reuses the static rankASP before tNextRefresh. OnAddRank only stores the
 * parsed result and raises rankUpdated. Update then walks the scenes through AddRank: the first
 * gives the player's own rank, and each later one fills one ranker line. The static fields outlive
 * the dialog, so a reopened dialog can show cached data.
 */
using UnityEngine;

public class csDlgRanking : csDialog {
	public GameObject		pfRanker;
	public GameObject		bottomTips;
	public csMsText		sf3Title;						// sf3Title is actually LADDER_RANKING
	public csMsText	sfSeasonInfo;
	public Transform		tSeason;
	public Transform[]	tTabs;
	public csRanker			my;
	public csScrollView1	View;
	
	public static int nMyRank			= -1;
	public static int nMyLSR			= -1;
	public static int nDefaultFocus		= -1;
	
	private int nCount;
	public static csTextFile	rankASP;
	public static bool	rankUpdated;
	private static float		tNextRefresh;
	
	private bool _init	= true;

	public override void Start() {
		base.Start();
		
		int i		= 0;
		// One tab label per '/'-separated piece, in order.
		string[] tabNames	= csText.get( csText.Type.LADDER_TAG ).Split( '/' );
		foreach ( string s in tabNames )
			setText( tTabs[i++], s );
        
		sf3Title.UpdateText( csText.get( csText.Type.LADDER_RANKING ), 0, 0 );

		if ( !csGame.theGame.isAdFreed() ) { 
			bottomTips.SetActive( false );
		}
		
		my.UpdateRank( -1, -1, csGame.my );
		
		int nYear		= System.DateTime.Now.Year;
		// Quarter of the year: for example, May gives (5-1)/3+1 = 2.
		int nSeason		= (System.DateTime.Now.Month - 1)/3 + 1;
		
		setText( tSeason, string.Format( csText.get( csText.Type.LADDER_SEASONINFO ), nYear, nSeason ) );

		if ( csGame.theGame != null ) {
			csGame.theGame.ShowWait( true );

			// A cached ranking is reused until 300 seconds after it was last processed.
			if ( rankASP == null || tNextRefresh < Time.realtimeSinceStartup )
				csGame.theGame.RequestRanking( 0, 100, OnAddRank );
			else
				OnAddRank( rankASP );
		}
		
		// Season 2, for example, spans April 1 to June 30 of the year.
		System.DateTime tmFrom	= new System.DateTime( nYear, nSeason*3-2, 1 );
		System.DateTime tmTo		= new System.DateTime( nYear, nSeason*3, System.DateTime.DaysInMonth( nYear, nSeason*3 ) );
		// Formats dates with the locale's culture; if creating that culture throws, falls back to
		// the default format.
		try {
		sfSeasonInfo.UpdateText( "(" + tmFrom.ToString( "yyyy MMM d", System.Globalization.DateTimeFormatInfo.GetInstance(new System.Globalization.CultureInfo(csLocale.getCulture())) ) + "~" + 
			tmTo.ToString( "yyyy MMM d", System.Globalization.DateTimeFormatInfo.GetInstance(new System.Globalization.CultureInfo(csLocale.getCulture())) ) + ")", 0, 0 );
		} catch {
			sfSeasonInfo.UpdateText( "(" + tmFrom.ToString( "yyyy MMM d" ) + "~" + tmTo.ToString( "yyyy MMM d" ) + ")", 0, 0 );
		}
	}
	
	public override void Update() {
		base.Update();
		
		// The request callback only stores data; the list is built here on a later frame.
		if ( rankUpdated && rankASP != null ) {
			rankUpdated	= false;
			tNextRefresh	= Time.realtimeSinceStartup + 300;
			
			// nCount was reset to 0 by OnAddRank, so the first call reads the player's own scene.
			// The loop ends when readNextScene finds no more.
			while ( AddRank( nCount++ ) )
				;
			
			my.UpdateRank( nMyRank, nMyLSR, csGame.my );
			// nDefaultFocus wins. Otherwise the player's rank, if within the top 100, maps to line
			// rank-1.
			if ( nDefaultFocus == -1 ) {
				if ( nMyRank >= 1 && nMyRank <= 100 ) { 
					Scroll2( nMyRank - 1 );
				}
			}
			else
				Scroll2( nDefaultFocus );
			
			csGame.theGame.ShowWait( false );
			View.SetDirty();
		}
	}
	
	private void Scroll2( int nIndex )
	{
		View.GetLineObject( nIndex ).GetComponent<csRanker>().OnFocus();
		View.Scroll2( nIndex );
	}

	void LateUpdate()
	{
		if ( _init )
		{
			_init	= false;
			// Runs once, on the first LateUpdate.
			csGame.theGame.ShowBanner( true );
		}
	}
	
	private void Clear( Transform parent ) {
		for ( int i = parent.childCount; i -- > 0 ; )
			Destroy( parent.GetChild(i).gameObject );
	}
	
	//=====================================================
	public void OnAddRank( csTextFile src ) {// RequestRanking() 호출 후 파싱 완료되면 호출되는 콜백 함수
		nCount 		= 0;
		rankUpdated	= true;
		rankASP		= src;
	}
	
	private bool AddRank( int nIndex ) {
		if ( nIndex == 0 ) { 
			// Arg 0 is the player's rank. Arg 1 goes to the same slot of UpdateRank as a ranker's
			// arg 7.
			if ( rankASP.readScene( 11 ) ) { 		// id=me 인 경우
				nMyRank	= rankASP.getIntArg( 0 );
				nMyLSR	= rankASP.getIntArg( 1 );
			}
		} else
			Add( rankASP, nIndex );//파싱된 데이터를 이용해 랭크 데이터 추가
		return rankASP.readNextScene();
	}
	
	//==============================================
	private void Add( csTextFile src, int nIndex ) {
		// Scene n fills line n-1, reusing a line left by an earlier load or creating a new one.
		GameObject goRanker		= View.GetLineObject( nIndex -1 );

		if ( goRanker == null )
			goRanker		= (GameObject)Instantiate( pfRanker );
		else
			goRanker.SetActive( true );

		if ( goRanker != null ) {		//스텀페이지 아이템 오브젝트 즉 글로벌 랭킹 아이템이 존재유뮤 체크
			csRanker ranker			= goRanker.GetComponent<csRanker>();

			player ri	= new player();
			ri.RP		= src.getIntArg( 1 );
			ri.Victory	= src.getIntArg( 2 );
			ri.RID		= src.getIntArg( 3 );
			ri.Win		= src.getIntArg( 4 );
			ri.Draw		= src.getIntArg( 5 );
			ri.Lose		= src.getIntArg( 6 );
			// The two text lines after the scene's arguments are read in this order: location,
			// lowercased, then name.
			ri.LOC		= src.readNextLine().ToLower();
			ri.Name		= src.readNextLine();
			ranker.UpdateRank( src.getIntArg( 0 ), src.getIntArg( 7 ), ri );
			View.AddLine( goRanker.transform, 0.9f );
		}
	}
	public static string getRecordString( player p ) {
		// For example, 5 wins, 2 draws and 1 loss give 5-2-1.
		return string.Format( "{0:D}-{1:D}-{2:D}", p.Win, p.Draw, p.Lose );
	}

	public override bool OnClick( int idButton, object param ) {
		switch ( idButton ) {
		case 999:
			csGame.ReturnLevel();
			return true;
		}
		
		// Other buttons are not passed to the base handler.
		return false;
	}
}
