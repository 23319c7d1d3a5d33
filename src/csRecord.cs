/*
 * Draws one row of a game-record list. UpdateRecord formats date, side, result, opponent record
 * and name right away and marks the row dirty; the next Update applies the nation flag and the
 * focus material. Focus is tracked in a static field shared by all rows, and clicks and double
 * clicks are passed to the assigned delegates.
 */
using System;
using UnityEngine;

public class csRecord : csSimpleButton
{
	public Transform tBase;
	public Material matFocus;
	public Material matUnFocus;
	public Transform tDate;
	public Transform tSide;
	public Transform tResult;
	public Transform tVSResult;
	public Transform tName;
	public Transform tLoc;
	string strLocation;
	public int RID;
	public int idRecord;
	[HideInInspector]
	public string strName;
	bool bDirty;
	/// <summary>
	/// Shared by all rows, so at most one record row is highlighted.
	/// </summary>
	public static csRecord Focused = null;
	public delegate void NotifyHandler(csRecord item);
	public NotifyHandler OnClickNotify;
	public NotifyHandler OnDblClickNotify;

	public override void Start()
	{
		base.Start();
	}

	public override void Update()
	{
		base.Update();
		if (bDirty)
		{
			if (tLoc != null && !csRanker.SetNationFlag(tLoc, strLocation))
			{
				DestroyObject(tLoc.gameObject);
				tLoc = null;
			}

			tBase.renderer.material = (Focused == this) ? matFocus : matUnFocus;
			bDirty = false;
		}
	}

	public void UpdateRecord(int idRecord, long UTCSecond, int nSide, int RID, int nResult, int nMove, string strVSRecord, string strName, string strLocation, int ResultHow)
	{
		bDirty = true;
		this.RID = RID;
		this.idRecord = idRecord;
		this.strLocation = strLocation;
		// Converts Unix seconds to local time; for example, 86400 is 1970-01-02 00:00 UTC before
		// conversion.
		DateTime time = new DateTime(1970, 1, 1).AddSeconds(UTCSecond).ToLocalTime();
		// Year, month and day are not padded; hour and minute are padded to two digits.
		string strDate = string.Format("{0:D}-{1:D}-{2:D} {3:00}:{4:00}", time.Year, time.Month, time.Day, time.Hour, time.Minute);

		setText(tDate, strDate);
		// RL_SIDE is slash-separated text indexed directly by nSide.
		setText(tSide, csText.get(csText.Type.RL_SIDE).Split('/')[nSide]);
		string[] s = csText.get(csText.Type.RL_RESULT).Split('/');
		// RL_RESULT needs at least four parts: nResult is offset by one, so -1 picks s[0] and 0
		// picks s[1], and s[3] follows the move count.
		string strResult = string.Format("{0:S}({1:D} {2:S})", s[nResult + 1], nMove, s[3]);
		if (ResultHow > 0)
		{
			// A positive ResultHow adds a second line with the reason and enlarges the result
			// text.
			strResult += "\n<" + csText.get(csText.Type.RESULT_HOW).Split('/')[ResultHow] + ">";
			tResult.localScale = new Vector3(2.5f, 2.5f, 0);
		}

		setText(tResult, strResult);
		setText(tVSResult, strVSRecord);
		if (strName == null || strName.Length == 0 || strName.CompareTo("Guest") == 0)
		{
			// Empty and "Guest" names become the country name, and that shown name is also stored
			// in strName.
			if (strLocation != null) { strName = "From " + csLocale.Convert2ISOToLong(strLocation); }
		}
		setText(tName, strName);
		this.strName = strName;
	}

	public void OnUnFocus() { bDirty = true; }

	public void OnFocus()
	{
		csRecord oldone = Focused;
		Focused = this;
		if (oldone) { oldone.OnUnFocus(); }
		bDirty = true;
	}

	protected override void OnDown() { base.OnDown(); OnFocus(); }
	protected override void OnClick() { if (OnClickNotify != null) { OnClickNotify(this); } }
	protected override void OnDblClick() { if (OnDblClickNotify != null) { OnDblClickNotify(this); } }
}
