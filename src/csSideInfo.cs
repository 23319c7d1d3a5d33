/*
 * Fills one side's player panel with name, grade, score, flag, picture and piece counts. In scene
 * 2, Start picks that side's player from csBoard. Update rebuilds the texts when bDirty is set or
 * the score changes.
 */
using UnityEngine;
using System.Collections;

public class csSideInfo : csMobileHelper
{
public csBoard Board;
public bool bWhiteCho;
public Transform tLoc;
public Transform tProfile;
public csMsText strInfo, strNation, strGameInfo, strScore;
public TextMesh ChessScore;

// private
float score = 0;
player mPlayer;
float lastScore = -1;

public bool bDirty = true;

public static player GetMainPlayer()
{
if (csBoard.theBoard != null && csBoard.theBoard.IsReplay())
    return csDlgRecordList.NPlayer;
else
    return csGame.my;
}

public override void Start()
{
    base.Start();
    if (Application.loadedLevel == 2)
        {
        mPlayer = bWhiteCho ? csBoard.playerWhite : csBoard.playerBlack;

        // The panel is turned half a circle when the board is upside down or the player's RID is
        // -2.
        if (csBoard.theBoard.bUpsideDown || mPlayer.RID == -2)
            transform.RotateAround(transform.position, Vector3.up, 180);
        
        UpdateName(mPlayer);			
        StartCoroutine(LoadPictureEnumerator(mPlayer));
        }
}

IEnumerator LoadPictureEnumerator(player p)
{
// Downloads only when the player has no image yet and has a URL. A failed download leaves image
// unset, and any image present is applied to tProfile.
if (!p.image && p.imgURL != null)
    {
    WWW www = new WWW(p.imgURL);
    yield return www;
    
    if (www.error == null)
        p.image = www.texture;
    }

if (p.image != null)
    tProfile.renderer.material.mainTexture = p.image;
}

public void Set(player p)
{
mPlayer = p;
if (strInfo != null)
    strInfo.UpdateText(ShortName(getName(p), 16));

if (strNation != null)
    strNation.UpdateText(csLocale.Convert2ISOToLong(p.LOC));

csRanker.SetNationFlag(tLoc, p.LOC);      

StartCoroutine(LoadPictureEnumerator(p));
}

string getName(player p)
{
// A negative RID picks a name from a '/'-separated text: RID -1 gives the first entry and -2 the
// second.
if (p.RID < 0)              // RL Guest
    return csText.get(csText.Type.RL_SIDE).Split('/')[-p.RID - 1];

// An empty name, or "Guest", becomes "From " plus the long country name.
return (p.Name.Length == 0 || p.Name == "Guest") ?           // nothing
    "From " + csLocale.Convert2ISOToLong(p.LOC) : p.Name;
}

public void UpdateName(player p)
{
mPlayer = p;
bDirty = true;
      
// A flag that cannot be shown is destroyed and tLoc cleared, so later null checks skip it.
if (tLoc != null && !csRanker.SetNationFlag(tLoc, p.LOC))
    {
    Destroy(tLoc.gameObject);
    tLoc = null;
    }
}

public override void OnClick(csButton button)
{
bDirty = true;
}

public override void Update()
{
if (Application.loadedLevel != 2) return;

score = Board.getScore(bWhiteCho);
if (bDirty || score != lastScore)             // tag change ?
    {
    bDirty = false;
    lastScore = score;

    string Name = getName(mPlayer);
    if (strGameInfo != null)
        {
        strGameInfo.UpdateText(mPlayer.Grade);
        strInfo.UpdateText(ShortName(Name, 24));
        strScore.UpdateText(score.ToString());
        }
    else if (strInfo != null)
        strInfo.UpdateText(mPlayer.Grade + " " + Name);

    ChessScore.text = Board.rule.getPiecesString(bWhiteCho);
    }
}

public void setOffline(bool bOffline)
{
if (strGameInfo) strGameInfo.gameObject.SetActive(!bOffline);
if (strInfo) strInfo.gameObject.SetActive(!bOffline);
if (tLoc) tLoc.gameObject.SetActive(!bOffline);
if (tProfile) tProfile.gameObject.SetActive(!bOffline);
}

/// <summary>
/// Names shorter than nMax come back unchanged; otherwise the first space-separated word is kept
/// and cut to nMax. With nMax 4, "abcdef gh" gives "abcd".
/// </summary>
public static string ShortName(string org, int nMax)
{
// limit output length to nMx
if (org == null || org.Length < nMax)
    return org;

org = org.Trim().Split(' ')[0];     // first token
return org.Substring(0, Mathf.Min(org.Length, nMax));
}
}
