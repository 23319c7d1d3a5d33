/*
 * Shows a language picker dialog. Start fills the scroll view with localized language names in
 * sorted order and focuses the current one. Clicking a line only records the choice in strNew.
 * Button 1000 saves it, reloads the text and reports back to handler.
 */
using UnityEngine;
using System.Collections;

public class csDlgLanguage : csDialog {
	public GameObject	pfNationButton;
	public csScrollView1	View;
	
	public string strNew;
	
	// Use this for initialization
	public override void Start() {
		base.Start();

		int actived	= 0;
		
		// The current choice is the forced language, or the original one when none is forced.
		strNew	= csOption.strForceLanguage;
		if ( string.IsNullOrEmpty( strNew ) )
			strNew	= csLocale.orgLanguage;

		System.Collections.SortedList list	= new System.Collections.SortedList();
		// The last two entries of csLocale.strLanguage are left out. SortedList.Add throws on a
		// duplicate name.
		for ( int i = 0; i < csLocale.strLanguage.Length - 2; i++ ) {
			list.Add( csLocale.strLocalLanguage[i], i );
		}

		for ( int i = 0; i < list.Count; i++ ) {
			Add( (string)list.GetKey( i ), (int)list.GetByIndex(i) );
		}
		// Lines were added in sorted order, so the key's sorted index is also its line index. A
		// result of -1 means not found, and nothing is focused.
		actived	= list.IndexOfKey( csLocale.getLocalLanguage() );

		if ( actived >= 0 )
		{
			View.GetLineObject( actived ).GetComponent<csLineItem>().OnFocus();
			View.Scroll2( actived );
		}
		
		View.SetDirty();
	}
	
	//==============================================
	private void Add( string strTitle, int id ) {
		GameObject goLine		= (GameObject)Instantiate( pfNationButton );
		if ( goLine != null ) {
			csLineItem item			= goLine.GetComponent<csLineItem>();
			item.set	( strTitle, null );
			item.handler	= this;
			// id is the index into csLocale.strLanguage that the default case of OnClick reads.
			item.id		= id;
			View.AddLine( goLine.transform, 1 );
		}
	}
	
	//===========================================
	public override void OnClick( csButton button ) {
		OnClick( button.buttonID, null );
	}
	
	public override bool OnClick( int idButton, object param ) {
		switch ( idButton ) {
		case 1000:
			csOption.strForceLanguage	= strNew;
			csOption.save();
			
			csGame.bDirty	= true;
			csLocale.OnChange();
			csGame.theGame.ShowWait( true );
			// Close below runs right away; the handler is notified only when the text reload
			// finishes.
			csText.LoadBabel( true, () => {
				csGame.theGame.ShowWait( false );
				
				handler.OnDlgReturn( this );
			} );
			break;
			
		case 999:
			break;
			
		default:
			// Any other id counts as a line click, and the dialog stays open.
			strNew		= csLocale.strLanguage[ idButton ];
			return true;
		}
		Close();
		return true;
	}
}
