/*
 * Picks the game's text language and holds it as a small integer index. getDefaultLocale reads the
 * device or forced language, corrects a few names and maps it to an index. As side effects it
 * records the detected name in orgLanguage and the chosen one in resultLanguage. needVolunteer,
 * getCulture, getBabelURL and getLocalLanguage then look up orgLanguage in a separate set of
 * parallel language tables. Convert2ISOToLong turns a two-letter region code into an English
 * region name.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class csLocale
{
	/// <summary>
	/// These constants are indexes into txtLocale and txtMap, so both arrays must keep this order.
	/// curLoc always holds one of them.
	/// </summary>
	public const int KO = 0;
	public const int EN = 1;
	public const int JP = 2;
	public const int DE = 3;
	public const int TW = 4;
	public const int CN = 5;
	public const int ES = 6;
	public const int PT = 7;
	public const int RU = 8;
	public const int IN = 9;
	public const int HE = 10;
	public const int HU = 11;

	private static Dictionary<string, int> kv;

	/// <summary>
	/// getDefaultLocale skips entries that start with "@", so those two languages fall through to
	/// English there. setLocale(string) needs an exact match, and "zh" hits index 4 first, which
	/// gives TW.
	/// </summary>
	static string[] txtLocale = new string[]{ "ko", "en", "ja", "de", "zh", "zh", "es", "@pt",
											  "ru", "@in", "he", "hu" };

	/// <summary>
	/// getDefaultLocale tests each name here with Contains against the detected language name. The
	/// position of the first hit becomes the locale index.
	/// </summary>
	public static string[] txtMap = new string[] {
	      /* GoogleSheet Column Name ListingName
		  * "ko", "en", "ja", "de", "zh-TW", "zh-CN", "es", "pt", "ru", "in", "he", "hu" */
		"Korean", "English", "Japanese", "German", "ChineseTraditional", "ChineseSimplified", "Spanish",
		"Portuguese", "Russian", "Indonesian", "Hebrew", "Hungarian"};

	/// <summary>
	/// This is the active locale index, starting at KO. Only the setLocale overloads write it.
	/// </summary>
	static int curLoc = 0;
	/// <summary>
	/// orgLanguage is the detected language name before mapping, and resultLanguage is the txtMap
	/// name that was chosen, or "English". Only getDefaultLocale writes them.
	/// </summary>
	public static string orgLanguage = string.Empty;
	public static string resultLanguage = string.Empty;

#region volunteer
	/// <summary>
	/// strCulture, strLanguage, strLocalLanguage and both sheet-link arrays are parallel. The index
	/// where orgLanguage equals a strLanguage entry selects the culture, the native name and the
	/// links, so an entry must go at the same position in all five.
	/// </summary>
	static string[] strCulture = {
		"af-ZA", "ar-EG", "eu-ES", "be-BY", "bg-BG", "ca-ES", "zh-CN", "zh-TW", "cs-CZ", "da-DK", "nl-NL",
		"en-US", "et-EE", "fo-FO", "fi-FI", "fr-FR", "de-DE", "el-GR", "he-IL", "hu-HU", "is-IS", "id-ID",
		"it-IT", "ja-JP", "ko-KR", "lv-LV", "lt-LT", "nn-NO", "pl-PL", "pt-PT", "ro-RO", "ru-RU", "Lt-sr-SP",
		"sk-SK", "sl-SI", "es-ES", "sv-SE", "th-TH", "tr-TR", "uk-UA", "vi-VN", "en-US", "zh-CN"
	};

	public static string[] strLanguage = {
		"Afrikaans", "Arabic", "Basque", "Belarusian", "Bulgarian", "Catalan",
		"ChineseSimplified", "ChineseTraditional", "Czech", "Danish", "Dutch",
		"English", "Estonian", "Faroese", "Finnish", "French", "German", "Greek",
		"Hebrew", "Hungarian", "Icelandic", "Indonesian", "Italian", "Japanese",
		"Korean", "Latvian", "Lithuanian", "Norwegian", "Polish", "Portuguese",
		"Romanian", "Russian", "SerboCroatian", "Slovak", "Slovenian", "Spanish",
		"Swedish", "Thai", "Turkish", "Ukrainian", "Vietnamese", "Unknown", "Chinese"
	};

	public static string[] strLocalLanguage = {
		"Afrikaans", "اللغة العربية", "Euskara", "Беларуская", "български език", "Català",
		"中文(简体)", "中文(繁體)", "Čeština", "Dansk", "Nederlands",
		"English", "Eesti", "Føroyskt", "Suomi", "Français", "Deutsch", "Ελληνικά",
		"עברית\u200E", "Magyar", "Íslenska", "Bahasa Indonesia", "Italiano", "日本語",
		"한국어", "Latviešu", "Lietuvių", "Norsk", "Polszczyzna", "Português",
		"Română", "Русский", "Srpskohrvatska", "Slovenčina", "Slovenščina", "Español",
		"Svenska", "ภาษาไทย", "Türkçe", "Українська", "Tiếng Việt", "Unknown", "中文"
	};

	public static string strFullBabelEditURL =
		"https://docs.google.com/spreadsheets/d/e/PUBLISHED_SHEET_ID_FULL/pub?gid=0&single=true&output=csv";

	static string[] GoogleDocsSheetURLs = {
		"https://docs.google.com/spreadsheets/d/e/PUBLISHED_SHEET_ID_00/pub?gid=0&single=true&output=csv"
		,"https://docs.google.com/spreadsheets/d/e/PUBLISHED_SHEET_ID_01/pub?gid=0&single=true&output=csv"
		,"https://docs.google.com/spreadsheets/d/e/PUBLISHED_SHEET_ID_02/pub?gid=0&single=true&output=csv"
		,"https://docs.google.com/spreadsheets/d/e/PUBLISHED_SHEET_ID_03/pub?gid=0&single=true&output=csv"
		,"https://docs.google.com/spreadsheets/d/e/PUBLISHED_SHEET_ID_04/pub?gid=0&single=true&output=csv"
		,"https://docs.google.com/spreadsheets/d/e/PUBLISHED_SHEET_ID_05/pub?gid=0&single=true&output=csv"
		,"https://docs.google.com/spreadsheets/d/e/PUBLISHED_SHEET_ID_06/pub?gid=0&single=true&output=csv"
		,"https://docs.google.com/spreadsheets/d/e/PUBLISHED_SHEET_ID_07/pub?gid=0&single=true&output=csv"
		,"https://docs.google.com/spreadsheets/d/e/PUBLISHED_SHEET_ID_08/pub?gid=0&single=true&output=csv"
		,"https://docs.google.com/spreadsheets/d/e/PUBLISHED_SHEET_ID_09/pub?gid=0&single=true&output=csv"
		,"https://docs.google.com/spreadsheets/d/e/PUBLISHED_SHEET_ID_10/pub?gid=0&single=true&output=csv"
		,"https://docs.google.com/spreadsheets/d/e/PUBLISHED_SHEET_ID_11/pub?gid=0&single=true&output=csv"
		,"https://docs.google.com/spreadsheets/d/e/PUBLISHED_SHEET_ID_12/pub?gid=0&single=true&output=csv"
		,"https://docs.google.com/spreadsheets/d/e/PUBLISHED_SHEET_ID_13/pub?gid=0&single=true&output=csv"
		,"https://docs.google.com/spreadsheets/d/e/PUBLISHED_SHEET_ID_14/pub?gid=0&single=true&output=csv"
		,"https://docs.google.com/spreadsheets/d/e/PUBLISHED_SHEET_ID_15/pub?gid=0&single=true&output=csv"
		,"https://docs.google.com/spreadsheets/d/e/PUBLISHED_SHEET_ID_16/pub?gid=0&single=true&output=csv"
		,"https://docs.google.com/spreadsheets/d/e/PUBLISHED_SHEET_ID_17/pub?gid=0&single=true&output=csv"
		,"https://docs.google.com/spreadsheets/d/e/PUBLISHED_SHEET_ID_18/pub?gid=0&single=true&output=csv"
		,"https://docs.google.com/spreadsheets/d/e/PUBLISHED_SHEET_ID_19/pub?gid=0&single=true&output=csv"
		,"https://docs.google.com/spreadsheets/d/e/PUBLISHED_SHEET_ID_20/pub?gid=0&single=true&output=csv"
		,"https://docs.google.com/spreadsheets/d/e/PUBLISHED_SHEET_ID_21/pub?gid=0&single=true&output=csv"
		,"https://docs.google.com/spreadsheets/d/e/PUBLISHED_SHEET_ID_22/pub?gid=0&single=true&output=csv"
		,"https://docs.google.com/spreadsheets/d/e/PUBLISHED_SHEET_ID_23/pub?gid=0&single=true&output=csv"
		,"https://docs.google.com/spreadsheets/d/e/PUBLISHED_SHEET_ID_24/pub?gid=0&single=true&output=csv"
		,"https://docs.google.com/spreadsheets/d/e/PUBLISHED_SHEET_ID_25/pub?gid=0&single=true&output=csv"
		,"https://docs.google.com/spreadsheets/d/e/PUBLISHED_SHEET_ID_26/pub?gid=0&single=true&output=csv"
		,"https://docs.google.com/spreadsheets/d/e/PUBLISHED_SHEET_ID_27/pub?gid=0&single=true&output=csv"
		,"https://docs.google.com/spreadsheets/d/e/PUBLISHED_SHEET_ID_28/pub?gid=0&single=true&output=csv"
		,"https://docs.google.com/spreadsheets/d/e/PUBLISHED_SHEET_ID_29/pub?gid=0&single=true&output=csv"
		,"https://docs.google.com/spreadsheets/d/e/PUBLISHED_SHEET_ID_30/pub?gid=0&single=true&output=csv"
		,"https://docs.google.com/spreadsheets/d/e/PUBLISHED_SHEET_ID_31/pub?gid=0&single=true&output=csv"
		,"https://docs.google.com/spreadsheets/d/e/PUBLISHED_SHEET_ID_32/pub?gid=0&single=true&output=csv"
		,"https://docs.google.com/spreadsheets/d/e/PUBLISHED_SHEET_ID_33/pub?gid=0&single=true&output=csv"
		,"https://docs.google.com/spreadsheets/d/e/PUBLISHED_SHEET_ID_34/pub?gid=0&single=true&output=csv"
		,"https://docs.google.com/spreadsheets/d/e/PUBLISHED_SHEET_ID_35/pub?gid=0&single=true&output=csv"
		,"https://docs.google.com/spreadsheets/d/e/PUBLISHED_SHEET_ID_36/pub?gid=0&single=true&output=csv"
		,"https://docs.google.com/spreadsheets/d/e/PUBLISHED_SHEET_ID_37/pub?gid=0&single=true&output=csv"
		,"https://docs.google.com/spreadsheets/d/e/PUBLISHED_SHEET_ID_38/pub?gid=0&single=true&output=csv"
		,"https://docs.google.com/spreadsheets/d/e/PUBLISHED_SHEET_ID_39/pub?gid=0&single=true&output=csv"
		,"https://docs.google.com/spreadsheets/d/e/PUBLISHED_SHEET_ID_40/pub?gid=0&single=true&output=csv"
		,"https://docs.google.com/spreadsheets/d/e/PUBLISHED_SHEET_ID_11/pub?gid=0&single=true&output=csv"
		,"https://docs.google.com/spreadsheets/d/e/PUBLISHED_SHEET_ID_07/pub?gid=0&single=true&output=csv"
	};

	/// <summary>
	/// An empty entry here makes getBabelURL(true) return empty, so needVolunteer is false for that
	/// language.
	/// </summary>
	static string[] GoogleDocsSheetEditURLs = {
		"https://docs.google.com/spreadsheets/d/EDIT_SHEET_ID_00/edit?usp=sharing"
		,"https://docs.google.com/spreadsheets/d/EDIT_SHEET_ID_01/edit?usp=sharing"
		,"https://docs.google.com/spreadsheets/d/EDIT_SHEET_ID_02/edit?usp=sharing"
		,"https://docs.google.com/spreadsheets/d/EDIT_SHEET_ID_03/edit?usp=sharing"
		,"https://docs.google.com/spreadsheets/d/EDIT_SHEET_ID_04/edit?usp=sharing"
		,"https://docs.google.com/spreadsheets/d/EDIT_SHEET_ID_05/edit?usp=sharing"
		,"https://docs.google.com/spreadsheets/d/EDIT_SHEET_ID_06/edit?usp=sharing"
		,"https://docs.google.com/spreadsheets/d/EDIT_SHEET_ID_07/edit?usp=sharing"
		,"https://docs.google.com/spreadsheets/d/EDIT_SHEET_ID_08/edit?usp=sharing"
		,"https://docs.google.com/spreadsheets/d/EDIT_SHEET_ID_09/edit?usp=sharing"
		,"https://docs.google.com/spreadsheets/d/EDIT_SHEET_ID_10/edit?usp=sharing"
		,"https://docs.google.com/spreadsheets/d/EDIT_SHEET_ID_11/edit?usp=sharing"
		,"https://docs.google.com/spreadsheets/d/EDIT_SHEET_ID_12/edit?usp=sharing"
		,"https://docs.google.com/spreadsheets/d/EDIT_SHEET_ID_13/edit?usp=sharing"
		,"https://docs.google.com/spreadsheets/d/EDIT_SHEET_ID_14/edit?usp=sharing"
		,"https://docs.google.com/spreadsheets/d/EDIT_SHEET_ID_15/edit?usp=sharing"
		,"https://docs.google.com/spreadsheets/d/EDIT_SHEET_ID_16/edit?usp=sharing"
		,"https://docs.google.com/spreadsheets/d/EDIT_SHEET_ID_17/edit?usp=sharing"
		,"https://docs.google.com/spreadsheets/d/EDIT_SHEET_ID_18/edit?usp=sharing"
		,"https://docs.google.com/spreadsheets/d/EDIT_SHEET_ID_19/edit?usp=sharing"
		,"https://docs.google.com/spreadsheets/d/EDIT_SHEET_ID_20/edit?usp=sharing"
		,"https://docs.google.com/spreadsheets/d/EDIT_SHEET_ID_21/edit?usp=sharing"
		,"https://docs.google.com/spreadsheets/d/EDIT_SHEET_ID_22/edit?usp=sharing"
		,"https://docs.google.com/spreadsheets/d/EDIT_SHEET_ID_23/edit?usp=sharing"
		,"https://docs.google.com/spreadsheets/d/EDIT_SHEET_ID_24/edit?usp=sharing"
		,"https://docs.google.com/spreadsheets/d/EDIT_SHEET_ID_25/edit?usp=sharing"
		,"https://docs.google.com/spreadsheets/d/EDIT_SHEET_ID_26/edit?usp=sharing"
		,"https://docs.google.com/spreadsheets/d/EDIT_SHEET_ID_27/edit?usp=sharing"
		,"https://docs.google.com/spreadsheets/d/EDIT_SHEET_ID_28/edit?usp=sharing"
		,"https://docs.google.com/spreadsheets/d/EDIT_SHEET_ID_29/edit?usp=sharing"
		,"https://docs.google.com/spreadsheets/d/EDIT_SHEET_ID_30/edit?usp=sharing"
		,"https://docs.google.com/spreadsheets/d/EDIT_SHEET_ID_31/edit?usp=sharing"
		,"https://docs.google.com/spreadsheets/d/EDIT_SHEET_ID_32/edit?usp=sharing"
		,"https://docs.google.com/spreadsheets/d/EDIT_SHEET_ID_33/edit?usp=sharing"
		,"https://docs.google.com/spreadsheets/d/EDIT_SHEET_ID_34/edit?usp=sharing"
		,"https://docs.google.com/spreadsheets/d/EDIT_SHEET_ID_35/edit?usp=sharing"
		,"https://docs.google.com/spreadsheets/d/EDIT_SHEET_ID_36/edit?usp=sharing"
		,"https://docs.google.com/spreadsheets/d/EDIT_SHEET_ID_37/edit?usp=sharing"
		,"https://docs.google.com/spreadsheets/d/EDIT_SHEET_ID_38/edit?usp=sharing"
		,"https://docs.google.com/spreadsheets/d/EDIT_SHEET_ID_39/edit?usp=sharing"
		,"https://docs.google.com/spreadsheets/d/EDIT_SHEET_ID_40/edit?usp=sharing"
		,""
		,"https://docs.google.com/spreadsheets/d/EDIT_SHEET_ID_07/edit?usp=sharing"
	};
#endregion

	/// <summary>
	/// The index is not range-checked. A value outside KO..HU makes getLanguage throw.
	/// </summary>
	public static void setLocale(int loc) { curLoc = loc; }
	public static void setLocale(string loc)
	{
		// Lowercasing lets "EN" or "En" match "en". Only exact codes match, so "en-US" falls back.
		loc = loc.ToLower();
		for (int i = 0; i < txtLocale.Length; i++)
		{
			if (txtLocale[i].CompareTo(loc) == 0) {
				curLoc = i;
				return;
			}
		}

		// An unmatched or empty code falls back to English. A null loc throws at
		// ToLower.
		curLoc = EN;
	}
	public static int getLocale() { return curLoc; }

	public static void OnChange()
	{
		// Re-running detection also rewrites orgLanguage and resultLanguage, except when MARKET is
		// 1.
		setLocale(getDefaultLocale());
	}

	public static int getDefaultLocale()
	{
		// This is the name of Unity's SystemLanguage value, for example "German".
		string strLoc = Application.systemLanguage.ToString();

		// A forced language replaces the device one before the name corrections, so it goes
		// through the same steps.
		if (!string.IsNullOrEmpty(csOption.strForceLanguage)) {
			strLoc = csOption.strForceLanguage;
		}

		if (strLoc == "Hugarian") { // Typo in unity system?
			strLoc = "Hungarian";
		}

		if (strLoc == "Unknown") { // Unity can not detect device language
			strLoc = "English";
		}

		// This return comes before orgLanguage is written. On this market orgLanguage and
		// resultLanguage keep whatever values they had, and needVolunteer reads those.
		if (csGameHelper.MARKET == 1) {
			return KO;
		}

		// Plain "Chinese" would hit "ChineseTraditional" first through Contains. The platform
		// locale string decides instead: "zh_CN" gives Simplified and anything else gives
		// Traditional.
		if (null != strLoc && 0 == strLoc.CompareTo("Chinese")) {
			if (0 == csGameHelper.GetLocale ().CompareTo("zh_CN")) {
				strLoc = "ChineseSimplified";
			} else {
				strLoc = "ChineseTraditional";
			}
		}

		orgLanguage = strLoc;

		// Trace with "German": indexes 0 to 2 fail, and txtMap[3] contains it, so the result is 3
		// (DE). With "Portuguese", txtMap[7] matches but txtLocale[7] starts with "@", so the loop
		// ends without a match.
		for (int i = 0; i < txtLocale.Length; i++)
		{
			if (false == txtLocale [i].StartsWith("@") && true == txtMap[i].Contains(strLoc)) {
				resultLanguage = txtMap [i];
				return i;
			}
		}

		// Any name not in txtMap, such as "French", ends here.
		resultLanguage = "English";
		return EN;
	}

	public static bool needVolunteer()
	{
		// Example: a Portuguese device leaves orgLanguage "Portuguese" and resultLanguage
		// "English". The Portuguese edit link is non-empty, so this returns true. A German device
		// sets both names to "German" and returns false.
		return !string.IsNullOrEmpty(orgLanguage) && !string.IsNullOrEmpty(getBabelURL(true)) && resultLanguage != orgLanguage;
	}

	/// <summary>
	/// The result is "en-US" when orgLanguage is empty or not in strLanguage.
	/// </summary>
	public static string getCulture() {
		for (int i = 0; i < strLanguage.Length; i++) {
			if (orgLanguage == strLanguage [i]) {
				return strCulture [i];
			}
		}
		return "en-US";
	}

	public static string getBabelURL(bool bEdit) {
		for (int i = 0; i < strLanguage.Length; i++) {
			if (orgLanguage == strLanguage [i]) {
				// bEdit picks the shareable edit link; otherwise it returns the CSV export link of
				// the same sheet.
				return bEdit ? GoogleDocsSheetEditURLs [i] : GoogleDocsSheetURLs [i];
			}
		}
		return string.Empty;
	}

	public static string getLocalLanguage() {
		for (int i = 0; i < strLanguage.Length; i++) {
			if (orgLanguage == strLanguage [i]) {
				// This is the language's name written in that language. It is empty when
				// orgLanguage is unlisted.
				return strLocalLanguage [i];
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// This returns the short code, for example "ja" for JP. TW and CN both give "zh".
	/// </summary>
	public static string getLanguage() { return txtLocale[curLoc]; }

	public static string Convert2ISOToLong(string name) {
		// The code is uppercased so it matches culture names compared in upper case. A null name
		// throws here.
		name = name.ToUpper();

		RegionInfo ri = null;

		// try get .NET name.
		CultureInfo[] lCultures = CultureInfo.GetCultures(CultureTypes.SpecificCultures);
		foreach (CultureInfo cInfo in lCultures) {
			// The first culture whose name ends in "-XX" wins, so the result is that culture's
			// region in brackets, for example "Germany" from "German (Germany)".
			if (cInfo.ToString().ToUpper().EndsWith("-" + name))
			{
				string longName = cInfo.EnglishName;
				// Only the text between the first "(" and the first ")" is kept. A name without
				// parentheses is returned whole.
				if (longName.Contains("(")) {
					int index = longName.IndexOf('(');
					longName = longName.Substring(index + 1, longName.IndexOf(')') - index - 1);
				}
				return longName;
			}
		}

		// This is reached only when no specific culture ends in "-" plus the code. RegionInfo
		// throws for codes the runtime does not know, and the switch names some of those.
		try {
			ri = new RegionInfo(name);
		}  catch {
			switch (name) {
			case "AD":
				return "Andorra";
			case "AQ":
				return "Antarctica";
			case "BT":
				return "Bhutan";
			case "GG":
				return "Guernsey";
			case "GW":
				return "Guinea-Bissau";
			case "HT":
				return "Haiti";
			case "IM":
				return "Isle of Man";
			case "JE":
				return "Jersey";
			case "LS":
				return "Lesotho";
			case "ME":
				return "Montenegro";
			case "NA":
				return "Namibia";
			case "PS":
				return "Palestine, State of";
			case "RS":
				return "Serbia";
			}
		}

		// A code that is neither known nor in the switch comes back uppercased, for example "zz"
		// gives "ZZ".
		return ri == null ? name : ri.EnglishName;
	}
}
