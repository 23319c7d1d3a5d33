/*
 * A list row button that becomes the one focused row when pressed and sends both clicks and double
 * clicks to its handler; material changes wait for the next Update.
 */
using UnityEngine;

public class csLineItem : csSimpleButton {

	public Renderer				rImage;
	public csMsText				msTitle;

	bool						bDirty			= false;
	public Transform 			tBase;
	public Material				matFocus;
	public Material				matUnFocus;

	/// <summary>
	/// Shared by all rows; OnFocus tells the previous holder to unfocus, so only one row picks
	/// matFocus.
	/// </summary>
	static csLineItem			Focused			= null;
	
	// Update is called once per frame
	public override void Update () {
		base.Update ();

		// Deferred, so focus changes and set() refresh the base material once, compared against
		// Focused at that moment.
		if (bDirty) {
			bDirty = false;
			if (tBase) {
				tBase.renderer.material = (Focused == this?matFocus:matUnFocus);
			}
		}
	}
	public void OnUnFocus()
	{
		bDirty = true;
	}
	public void OnFocus()
	{
		csLineItem	old	= Focused;
		Focused = this;

		if (old) {
			old.OnUnFocus();
		}
		bDirty = true;
	}
	public override string ToString ()
	{
		return msTitle.strText;
	}
	protected override void OnDown ()
	{
		base.OnDown();

		OnFocus();
	}
	protected override void OnClick ()
	{
		handler.OnClick(id, this);
	}
	protected override void OnDblClick ()
	{
		handler.OnClick(id, this);
	}
	public void set(string strTitle, Texture img)
	{
		msTitle.UpdateText(strTitle);
		if (rImage) {
			rImage.material.mainTexture = img;
		}
		bDirty = true;
	}
}
