/*
 * Holds one player's record as read from csNetwork. Location, image URL and texture are shared
 * through csGame lookups keyed by RID or by URL. LOC, imgURL and image fill their fields from
 * those lookups on first read, and the imgURL and image setters add new entries to them.
 */
using UnityEngine;

public class player 
{
	public int RID;
	public string Name;
	public int RP;
	public int LC;
	public int Victory;
	public int Purchased;
	public int UsedStar;
	public int Win;
	public int Draw;
	public int Lose;
	public string UUID;
	
	string _LOC;
	public string LOC
	{
		get 
		{
			if (_LOC == null)
			{
				if (csGame.LOCs.ContainsKey(RID))
					_LOC = csGame.LOCs[RID];
			}
			return _LOC;
		}
		set { _LOC = value;}
	}
	
	public string Grade
	{
		get
		{
			// For example, RP 500 gives novice; RP 1250 gives GUP 20 - 12 = 8; RP 2350 gives DAN
			// 23 - 19 = 4.
			if (RP <= 500)
				return csText.get(csText.Type.NOVICE);
			else if (RP < 2000)
				return string.Format(csText.get(csText.Type.GUP), 20 - RP/100);
			else
				return string.Format(csText.get(csText.Type.DAN), RP/100 - 19);
		}
	}
	
	/// <summary>
	/// Reads fields in the order the stream carries them; fields not read keep their values.
	/// </summary>
	public void Receive(csNetwork nt)
	{
		RID = nt.ReadInt();
		RP = nt.ReadInt();
		LC = nt.ReadInt();
		Name = nt.ReadString();
	}
	
	/// <summary>
	/// RID and UUID are not copied. LOC, imgURL and image go through their setters, so the URL and
	/// texture can be added to csGame under this player's RID and URL.
	/// </summary>
	public void Copy(player src)
	{
		Name = src.Name;
		RP = src.RP;
		LOC = src.LOC;
		LC = src.LC;
		Victory = src.Victory;
		Purchased = src.Purchased;
		UsedStar = src.UsedStar;
		Win = src.Win;
		Draw = src.Draw;
		Lose = src.Lose;
		imgURL = src.imgURL;
		image = src.image;
	}

	string _imgURL;
	public string imgURL 
	{
		get 
		{
			if (_imgURL == null)
			{
				if (csGame.imgURLs.ContainsKey(RID))
					_imgURL = csGame.imgURLs[RID];
			}	
			return _imgURL; 
		}
		set 
		{
			// Only the first URL set for a RID goes into the shared map; later sets change this
			// instance only.
			if (!csGame.imgURLs.ContainsKey(RID))
				csGame.imgURLs[RID] = value;
			
			_imgURL = value;
		}
	}

	Texture _image;
	public Texture image
	{
		get
		{	
			if (_image == null)
			{
				if (imgURL != null && csGame.imgCache.ContainsKey(imgURL))
					_image = csGame.imgCache[imgURL];
			}
			return _image;
		}
		set
		{
			// Caches a loaded texture under its URL only once; a null URL or texture skips the
			// shared cache.
			if (value != null && imgURL != null && !csGame.imgCache.ContainsKey(imgURL))
				csGame.imgCache.Add(imgURL, value); 
			
			_image = value;
		}
	}
}
