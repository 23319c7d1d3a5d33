/*
 * Shows a country flag picker dialog. Start loads all flag textures, lists them sorted by the long
 * name csLocale.Convert2ISOToLong gives each texture name, and focuses the current country.
 * Clicking a flag records its texture name as strNewISO. Button 2 stores it in
 * csGameHelper.ISOCOUNTRY, saves the user data and notifies handler.
 */
using UnityEngine;
using System.Collections;

public class csDlgNation : csDialog {
	public GameObject	pfNationButton;
	public csScrollView1	View;
	
	private object[] imgNations;
	private string	strNewISO;
	
	// Use this for initialization
	public override void Start() {
		base.Start();

		imgNations		= Resources.LoadAll( "imgNations" );
		
		System.Collections.SortedList list	= new System.Collections.SortedList();
		// Every resource under imgNations is cast to Texture. SortedList.Add throws if two names
		// map to the same key.
		foreach ( Texture t in imgNations ) {
			list.Add( csLocale.Convert2ISOToLong( t.name ), t );
		}
		// The sorted index equals the line index, since lines are added in key order.
		int idISO		= list.IndexOfKey( csLocale.Convert2ISOToLong( csGameHelper.ISOCOUNTRY ) );
		strNewISO		= csGameHelper.ISOCOUNTRY;
		for ( int i = 0; i < list.Count; i++ ) {
			Add( (string)list.GetKey(i), (Texture)list.GetByIndex(i) );
		}

		if ( idISO >= 0 )
		{
			View.GetLineObject( idISO ).GetComponent<csLineItem>().OnFocus();
			View.Scroll2( idISO );
		}
		
		View.SetDirty();
	}
	
	//==============================================
	private void Add( string strTitle, Texture img ) {
		GameObject goLine		= (GameObject)Instantiate( pfNationButton );
		if ( goLine != null ) {
			csLineItem item			= goLine.GetComponent<csLineItem>();
			item.set	( strTitle, img );
			item.handler	= this;
			// All lines share id 1, so a click reaches case 1, which expects the line item as
			// param.
			item.id		= 1;
			View.AddLine( goLine.transform, 1 );
		}
	}
	
	//===========================================
	public override void OnClick( csButton button ) {
		OnClick( button.buttonID, null );
	}
	
	public override bool OnClick( int idButton, object param ) {
		switch ( idButton ) {
		case 1:		// Select Nation Flag
			csLineItem item	= (csLineItem)param;
			// The texture name has the same form as ISOCOUNTRY, not the long display name used as
			// the list key.
			strNewISO	= item.rImage.renderer.material.mainTexture.name;
			return true;
		
		case 2:		// Apply
			csGameHelper.ISOCOUNTRY	= strNewISO;
			csGame.SaveUserData();
			csGame.bDirty	= true;
			handler.OnDlgReturn( this );
			break;
		
		// Any other button closes the dialog without applying.
		default:
			break;
		}
		Close();
		return true;
	}
}
