/*
 * Fills a player profile panel with ID, name, grade, record and rating. It rebuilds the star icons
 * from csGame.nStar; when fewer than three stars are earned, the next slot holds a burst star
 * whose text counts down to the next turn on every Update. The player photo is downloaded in a
 * coroutine and cached on the player object.
 */
using System;
using System.Collections;
using UnityEngine;

public class csPlayerBoard : csMobileHelper
{
	public Transform tID;
	public Transform tName;
	public Transform tPurchased;
	public Transform tGrade;
	public csMsText txtRecord;
	public csMsText txtVictory;
	public csMsText txtRank;
	public csMsText txtRating;
	public Transform pfStar;
	public Transform pfStarBurst;
	public Transform tPhoto;
	public csMsText txtLeftTime;
	player mPlayer;
	public Transform[] Star = new Transform[3];

	public void UpdateMyInfo(player p)
	{
		mPlayer = p;

		setText(tID, "ID." + p.RID);
		setText(tName, p.Name);
		setText(tPurchased, (p.Purchased == 0) ? string.Empty : "+" + p.Purchased);
		// RP % 100 is the progress within the grade; for example, RP 1234 shows 34%.
		setText(tGrade, p.Grade + "(" + (p.RP % 100) + "%)");
		txtRecord.UpdateText(String.Format(csText.get(csText.Type.RECORD_FORMAT), p.Win, p.Draw, p.Lose), 0, 0);
		txtVictory.UpdateText(p.Victory.ToString() + csText.get(csText.Type.TIMES), 0, 0);
		txtRating.UpdateText(p.RP.ToString(), 0, 0);
		txtRank.UpdateText(csGame.nRank.ToString(), 0, 0);

		for (int i = 0; i < Star.Length; i++)
		{
			// Destroys the old stars so repeated calls do not pile them up.
			if (Star[i]) { DestroyObject(Star[i].gameObject); }
		}
		for (int i = 0; i < csGame.nStar; i++)
		{
			Star[i] = (Transform)Instantiate(pfStar, Vector3.zero, Quaternion.identity);
			Star[i].transform.parent = transform;
			// Slots are 0.97 apart starting at x = -2.8, so slot 2 sits at x = -0.86.
			Star[i].transform.localPosition = new Vector3(-2.8f + i * 0.97f, 0.55f, -0.2f);
			Star[i].transform.localRotation = Quaternion.identity;
		}
		// The burst star takes slot nStar; Star has three entries, so this runs only while nStar
		// is below 3.
		if (csGame.nStar < 3)
		{
			Star[csGame.nStar] = (Transform)Instantiate(pfStarBurst, Vector3.zero, Quaternion.identity);
			Star[csGame.nStar].transform.parent = transform;
			Star[csGame.nStar].transform.localPosition = new Vector3(-2.8f + csGame.nStar * 0.97f, 0.55f, -0.2f);
			Star[csGame.nStar].transform.localRotation = Quaternion.identity;
			txtLeftTime = Star[csGame.nStar].GetComponent<csMsText>();
		}


		StartCoroutine(LoadPictureEnumerator(mPlayer));
	}

	public override void Update()
	{
		base.Update();
		if (txtLeftTime)
		{
			// Formats as minutes:seconds; for example, 125.7 seconds shows "02:05".
			txtLeftTime.UpdateText(string.Format("{0:00}:{1:00}", (int)(csGame.fLeftTimeNextTurn / 60), (int)csGame.fLeftTimeNextTurn % 60), 0, 0);
		}
	}

	private IEnumerator LoadPictureEnumerator(player p)
	{
		// Downloads only when no image is cached yet and a URL exists; a failed download leaves
		// the photo unchanged.
		if (mPlayer.image == null && mPlayer.imgURL != null)
		{
			WWW www = new WWW(p.imgURL);
			yield return www;
			if (www.error == null)
			{
				p.image = www.texture;
			}
		}

		if (p.image != null)
		{
			tPhoto.renderer.material.mainTexture = p.image;
		}
	}
}
