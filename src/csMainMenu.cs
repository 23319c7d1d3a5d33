/*
 * Main menu screen. Start finds the Earth object, hides the sign-in buttons and sets up the
 * volunteer and ad items, then UpdateMyInfo fills the player, champion, season and language
 * panels. OnClick maps ButtonIDs to game actions, scene loads and dialogs. The Language button
 * opens dialog 16, and its return in OnDlgReturn reloads scene index 1. Static helpers steer the
 * Earth's rigidbody and csEarth toward a city or idle, and do nothing when goEarth was not found.
 * theMain, set in Awake, lets the static setInfoText reach the live instance.
 */
using UnityEngine;
using System;
using System.Globalization;

public class csMainMenu : csMobileHelper
{
	public static csMainMenu	theMain;
	/// <summary>
	/// Values follow declaration order, so Champ1..Champ3 are 11..13; Buy and the shop links use
	/// fixed ids outside that run.
	/// </summary>
	public enum ButtonIDs {Start=0, Achieve, Option, Ranking, RecordList, Share, GooglePlusSignIn, GooglePlusMultiplay, Forum, GuestSignIn, OpenMarket,
		Champ1, Champ2, Champ3,
		Offline_2Play,
		Babel,Language,
		Buy=888,Buy_Cancel,
		TapJoy=8900,MeTapsCoin=8910
	};
	/// <summary>
	/// Static so the static Earth helpers can reach it; it stays null until Start finds it.
	/// </summary>
	static public GameObject goEarth;

	public GameObject		goRatingMark;
	
	public GameObject		goSignIn;
	public GameObject		goGuestLogIn;
	public GameObject		goTri2Player;
	public GameObject		goVolunteer;
	public GameObject		AdsRemoveItemAndroid;
	public GameObject		AdsRemoveItemIOS;
	public GameObject		AdsRemovedInfo;
	public GameObject		BannerHouseAds;
	public csPlayerBoard	myInfo;
	public csMsText			csInfo;
	public csMsText			titleHouseApp;
	public csMsText			SeasonInfo, SeasonDay;
	public csMsText			VolunteerText;
	public csMsText			TextMode;
	public csSideInfo[]		Champions;
	public csMsText			mtInvitation;
	public csMsText			mtRound;
	
	public csSimpleMotion	smInvitation;
	
	
	void Awake()
	{
		theMain			= this;
	}
	public void setInvitation(int n)
	{
		mtInvitation.UpdateText(n>0?n.ToString():string.Empty);
		smInvitation.bOn	= n>0;
	}
	public static void setInfoText(string strText)
	{
		if (theMain) {		
			theMain.csInfo.UpdateText(strText==null?"Copyright(c) 2015-2017 ElroRo,Inc.":strText);
		}
	}
	public override void Start()
	{
		base.Start();

		goEarth	= GameObject.Find("_Scene/Earth");
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		showSignIn(false);
		
		if (csGame.theGame!=null) {
			csGame.theGame.OnStart();
			
			csGame.theGame.ShowBanner(false);
		}
		
		if (csLocale.needVolunteer()) {
			goVolunteer.SetActive(true);
			VolunteerText.UpdateText("Volunteer Translation\nFor " + csLocale.orgLanguage);
		} else {
			goVolunteer.SetActive(false);
		}
		
		if (csGameHelper.MARKET == 8) {
			BannerHouseAds.SetActive(false);
			AdsRemoveItemIOS.SetActive(true);
			AdsRemoveItemAndroid.SetActive(false);
		} else {
			AdsRemoveItemIOS.SetActive(false);
			AdsRemoveItemAndroid.SetActive(true);
		}
		if(csGameHelper.MARKET == 8)
		{
			BannerHouseAds.SetActive(false);
		}
		
		UpdateMyInfo();
	}
	public void showSignIn(bool bShow)
	{
		goSignIn.SetActive(bShow);
		goGuestLogIn.SetActive(bShow);
		goTri2Player.SetActive(bShow);
	}
	public void UpdateMyInfo()
	{
		if (myInfo != null)
			myInfo.UpdateMyInfo(csGame.my);
		// Exactly three champion slots are read, so Champions needs at least three entries; an
		// empty slot hides its panel.
		for (int i=0;i<3;i++) {
			if (csGame.champions[i]!=null) {
				Champions[i].gameObject.SetActive(true);
				Champions[i].Set(csGame.champions[i]);
			} else {
				Champions[i].gameObject.SetActive(false);
			}
		}
		
		if (csGameHelper.MARKET == 4) {
			BannerHouseAds.SetActive(csGameHelper.IsInstalled(csGame.strHouseURL)==false);
			titleHouseApp.UpdateText(csGame.strHouseApp);
		}
		// Once bProperty[4] is set, both ad-removal offers are replaced by the info item.
		if (csGame.bProperty[4]) {
			AdsRemoveItemIOS.SetActive(false);
			AdsRemoveItemAndroid.SetActive(false);
			AdsRemovedInfo.SetActive(true);
		}
		
		int nYear = DateTime.Now.Year;
		// Calendar quarter: month 5 gives (4/3)+1 = 2, so the season runs from April 1 to June 30
		// of this year.
		int nSeason = ((DateTime.Now.Month-1) / 3) +1;
		
		SeasonInfo.UpdateText(string.Format(csText.get(csText.Type.LADDER_SEASONINFO), nYear, nSeason));
		
		string strSeasonDay = string.Empty;
		DateTime	start			= new DateTime(nYear, nSeason*3 - 2, 1);
		DateTime	end				= new DateTime(nYear, nSeason*3, DateTime.DaysInMonth(nYear, nSeason*3));

		// An unknown culture name makes CultureInfo throw; the catch then formats with the current
		// culture.
		try {
			
			DateTimeFormatInfo formatInfo = DateTimeFormatInfo.GetInstance(new CultureInfo(csLocale.getCulture()));
			strSeasonDay = "(" + start.ToString("yyyy MMM d", formatInfo) + "~" +end.ToString("yyyy MMM d", formatInfo) + ")";
			
		} catch {
			strSeasonDay = "(" + start.ToString("yyyy MMM d") + "~" +end.ToString("yyyy MMM d") + ")";
		}
			
		SeasonDay.UpdateText(strSeasonDay);
		// Round text is picked by offsetting from DLG_LC by the player's LC value.
		mtRound.UpdateText(csText.get(csText.Type.DLG_LC+csGame.my.LC));
		// Spaces in the language name become line breaks. When the result language differs from
		// the original, translation progress is appended: nTranslated 42 gives (42 %), and a
		// negative value gives (...).
		TextMode.UpdateText(csLocale.getLocalLanguage().Replace(' ', '\n') + 
				(csLocale.resultLanguage==csLocale.orgLanguage ? string.Empty :
				"\n(" + (csText.nTranslated<0 ? "..." : (csText.nTranslated + " %")) + ")"));
	}
	public override bool OnDlgReturn(csDialog dialog)
	{
		int		id		= dialog.nDlgID;
		// Dialog 16 is the language selector opened by the Language button; its return reloads
		// scene index 1 before the default handling runs.
		if (id == 16) {
			Application.LoadLevel (1);
		}
		return base.OnDlgReturn(dialog);//Default Processing...
	}
	public override bool OnClick(int idButton, object param)
	{
		// While a popup is open, every click is ignored and reported as unhandled.
		if (csGame.popup)
			return false;
		// Guests are stopped before the main switch for these three buttons and shown a
		// limited-function dialog.
		if (csGame.typeLogIn == csGame.LOGIN_TYPE.Anonymous) {
			switch ((ButtonIDs)idButton) {
			case ButtonIDs.GooglePlusMultiplay:
			case ButtonIDs.Achieve:
			case ButtonIDs.Forum:
				csGame.theGame.CreateDialog(csGame.DLG_TYPE.DLG_LIMITED_FUNCTION);
				return false;
			}
		}
		switch ((ButtonIDs)idButton) {
		case ButtonIDs.Start:
			// With fewer than 3 stars and a reward video ready, the player chooses how to play.
			// Otherwise a match search is queued only when MainJob is empty, so repeated taps
			// don't queue it twice.
			if (csGame.nStar<3 && csGame.theGame.IsRewardVideoAvailable(false)) {
				csGame.theGame.CreateDialog ( csGame.DLG_TYPE.DLG_CHOOSE_PLAY);
			} else {
				if (csGame.MainJob.Count == 0) {
					csGame.theGame.UseTurn (csGame.JOB.FIND_MATCH);
				}
			}
			break;
		case ButtonIDs.GooglePlusMultiplay:
			if (csGame.typeLogIn == csGame.LOGIN_TYPE.Anonymous) {
				csGame.theGame.CreateDialog(csGame.DLG_TYPE.DLG_SIMPLE_TEXT, csText.get(csText.Type.GUEST_DONTDOTHAT));
			} else {
				// Stars plus purchases must reach at least 1; the yes/no dialog variant is chosen
				// when a reward video is available.
				if ((csGame.nStar + csGame.my.Purchased) < 1) {
					csGame.theGame.CreateDialog(csGame.theGame.IsRewardVideoAvailable(false) ? csGame.DLG_TYPE.DLG_SIMPLE_TEXT_YN : csGame.DLG_TYPE.DLG_SIMPLE_TEXT, csText.get(csText.Type.GP_MATCH_NOTENOUGHSTAR));
				} else {
					csGame.theGame.OnStartInvite();
				}
			}
			break;
		case ButtonIDs.Buy:
			ShowAnimation("_UI", "InApps", true);
			break;
		case ButtonIDs.Buy_Cancel:
			ShowAnimation("_UI", "InApps", false);
			break;
		case ButtonIDs.Achieve:
			Social.ShowAchievementsUI();
			break;
		case ButtonIDs.Option:
			csGame.CallLevel(3);
			break;
		case ButtonIDs.Ranking:
			csDlgRanking.nDefaultFocus	= -1;
			csGame.CallLevel(6);
			break;
		case ButtonIDs.RecordList:
			csDlgRecordList.setNID(csGame.my);
			csGame.CallLevel(7);
			break;
		case ButtonIDs.Share:
			csGame.theGame.Share();
			break;
		case ButtonIDs.TapJoy:
			csGame.theGame.TapJoyLink(false);
			break;
		case ButtonIDs.MeTapsCoin:
			csGame.theGame.MeTapsCoinLink();
			break;
		case ButtonIDs.GooglePlusSignIn:
			csGame.theGame.OnSelectLogin(csGame.LOGIN_TYPE.GooglePlay);
			break;
		case ButtonIDs.GuestSignIn:
			csGame.theGame.OnSelectLogin(csGame.LOGIN_TYPE.Anonymous);
			break;
		case ButtonIDs.Forum:
			string kURL = "https://elroro.example/MobileBBS/Login.asp?param=";
			// Fields are joined with backspace characters and Base64 URL-safe encoded before being
			// appended; the page opens at 90% of the screen size.
			string kParam = "2" + "\b" + "0" + "\b" + csGame.my.RID + "\b" + csGame.myOrgName + "\b" + csLocale.getLanguage();
			csGameHelper.OpenBrowser(kURL + csTextFile.StringToBase64URLSafe(kParam), new Rect(0,0, Screen.width*0.9f, Screen.height*0.9f));
			break;
		case ButtonIDs.OpenMarket:
			csGameHelper.OpenMarket(csGame.strHouseURL);
			break;
		case ButtonIDs.Champ1:
		case ButtonIDs.Champ2:
		case ButtonIDs.Champ3:
			// Ids 11..13 minus Champ1 give champion indices 0..2.
			csDlgRecordList.setNID(csGame.champions[idButton-(int)ButtonIDs.Champ1]);
			csGame.CallLevel(7);
			break;
		case ButtonIDs.Offline_2Play:
			csGame.theGame.Offline2Player();
			break;
		case ButtonIDs.Babel:
			csGame.theGame.VolunteerTranslation();
			break;
		case ButtonIDs.Language:
			// Parented to the main camera 6 units ahead so it stays in view; id 16 routes its
			// return through OnDlgReturn.
			csDialog	dialog	= csDialog.Create(16, "UI/pfScrollDocView_LanguageSelect",this, Vector3.zero);
			dialog.transform.parent			= Camera.main.transform;
			dialog.transform.localPosition	= new Vector3(0, 0, 6);
			break;
			
		default:
			// Ids 8800..8899 encode an amount: 8850 calls MakeMoney(50).
			if (idButton>=8800 && idButton<8900) {
				int	coin	= (idButton-8800);
				csGame.theGame.MakeMoney(coin);
			}
			break;
		}
		return true;
	}
	public override void OnClick(csButton button)
	{
		// The bool result is dropped here.
		OnClick(button.buttonID, button);
	}
	public static bool IsEarthEnlarged()
	{
		if (goEarth==null)
			return	false;
		// Any x scale other than exactly 0.75 counts as enlarged.
		return	goEarth.transform.localScale.x != 0.75f;
	}
	public static void LockEarth(int nCity, bool bDisplayCity=false)
	{
		if (goEarth == null)
			return;
		// A city index locks all motion and turns the Earth to that city, passing the index on
		// only when bDisplayCity is set. A negative index frees only Y rotation and lets the Earth
		// idle.
		if (nCity>=0) {
			goEarth.transform.rigidbody.constraints	= RigidbodyConstraints.FreezeAll;
			goEarth.GetComponent<csEarth>().SetDestination(csCity.getCityAngle(nCity), (bDisplayCity?nCity:-1));
		} else {
			goEarth.transform.rigidbody.constraints	= RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
			goEarth.GetComponent<csEarth>().SetIdle();
		}
	}
	public static void StandBy()
	{
		if (goEarth == null)
			return;
		goEarth.transform.rigidbody.constraints	= RigidbodyConstraints.FreezeAll;
		// Turns toward city 0 without displaying a city, then switches to idle.
		goEarth.GetComponent<csEarth>().SetDestination(csCity.getCityAngle(0), -1, true);
		goEarth.GetComponent<csEarth>().SetIdle();
	}	
}
