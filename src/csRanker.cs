/*
 * Draws one row of a ranking list. UpdateRank stores the data and marks the row dirty, and Update
 * redraws it on the next frame. A static Focused field tracks the single highlighted row, and
 * focusing a row also marks the previous one dirty so both repaint. A double click or button click
 * opens the record list for that row's player. SetNationFlag is also used by csRecord.
 */
using System;
using UnityEngine;

public class csRanker : csSimpleButton
{
	public Transform tRank;
	public Transform tRP;
	public Transform tVictory;
	public Transform tRecord;
	public Transform tName;
	public Transform tLoc;
	public Transform tLSR;
	public csSimplePopup popup;
	bool bDirty;
	[HideInInspector]
	public player one;
	int nRank;
	int nLSR;
	public Transform tBase;
	public Material matFocus;
	public Material matUnFocus;
	static csRanker Focused = null;

	public override void Update()
	{
		base.Update();
		if (bDirty)
		{
			bDirty = false;
			UpdateLine();
		}
	}

	void UpdateLine()
	{
		if (one == null) { return; }

		// Ranks of 0 or below are shown as dashes.
		setText(tRank, ((nRank <= 0) ? "----" : nRank.ToString()));
		setText(tLSR, "(" + ((nLSR <= 0) ? "---" : nLSR.ToString()) + ")");
		setText(tRP, one.RP.ToString());
		setText(tVictory, one.Victory.ToString());
		setText(tRecord, csDlgRanking.getRecordString(one));
		// Empty and "Guest" names are replaced by the player's country when one is known.
		if (one.Name == null || one.Name.Length == 0 || one.Name.CompareTo("Guest") == 0)
		{
			if (one.LOC != null) { setText(tName, "From " + csLocale.Convert2ISOToLong(one.LOC)); }
		}
		else
		{
			setText(tName, one.Name);
		}

		// When no flag texture exists, the flag object is destroyed and tLoc set to null so later
		// redraws skip it.
		if (tLoc != null && !SetNationFlag(tLoc, one.LOC))
		{
			DestroyObject(tLoc.gameObject);
			tLoc = null;
		}

		if (tBase)
		{
			tBase.renderer.material = (Focused == this) ? matFocus : matUnFocus;
			popup.Popup(Focused == this);
		}
	}

	public void OnUnFocus() { bDirty = true; }
	public void OnFocus()
	{
		csRanker oldone = Focused;
		Focused = this;
		if (oldone) { oldone.OnUnFocus(); }
		bDirty = true;
	}

	protected override void OnDown() { base.OnDown(); OnFocus(); }
	protected override void OnClick() { }

	protected override void OnDblClick()
	{
		// nRank is 1-based and the list focus index is 0-based.
		csDlgRanking.nDefaultFocus = nRank - 1;
		csDlgRecordList.setNID(one);
		csGame.CallLevel(7);
	}

	/// <summary>
	/// A csButton click takes the same path as a double click; the plain protected OnClick does
	/// nothing.
	/// </summary>
	public override void OnClick(csButton button) { OnDblClick(); }

	/// <summary>
	/// Loads "imgNations/" plus the lower-cased two-letter code. Returns false for null,
	/// wrong-length or unknown codes; load exceptions are swallowed.
	/// </summary>
	public static bool SetNationFlag(Transform t, string strLoc)
	{
		if (strLoc != null && strLoc.Length == 2)
		{
			UnityEngine.Object o = null;
			try { o = Resources.Load("imgNations/" + strLoc.ToLower()); }
			catch { }
			if (o != null)
			{
				t.renderer.material.mainTexture = (Texture)o;
				return (true);
			}
		}
		return (false);
	}
	
	public void UpdateRank(int nRank, int nLSR, player one)
	{
		this.nRank = nRank;
		this.nLSR = nLSR;
		this.one = one;
		bDirty = true;
	}
}
