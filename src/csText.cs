/*
 * Supplies the game's user-facing texts through get, which takes a Type and returns one string.
 * Text comes first from a translation sheet held in the static babel dictionary, keyed by column
 * header, and otherwise from one of the built-in arrays chosen by the current locale. LoadBabel
 * fills babel from a local cache file, or from a URL fetched in a coroutine when a reload is
 * forced or the cache cannot be opened. After a successful download the raw text is written back
 * to that cache. Both the cache and a successful download pass through ParseSheet, which rebuilds
 * babel, recomputes nTranslated through calcRate and then notifies the game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Every member is static, so babel, nTranslated and the text tables are one shared copy for the
/// whole program. Each caller sees a reload as soon as ParseSheet has run.
/// </summary>
public class csText {
	/// <summary>
	/// Signature of the optional callback that LoadBabel takes. It has no parameters, so a callback
	/// learns the outcome only by reading shared state afterwards, for example nTranslated or the
	/// result of get.
	/// </summary>
	public delegate void OnBabelLoaded();

    /// <summary>
    /// Each member's numeric value is its row index, both into the translation sheet and into every
    /// built-in table: get casts the member to int and indexes with it directly. Adding, removing
    /// or reordering a member therefore shifts every later lookup, unless each table and the sheet
    /// rows change at the same position. Members after NONE carry no explicit values, so they count
    /// up from QUIT = 0 in declaration order, even where several share a line.
    /// </summary>
    public enum Type {
        /// <summary>
        /// NONE is -1, one below the first slot, so it names no entry in any table or sheet row.
        /// </summary>
        NONE = -1,
        /// <summary>
        /// QUIT takes value 0, so it pairs with the first string of every table and with the first
        /// data row after the sheet's header line.
        /// </summary>
        QUIT,
        OK, CANCEL,
		GUEST,
		VICTORY,
        TIMES,
		/// <summary>
		/// RECORD_FORMAT texts are composite format strings with three {n:D} slots, so a caller
		/// must supply three integral values. The D specifier throws FormatException under
		/// string.Format when its argument is not an integral type.
		/// </summary>
		RECORD, RECORD_FORMAT,
        /// <summary>
        /// The GUP and DAN texts each hold one {0:D} slot for an integer, placed before or after
        /// the word depending on the language.
        /// </summary>
        GUP, DAN, RATING,
        NOVICE, RANK,
        GAME_START, GAME_CONFIG, GAME_CREDIT,
        DLG_CONFIRM, DLG_EXIT, DLG_RESTART, DLG_RESUME,
        /// <summary>
        /// These seven members carry text in the Korean and Japanese tables. The English, German,
        /// Chinese, Hebrew, Hungarian, Russian and Spanish tables hold string.Empty in these slots,
        /// so for those locales get returns an empty string unless the sheet supplies the text.
        /// </summary>
        DLG_REPOSITION_CHO, DLG_REPOSITION_HAN, DLG_REPOSITION_MSMS, DLG_REPOSITION_MSSM, DLG_REPOSITION_SMSM, DLG_REPOSITION_SMMS, DLG_WAIT_REPOSITION,
        DLG_GIVE_UP_CONFIRM, DLG_GIVE_UP, DLG_MATCH, DLG_MATCHFAIL,
        /// <summary>
        /// The English table leaves the four quantity labels empty, while the other built-in tables
        /// give each one a number followed by a unit word.
        /// </summary>
        DLG_INAPPS, DLG_INAPPS_10, DLG_INAPPS_30, DLG_INAPPS_50, DLG_INAPPS_100,
        OPT_MAINMENU, 
        OPT_AUDIO, OPT_OFF, OPT_ON,OPT_MUSIC, OPT_EFFECT, OPT_VOICE, 
        OPT_GAMEPLAY, OPT_DEFAULT_VIEW, OPT_TOP, OPT_SIDE, OPT_MOVE, OPT_ONE, OPT_DOUBLE, 
        OPT_USERNAME, OPT_CREDIT_RATING, 
        OPT_GRAPHIC, GRP_STANDARD, GRP_WATER_VS_DAM,
        /// <summary>
        /// The eighteen CITY members on this line and the next share one layout in every table that
        /// fills them: three parts joined by \n. The English, German, Traditional Chinese, Hebrew,
        /// Hungarian, Russian and Spanish tables hold string.Empty for all eighteen, so get returns
        /// an empty string there unless the sheet has text.
        /// </summary>
        CITY_ATHENS, CITY_ROMA, CITY_ISTANBUL, CITY_RIO, CITY_SYDNEY, CITY_BEIJING, CITY_Ayutthaya, CITY_NEWYORK, CITY_CAIRO, CITY_VEGAS, 
        CITY_EASTER, CITY_LONDON, CITY_BARCELONA, CITY_Phnom_Penh, CITY_Taj_Mahal, CITY_PARIS, CITY_MOSCOW, CITY_LA,
        /// <summary>
        /// VICTORY_CEREMONY takes one integer in its {0:D} slot. VICTORY_INFO takes no arguments.
        /// </summary>
        VICTORY_CEREMONY, VICTORY_INFO,
        /// <summary>
        /// The DLG_CHOWIN and DLG_HANWIN texts end with an open subject, as in "White wins.\nBlack
        /// ". The INFO_GIVEUP to INFO_TIMEOUT texts hold predicates such as "has given up", so
        /// appending one to the other reads as a single sentence. The BYSCORE and DRAW texts end in
        /// \n instead.
        /// </summary>
        DLG_NETWORKFAIL, QUIT_GAME, RECONNECT, DLG_WAIT_ENTER, DLG_CHOWIN, DLG_HANWIN, DLG_CHOWIN_BYSCORE, DLG_HANWIN_BYSCORE, DLG_DRAW, DLG_EXIT_GAME,
        INFO_GIVEUP, INFO_DISCONNECT, INFO_CHECKMATE, INFO_TIMEOUT,
        /// <summary>
        /// INFO_STALEMATE_NOMOVE has a {0:S} slot for a side or player name. A string argument
        /// ignores the S specifier, so any string goes in unchanged.
        /// </summary>
        INFO_STALEMATE_REPEAT, INFO_STALEMATE_IDLE, INFO_STALEMATE_NOMOVE, 
        /// <summary>
        /// DLG_LC, DLG_LC1 and DLG_LC2 hold three successive tournament round names, from the
        /// earliest round to the final.
        /// </summary>
        DLG_LC, DLG_LC1, DLG_LC2,
        DLG_RECOVERY_FAIL, DLG_OPPONENT_DISCONNECT, DLG_NOGAME, DLG_BAN_OPPONENT,
		/// <summary>
		/// SERVER_DOWN, CONGRATULATION_ACHIEVEMENT and THANKYOU_WATCH_AD texts take one integer in
		/// {0:D}. In some tables the THANKYOU_WATCH_AD text has no slot, and string.Format then
		/// ignores the extra argument.
		/// </summary>
		GET_FREE_STARS, SERVER_DOWN, CONGRATULATION_ACHIEVEMENT, THANKYOU_WATCH_AD,
		DLG_CHESS_PROMOTION, DLG_CHESS_QUEEN, DLG_CHESS_ROOK, DLG_CHESS_BISHOP, DLG_CHESS_KNIGHT,
		/// <summary>
		/// LADDER_SEASONINFO takes two arguments, {0} and {1}. Most tables give both the D
		/// specifier, but the German text leaves {1} without a specifier, so any argument type
		/// formats there.
		/// </summary>
		LADDER_RANKING, LADDER_TAG, LADDER_SEASONINFO,
        OPT_RATING_DATA,
        /// <summary>
        /// RL_TABS, RL_SIDE, RL_RESULT and RL_BUTTONS texts pack several labels into one string
        /// separated by '/'. get returns the string whole, so any split by '/' happens outside this
        /// class.
        /// </summary>
        RL_TITLE, RL_TABS, RL_SIDE, RL_RESULT, RL_BUTTONS,
        /// <summary>
        /// IAP_RESET_RECORD takes one integer. IAP_REPLAY_END takes a string {0:S} followed by an
        /// integer {1:D}, so argument order matters.
        /// </summary>
        IAP_CHECK_NOTIFY, IAP_RESET_RECORD, IAP_REPLAY_END, IAP_MESSAGE,
        NOT_ENOUGH_RESERVED_HEART, IAP_COMPLETED,
        /// <summary>
        /// The TIPS_OF_DAY texts are single strings of several tips separated by '/'. The number of
        /// tips varies between tables, so a caller splitting them should not assume a fixed count.
        /// </summary>
        TIPS_OF_DAY, PLAY_CHOICE_INFO, PLAY_WATCH, PLAY_NOTWATCH, ACHIEVE_BLOCK_INFO,
		LEAVE_MSG_BONUS, BUY_STAR, OPT_RATING, OPT_VIDEOADS,
		GP_SIGNIN, GP_SIGNOUT,
		GP_MATCH_CANCELED, GP_MATCH_WAIT, GP_MATCH_INCOMING, GP_MATCH_ACCEPTED, GP_MATCH_DECLINED,
		OPT_CHECKOFF_HELP, GP_MATCH_STARTING, GP_MATCH_NOTENOUGHSTAR,
		/// <summary>
		/// Each INFO_TEXT string packs status messages separated by '/'. A caller that picks one
		/// part by position depends on every table and the sheet listing the parts in the same
		/// order.
		/// </summary>
		INFO_TEXT,
		OPT_KAMCORD, KAMCORD_INFO,
		/// <summary>
		/// INFO_INCOMMING_MSG takes two integers, {0:D} and {1:D}, written inside parentheses as a
		/// pair.
		/// </summary>
		OPT_HEATREDUCE, INFO_STALEMATE_IMPOSSIBLE, INFO_INCOMMING_MSG,
		GUEST_LOGIN, GUEST_DONTDOTHAT, OPT_REPORT, OPT_COMM_LAG,
		CHAMP_1, CHAMP_2, CHAMP_3,
		REMOVE_ADS, REMOVE_ADS_THX, REMOVE_ADS_RECOVERY,
		/// <summary>
		/// DLG_ASKANSWER and DLG_WAITANSWER each take one integer, a number of seconds shown in the
		/// text.
		/// </summary>
		DLG_ASKANSWER, DLG_WAITANSWER,
		REGAME_REQUESTED, REGAME_DECLINED, REGAME_NOT_ENOUGH_STAR, REGAME_WAIT4RESPONSE, REGAME_OPPONENT_QUIT,
		/// <summary>
		/// Each RESULT_HOW string starts with '/', so splitting it by '/' gives an empty first
		/// element. For the English text "/Resign/Score/Checkmate/Timeout" the split yields "",
		/// "Resign", "Score", "Checkmate", "Timeout", and the first label sits at position 1.
		/// </summary>
		OFFLINE_2PLAYER, RESULT_HOW, INFO_CHECKALARM_OFF, BETTER_EXPRESSION,
		/// <summary>
		/// DRAW_DECLINED is the last member and has the highest index get will use. A built-in
		/// table shorter than that throws IndexOutOfRangeException for it. A sheet column that is
		/// too short only makes get skip to the built-in table.
		/// </summary>
		VICTORY_REWARD, DRAW_SUGGEST, DRAW_SUGGESTED, DRAW_DECLINED
    }

    /// <summary>
    /// Korean texts, returned by get when getLocale() is KO and the sheet has no non-empty cell for
    /// the language. Unlike the English table, it fills the QUIT slot, the reposition dialogs and
    /// the city entries. Several literals share some source lines, so alignment with Type must be
    /// checked by counting literals, not lines.
    /// </summary>
    private static string[] txtRscKO = {
            "게임을 종료하시겠습니까?",
            "확인", "취소",
			"손님", "우승횟수",
			"회", 
			"전적(승-무-패)", 
			"{0:D}-{1:D}-{2:D}",
			"{0:D} 급",
			"{0:D} 단",
			"점수",
			"초심자",
			"순위",
			"시작", "환경설정", "게임정보",
			"진행 중인 경기를...?",
			"나가기", "재시작", "계속",
			"초진영의 포진을 정해주십시오.", "한진영의 포진을 정해주십시오.",
			"마상마상", "마상상마", "상마상마", "상마마상", 
			"상대가 포진을 정하고 있습니다.",
            "경기를 정말 포기하시겠습니까?",
			"경기 포기",
			"{0:S} 상대를 찾고 있습니다.",
			"상대를 찾을 수 없습니다.\n잠시후 다시 시도해주십시오.",
			"구매하실 상품을 선택하십시오.",
			"10개", "30개", "50개", "100개",
			"메인메뉴",
			"소리", "꺼짐", "켜짐", "배경음", "효과음", "채팅",
			"게임진행",
			"기본시점", "2D", "3D", "움직임", "한번에", "두번에",
            "계정",
			"제작정보 및 등급",
			"기물그림",
			"기본형", "물 vs 제방",
			"아테네\n*완승\n*쉽군.",
			"로마\n우승\n드디어...",
			"이스탄불\n*20수내 승리\n*전략",
            "리우데자네이로\n10승\n찍는다.도끼",
			"시드니\n100승\n가족 첫잔치",
			"베이징\n1000승\n종이학",
			"아유타야\n10우승\n챔피언",
			"뉴욕\n100우승\n레전드",
			"카이로\n첫거래\n감사합니다",
			"라스베거스\nReview\n정말 감사합니다",
			"이스터섬\n*60초내 승리\n*넌 이미...",
			"런던\n3전3승\n파죽지세",
			"바로셀로나\n3전3패\n저기요!!!",
			"프놈펜\n*폰으로 승리\n*할수있다.",
			"타지마할\n*비숍으로 승리\n*코가 손",
			"파리\n*나이트로 승리\n*기사의 명예",
			"모스크바\n*장기전\n*인내와 끈기",
			"로스엔젤레스\n*점수승\n*계산!계산!",
			"{0:D} 회 우승",
			"우승을 축하드립니다.\n별이 가득 채워졌습니다.",
            "네트웍에 연결할 수 없습니다.",
            "게임종료", "재연결",
            "상대의 연결을 기다리고 있습니다.\n{0:D}초후 경기는 취소됩니다.",
            "백의 승리입니다.\n흑이 ", "흑의 승리입니다.\n백이 ",
            "백의 점수차승리입니다.\n", "흑의 점수차승리입니다.\n", "비겼습니다.\n", "나가시겠습니까?",
            "경기를 포기했습니다.", "접속을 종료했습니다.",
            "왕을 잃었습니다.",
            "시간내에 다음수를 두지 못했습니다.",
			"3회 반복수를 두었습니다", "50수동안 변화없음", "{0:S}이 둘곳이 없습니다",
			"예선전", "준결승전", "결승전",
            "중단된 경기가 이미 종료되어서\n복구할 수 없습니다.",
            "상대의 접속이 끊어졌습니다.\n{0:D}초 후 상대의 기권패로 처리됩니다.",
            "경기가 제대로 진행되지 않았습니다.\n무효경기처리되었습니다.",
			"상대 내쫓기",
			"광고를 이용해\n무료충전",
			"약{0:D}분후 서버점검이 시작됩니다.",
			"업적 달성을 축하합니다.\n별이 {0:D}개 늘었습니다.",
			"광고를 시청해주셔서 감사합니다.\n별이 {0:D}개 늘었습니다.",
			"승급을 할 수 있습니다.", "퀸", "룩", "비숍", "나이트",
			"대전 순위\nTOP 100", "순위\n(이전 순위)/점수/우승/승-무-패/이름/국가",
			"{0:D}년 제{1:D}분기",
			"제명:월드체스챔피언쉽,등급:전체이용가\n상호:(주)예시게임즈,제작:2013년 1월31일\n분류:제 CC-OM-130327-003호\n번호:제 2002-0000006호",
			"전체기보/자주보는 기보/공개된 기보목록",
			"날짜/진영/결과/상대전적/이름/국가", "백/흑", "패/무/승/수", "이전/다음/기보보기",
			"체크 알림", "전적 초기화",
			"기보 무료 이용기간이 만료되었습니다.\n영구이용권을 구매하시겠습니까?\n별 {0:D}개가 소모됩니다.",
			"\"{0:S}\" 하시겠습니까?\n별 {1:D} 개가 소모됩니다.",  
			"\"별이 부족합니다.\"\n현금구매 또는 광고시청으로\n별을 얻으십시오.",
			"구매완료",
			"어떤 업적은 체크알림을 꺼야 달성가능합니다.\n환경설정에서 체크알림을 끌수 있습니다./비공식 경기는 전적에 포함되지 않습니다./모든 경기의 리플레이가 가능합니다./분기별로 모든 선수의 전적이 초기화되며,\n원하신다면 언제든 환경설정에서 전적을 초기화할 수 있습니다./경기당 3번의 초읽기가 주어집니다.\n초읽기는 30초이내에 다음 수를 못 두면 소모됩니다./우승하면 별이 가득 찹니다./3회 반복수를 두게 되면\n무승부 처리됩니다./상대든 자신이든간에 둘 곳이 없으면\n무승부 처리됩니다./캐슬링은 조건이 되었을때\n왕을 룩쪽으로 두칸 움직이면 됩니다./데이터 통신량이 걱정되신다면,\n옵션에서 '동영상광고'를 끄시기 바랍니다.",
			"광고동영상을 시청하시면 별 소모없이\n경기를 하실 수 있습니다.\n광고를 보시겠습니까?", "광고보기", "안본다",
			"* 체크알림을 끈 상태에서만 획득 가능",
			"게임이 만족스러우시면\n많은 사람들이 플레이할 수 있도록\n평점을 남겨주십시오.",
			"상점", "평점매기기", "동영상광고",
			"구글계정으로 로그인", "로그 아웃",
			"초대가 취소되었습니다.", "상대의 초대수락을 기다립니다.",
			"초대장이 도착했습니다.", "상대가 초대를 수락하였습니다.", "상대가 초대를 거절하였습니다.",
			"체크 알람이 꺼졌습니다.\n이제,일반룰과 달리 왕이 잡힐 수 있습니다.\n그러니,매우 주의하셔야 합니다.",
			"경기를 시작하는 중입니다.",
			"별이 모자라서 초대를 할 수 없습니다.\n초대경기에서 초대하는 사람은 별이 1개 소모됩니다.\n초대받는 사람은 별이 소모되지 않습니다.",
			"서버에 접속합니다/접속이 종료되었습니다/정보를 읽고있습니다/연결이 끊긴 경기를 재시작합니다/초대를 수락하였습니다/비공식경기를 진행중/통신지연발생(먼거리)\n상대의 시간이 재조정되었습니다./상대의 시간이 모두 소진되었습니다.\n하지만,통신지연일 수 있으니 잠시 기다려 주십시오./Google Play 접속중/네트워크 오류\n인터넷접속이 잘되는 지 확인해주세요.",
			"비디오 리플레이",
			"이 경기의 리플레이를\n보거나 공유하세요.",
			"발열 조절",
			"체크메이트를 시킬 충분한 기물이 없습니다.",
			"대화기록({0:D}/{1:D})",
			"손님으로 접속", "손님으로 접속시는 할 수 없는 기능입니다.",
			"버그신고", "통신지연경고",
			"챔피언", "그랜드 마스터", "마스터",
			"광고 제거", "광고제거를 구매주셔서 감사합니다.\n광고가 모두 제거 되었습니다.", "광고제거\n복원",
			"상대가 당신에게 응답을 요구합니다.\n{0:D}초안에 응답하지 않으면 경기포기로 처리됩니다.",
			"상대에게 응답을 요구하였습니다.\n{0:D}초안에 응답이 없으면 상대의 기권으로 처리됩니다."
			,"상대가 재경기를 요청해왔습니다.\n{0:D}"
			,"상대가 재경기를 거절했습니다."
			,"상대의 별이 모자라 재경기를 할 수 없습니다."
			,"상대의 응답을 기다리고 있습니다."
			,"상대의 접속이 종료되었습니다."
			,"무접속 2인용"
			,"/경기포기/점수차/체크메이트/시간초과"
			,"왕을 잡아 경기를 끝낼 수 있습니다.\n(상대가 체크알림을 끈 상태입니다)"
			,"글수정제안"
			,"별 100 개를 50% 할인가격으로 구매할 기회를 얻으셨습니다.\n단, 계정당 한번만 구매가능합니다. 구매하시겠습니까?\n창을 닫으면 기회는 사라집니다."
			,"무승부를 제안하시겠습니까?"
			,"상대가 무승부를 제안했습니다.\n받아들이시겠습니까?\n{0:D}"
			,"상대가 무승부를 거절했습니다."

    };

    /// <summary>
    /// Fallback for every locale the switch in get does not name. Its string.Empty slots are
    /// returned as empty strings. calcRate skips them when counting, so only slots with English
    /// text count toward the percentage. The comma-first lines near the end still add one element
    /// per literal, like the other lines.
    /// </summary>
    private static string[] txtRscEN = {
            string.Empty,
            "OK", "Cancel",
			"Guest",
			"Victory",
			string.Empty,
			"Record(W-D-L)",
			"{0:D}-{1:D}-{2:D}",
			"Class {0:D}",
			"Dan {0:D}",
			"RP(Ranking Point)",
			"Novice",
			"Rank",
            "Start", "Options", "Credit",
			"What about match...?",
            "Exit", "Restart", "Resume",
			string.Empty, string.Empty,
			string.Empty, string.Empty, string.Empty, string.Empty,
			string.Empty,
            "Do you really want to give up?",
			"Give up",
			"Finding opponent for {0:S}",
			"Matching failed.\nTry again later, please.",
			"Choose item to purchase, please.",
			string.Empty, string.Empty, string.Empty, string.Empty,
			"Main Menu",
			"Audio", "OFF", "ON", "Music", "Effect", "Chat",
			"Game Play",
			"Default View", "2D", "3D", "Move", "One Click", "Double Click",
            "Account",
			"Version & Feedback",
			"Piece Set",
			"Standard", "Water vs Dam",
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			"{0:D}th Victory",
			"Congratulations!!!\nAll empty slots are filled.",
            "Can not connect to server.",
            "Quit Game", "Reconnect",
            "Please, wait for opponent.\nThe Match'll be canceled after {0:D}sec.",
            "White wins.\nBlack ", "Black wins.\nWhite ", 
            "White wins by score.\n", "Black wins by score\n", "Draw game\n", "Do you want to leave?",
            "has given up", "disconnected",
            "loses his King",
            "do not make next move in time.",
			"Threefold repetition.", "No capture in 50 moves", "{0:S} has no available move.",
			"Quarter-Finals", "Semi-Finals", "Finals",
            "The last game is already closed.\nIt couldn't be resumed.",
            "The other player is disconnected.\nAfter {0:D} seconds, you are winner.",
            "The game is interrupted,\nIt is null and void.",
			"Expel",
			"Get Free Star",
			"Server will restart in {0:D} minute(s).",
			"Congratulations! Got an Achievement.\n And, you've got {0:D} Stars bonus.",
			"Thank you for watching ad.\nAnd, you've got a star bonus.",
			"Choose Promotion", "Queen", "Rook", "Bishop", "Knight",
			"Ladder Ranking\nTOP 100", "Rank\n(Last Rank)/RP/Victory/Win-Draw-Lose/Name/Nation",
			"{0:D}' Season {1:D}",
			string.Empty,
			"Recorded Games/Favorite Games/Published Games",
			"Date/Side/Result/VS Record/Name/Nation", "White/Black", "Lose/Draw/Win/Moves", "Prev./Next/Select",
			"Check Alarm", "Clear Records",
			"That free replay record has expired.\nWould you like to buy permanent license?\nIt costs {0:D} stars.",
			"Are you sure you want to \n\"{0:S}\"?\nIt costs {1:D} stars.",
			"You don't have enough stars.\nPurchase stars at the shop,please.",
			"Purchase Completed",
			"Some of achievements are required 'Check-Alarm' off.\nYou can turn off 'Check-Alarm' in the setting menu./The result of unofficial game will not be recorded./You can review all the games played anytime./The records will be reset quarterly.\nAnd you can reset anytime in the settings menu./You can use the countdown three times.\nIf you do not make move in 30 sec, it'll be consumed./When you win the finals,\nEmpty star slot will be refilled./The game will ended in a draw\nwhen you moves same place three times./If you are worried about the data consumption,\nturn off the 'Reward Ads' in the options page./How to castling?\nJust move your king toward rook by 2 squares.",
			"Advertising Video is prepared. You can\nplay by watching video or consuming Star.\nDo you want to watch video?", "Watch Video", "Don't watch",
			"* - Check Alarm Off Required",
			"Is this game worth-playing?\nWould you like to rate this app for us?\nIt can make a big difference.",
			"Shop", "Rate", "Reward Ads",
			"Sign in with Google", "Sign out",
			"Invitation was canceled.", "Waiting for acceptance.",
			"Invitation incomming.", "Invitation accepted.", "Invitation declined.",
			"The check-alarm has been turned off.\nYou have to pay more attention,\nor you might miss a check against your king.",
			"Preparing Match",
			"Not enough stars.\nUnofficial match cost a star for inviter,\nfree for invitee.",
			"Connecting/Disconnected/Loading/Resuming/Accepted an invitation/Processing Unofficial Match/Communication lag\nThe opponent's time was adjusted./The opponent's time was expired.\nBut,wait a moment to comm lag,please./Google play connecting/Network error.\nPlease check your internet connection."
			,string.Empty, string.Empty
			, "Battery Save"
			, "Impossibility of checkmate"
			, "Chat Log({0:D}/{1:D})"
			, "Login as guest", "Non-anonymous login required"
			, "Bug Report", "Comm Lag Warn"
			, "Champion", "Grand Master", "Master"
			, "Remove ADs", "Thank you for purchasing the ads-free.\nAll ads have been removed.", "Recovery"
			,"The opponent want to know whether you are playing.\nIf you do not resume in {0:D} secs,\nit'll be handled as your abandonment."
			,"Make sure that your opponent is in the online state.\nIf he/she does not answer within {0:D} seconds,\nit'll be handled as his/her abandonment."
			,"The opponent wants to play again.\n{0:D}"
			,"The opponent declined re-game."
			,"The opponent doesn't have a star."
			,"Waiting for response."
			,"The opponent quits."
			,"Offline 2P"
            ,"/Resign/Score/Checkmate/Timeout"
            ,"You can win with capturing the King.\n(The opponent turned off 'Check-Alarm')"
            ,"Better Words\nSuggestion"
            ,"You got a chance to buy 100 stars at a 50 % discount.\nHowever,it is only possible to purchase once.\nWould you like to purchase it? When you close the window,\nthe opportunity disappears."
            ,"Would you like to propose a draw?"
            ,"The opponent suggested a draw.\nWould you like to accept?\n{0:D}"
            ,"The opponent refused the draw."
    };


    /// <summary>
    /// Japanese texts, chosen when getLocale() is JP. Like the KO and EN tables it is private, so
    /// get is its only reader. The trailing comments after some literals name the matching Type but
    /// take no slot. Blank lines inside the initializer add no element either.
    /// </summary>
    private static string[] txtRscJP = {
            "ゲームを終了しますか?",
            "確認", "キャンセル",       
                    " ゲスト",
                    "優勝回数",
                    "回", //TIMES
                    "戦績(勝-無-敗)", //RECORD
                    "{0:D}-{1:D}-{2:D}", //RECORD_FORMAT
                    "{0:D} 級", //GUP
                    "{0:D} 段", //DAN
                    "点数", //RATING
                    "初心者", //NOVICE
                    "順位", //RANK

                    "スタート", "設定", "ゲーム情報",
                    "今のゲームを..?",
                    "ロビーに出る", "リスタート", "戻る",
                    "「楚」の馬と象の配置を決めてください。", "「漢」の馬と象の配置を決めてください。",
                    "馬象馬象", "馬象象馬", "象馬象馬", "象馬馬象", 
                    "相手がまだ配置を決めていません。",
                    "本当に諦めますか？",
                    "終了",
                    "{0:S}対戦相手を探しています。",
                    "対戦相手が見つかりませんでした。\nしばらくしてからもう一度お試しください。",        
                    "購入する項目を選択してください", //DLG_INAPPS
                    "10個", "30個", "50個", "100個",
				    "メインメニュー",
				    "サウンド", "オフ", "オン", "BGM", "効果音", "チャット",
				    "ゲーム進行",
				    "基本視点", "2D", "3D", "動き", "１回で", "２回で",
                    "アカウント",
				    "製作情報および等級",
				    "チェスピース",
				    "標準", "水対ダム",
					"アテネ\n*完勝\n*簡単だね。",
					"ローマ\n優勝\nやっと...",
					"イスタンブール\n*20手以内に勝利\n*戦略",
                    "リオデジャネイロ\n10勝\nぶち切る。斧",
					"シドニー\n100勝\n初ファミリー・パーティー",
					"北京\n1000勝\n紙鶴",
					"アユタヤ\n10優勝\nチャンピオン",
					"ニューヨーク\n100優勝\nレジェンド",
					"カイロ\n初取引\nご利用ありがとうございます。",
					"ラスベガス\nReview\n誠にありがとうございます。",
					"イースター島\n*60秒で勝利\n*君はもう...",
					"ロンドン\n3戦3勝\n破竹の勢い",
					"バルセロナ\n3戦3敗\nあのね!!!",
					"プノンペン\n*ポーンで勝利\n*やればできる",
					"タージマハル\n*ビショップで勝利\n*鼻が手",
					"パリ\n*ナイトで勝利\n*ナイトの名誉",
					"モスクワ\n*長期戦\n*忍耐と根性",
					"ロサンゼルス\n*合計点数で勝ち\n*計算!計算!",
					"{0:D}回優勝",
					"優勝おめでとうございます。\n星が全部充電",
                    "ネットワーク接続エラー",
                    "ゲーム終了", "再接続",
                    "対戦相手の接続を待っています。\n{0:D}秒後、試合はキャンセルになります。",
                    "白の勝利です。\n黒が", "黒の勝利です。\n白が",
                    "合計点数で白の勝ちです。\n", "合計点数で黒の勝ちです。\n", "引き分けになりました。\n", "ロビーに出ますか?",
                    "対戦を諦めました。", "接続を終了しました。",
                    "キングを失いました。",
                    "制限時間が過ぎました。",
					"三重の繰り返し", "50手の間、変動なし", "{0:S} 動かせる駒なし",
					"予選", "準決勝", "決勝戦",
                    "中断した対戦が既に終了され、\nゲームに復旧できません。",
                    "相手との接続が切れました。\n{0:D}秒後、相手の負けとなります。",
                    "対戦エラー\n無効試合になりました。",
                    "対戦相手を追い出す",
                    "無料チャージ",
                    "約{0:D}分後、サーバーの点検を行います。",
                    "アチーブメント達成！おめでとう！\nスターが{0:D}個増えました。",
                    "広告を見ていただきありがとうございます\nスターが{0:D}個増えました。",
                    "昇格を行うことができます。","クイーン","ルーク","ビショップ","ナイト",
					"対戦順位\nTOP 100",
					"順位\n(前順位)/RP/優勝/勝-無-敗/名前/国",
					"{0:D}' 第{1:D}四半期",
					string.Empty,
					"全棋譜/お気に入りの棋譜/公開棋譜",
					"日時/白黒/結果/対戦成績/名前/国", "白/黒", "敗/引き分け/勝/手", "前/次/棋譜見る",
					"チェック通知", "戦績リセット",
					"棋譜無料利用期間が満了しました。\n永久利用権を購入しますか?\n{0:D}個の星を消耗します。",
					 "\"{0:S}\"ますか?\n個{1:D}を消耗します。", 
					"\"星が足りません。\"\n現金購入または、業績を\n達成して星を得ましょう。",
					"購入完了",
					"基本的にチェックを知らせませんが\n設定からチェック通報をオン出来ます。/非公式試合は戦績に含まれていません。/全競技はリプレイ出来ます。/四半期ごとに ランキングがリセットされます。\n必要な時に何時でも設定から戦績をリセット出来ます。/三回の秒読みを提供します。\n30秒以内に次の手を置かないと秒読みが 消耗されます。/優勝すると星が満ちます。/3回反復手を置くと\n引き分けになります。/あなたはワイヤートラフィックを心配している場合は、\n個のオプションページの「動画広告」をオフにしてください。/キャスリングは条件になったとき、\nRook の方向で King を2マス移動するとします",
					"あなたがビデオを見たりスターを消費\nして再生することができます。\nあなたがビデオを見たいですか？", "広告", "見ていない",
					"* - Check Alarmオフ要求",
					"ゲームが満足していますか？\nその後、多くの人がプレイできるように\nレーティングを残してください。",
					"ショップ", "評価", "動画広告",
					"Googleにログイン", "ログアウト",
					"招待がキャンセルされました。", "相手の招待を受け入れることを待ちます。",
					"招待の受信", "相手が招待を受け入れるました。", "相手が招待を辞退しました。",
					"チェック通知がオフになりました。\n今、一般的なルールとは異なり、王がキャッチすることができます。\nだから、非常に注意する必要があります。",
					"試合を開始しています",
					"星が足りなくて招待をすることができません。\n招待試合で招待する人は、星が1つ消費されます。\n招待の受信者は、星が消費されません。",
					"サーバーに接続します/接続が終了しました/情報を読んでいます/接続が切断されたゲームを再起動します/招待を受け入れました/非公式試合を進行中/通信ラグが発生しました。\n相手の時刻が調整されました。/相手の時間の有効期限が切れていた。\nしかし、通信ラグをお待ちください。/Google play 接続中/ネットワークエラー\nインターネット接続を確認してください。",
					"ビデオリプレイ",
					"この試合の\nリプレイを見たり、\n共有してください。",
					"発熱調節",
					"チェックメイトをさせるに駒がありません。",
					"会話履歴({0:D}/{1:D})",
					"ゲストにログイン", "ゲストにログイン時にはできない機能です。",
					"バグを報告", "通信遅延警告",
					"チャンピオン", "グランド マスター", "マスター",
					"広告削除します。", "広告削除を購入していただきありがとうございます。\n広告がすべて削除されました。", "広告削除\n回復",
					"対戦相手はあなたがオンラインであるかどうかを知りたいです。\nあなたが{0:D}秒以内に返信されない場合は、\nこのゲームはあなたが辞任として扱われます。",
					"相手がオンライン状態であることを確認します。\n相手が{0:D}秒以内に応答しない場合\n相手の放棄で処理されます。",
					"相手が再試合を要請してきました。\n{0:D}",
					"相手が再試合を拒否しました。",
					"相手の星が足りなくて、再試合をすることはできません。",
					"相手の応答を待っています。",
					"相手の接続が終了しました。",
					"オフライン 2P",
					"/あきらめる/点数/チェックメイト/タイムアウト",
					"勝つために王をキャプチャ\n(相手がチェック通知を切った状態)",
					"テキストの提案", 
					"あなたは100星を50％割引で購入するチャンスがあります。\nただし、一度購入することしかできません。購入したいですか？\nウィンドウを閉じると、機会が消えます。",
					"ドローを提案したいですか?",
					"対戦相手は引き分けを示唆した.\n受け入れるか? \n{0:D}",
					"対戦相手は引き分けを断った。"
            };

	/// <summary>
	/// German texts, chosen for DE. This table is public, as are the ones after it, so code outside
	/// the class can read it or replace its elements. Such a change alters what get returns for DE.
	/// Strings written with @ span several source lines and keep those line breaks, taken from the
	/// source file's own line endings, as part of the text. The lowercase {0:d} formats the same as
	/// {0:D}.
	/// </summary>
	public static string[] txtRscDE = {
			string.Empty,
			"OK", "Abbrechen",
			"Gast", "Sieg beim Finale", string.Empty, "Bilanz(W-D-L)",
			"{0:d}-{1:d}-{2:d}",
			"Klasse {0:D}", "Dan {0:D}",
			"RP(Rang Punkt)", "Anfanger", "Rang",
			"Start", "Optionen", "Kredit",
			"Was ist mit Spiel ...?",
			"Verlassen", "Neustart", "fortsetzen",
			string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
			"Mochten Sie wirklich aufgeben?",
			"Aufgeben",
			"Suche nach Gegner fur {0:S}",
			"Fehler beim Abgleich.\nVersuchen Sie es spater erneut.",
			"Wahlen Sie den gewunschten Artikel",
			"10 Sterne", "30 Sterne", "50 Sterne", "100 Sterne",
			"Hauptmenu",
			"Audio", "Aus", "Ein",
			"Musik", "Effekt", "Chat",
			"Spiel",
			"Ansicht", "2D", "3D", "Kontrolle", "Einzel\nklick", "Doppel\nklick",
			"Konto",
			"Version & Feedback",
			"Schach-Stück",
			"Standard", "Wasser gegen Damm",
			string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
			string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
			"{0:D}er Sieg beim Finale",
			"Herzlichen Gluckwunsch!!!\nAlle leeren Steckplatze sind gefullt.",
			"Keine Verbindung zum Server moglich!",
			"Spiel beenden", "Erneut verbinden",
			"Warte auf Gegner... \nDie Partie wird nach {0:D}sec beendet.",
			"Weiß gewinnt. \nSchwarz ", "Schwarz gewinnt. \nWeiß ",
			"Weiß gewinnt nach Punkten.\n", "Schwarz gewinnt nach Punkten.\n", "Remis\n", "Mochten Sie das Spiel verlassen?",
			"aufgeben", "getrennt",
			"verliert seinen Konig",
			"machte seinen nachsten Zug nicht innerhalb der Zeit",
			"Dreifache Wiederholung.", "Kein Matt innerhalb von 50 Zugen", "{0:S} hat keinen moglichen Zug",
			"Viertelfinale", "Halbfinale", "Finale",
			"Das letzte Spiel ist bereits beendet.\nEs kann nicht fortgesetzt werden.",
			"Die Verbindung zu Ihrem Gegner ist getrennt.\nNach {0:D} Sekunden haben Sie gewonnen.",
			"Das Spiel wurde unterbrochen,\nEs ist nicht gultig.",
			"Vertreiben",
			"Erhalten Sie freien Stern.",
			"Der Server wird in {0:D} Minuten neu gestartet.",
			"Herzlichen Gluckwunsch! Erfolg errungen! /n Sie erhalten einen Bonus von {0:D} Sternen.",
			"Vielen Dank dafur, dass Sie sich die Werbung \nangesehen haben. Als Bonus erhalten Sie einen Stern.",
			"Aktion auswahlen", "Konigin", "Turm", "Laufer", "Pferd",
			"Leiter Rang\nTOP 100", "Rang\n(Last Rang)/RP/S.b.F/Win-Draw-Lose/Name/Nation",
			"{0:D}' Saison {1} ", "Besonderen Dank an\nUser42, Max Mustermann",
			"Spiele/Favoriten Spiele/veroffentlichte Spiele aufgezeichnet",
			"Datum/Seite/Ergebnis/VS Record/Name/Nation", "Weiß/Schwarz", "Lose/Draw/Win/Zuge", "Zuruck/Vor/Wahlen",
			"Schach Alarm", "Initialisierung",
			"Das freie Wiedergabe Datensatz abgelaufen ist.\nMochten Sie permanenten Lizenz kaufen?\n{0:D} Sternen kostet.",
			"Sind Sie sicher, dass Sie zu \n\"{0:S}\"?\n{1:D} Stern(en) kostet.",
			"Sie haben nicht genug Sterne.\nBitte kaufen Sie mehr Sterne im Store.",
			"Kauf abgeschlossen",
			"Einige der Errungenschaften sind erforderlich 'Schach-Alarm' aus.\nIm Einstellungsmenu konnen Sie 'Check-Alarm' ausschalten./Das Ergebnis des inoffiziellen Spiels wird nicht aufgezeichnet./Sie konnen alle aufgezeichneten Spiele jederzeit ansehen./Die Datensatze werden vierteljahrlich zuruckgesetzt.\n Sie konnen die Datensatze jederzeit im Einstellungsmenu zurucksetzen./Sie konnen den Countdown dreimal ablaufen lassen.\nWenn Sie innerhalb von 30 Sekunden keinen Zug machen, geht er verloren./Wenn Sie das Finale gewinnen,\n Werden Ihre Sterne aufgefullt./Das Spiel endet in einem Unentschieden\nwenn Sie den gleichen Zug dreimal wiederholen./Wenn Sie sich Sorgen um den Datenverbrauch machen,\nDeaktivieren Sie die 'Reward Ads' in den Einstellungen./Wie geht Rochade?\nBewegen Sie einfach Ihren Konig in Richtung Turm um 2 Falder.",
			"Anzeige wird vorbereitet. Sie konnen die Partie entweder durch \ndas Ansehen des Werbevideos oder dem Verbauch eines Sterns starten.\nMochten Sie die Anzeige sehen?", "Anzeige ansehen", "Nicht sehen",
			string.Empty,
			"Ist dieses Spiel wert?\nMochten Sie diese App fur uns bewerten?\nEs kann einen großen Unterschied machen.",
			"Shop", "Bewertung", "Belohnung Ads",
			"Uber Google anmelden", "Abmelden",
			"Einladung wurde abgebrochen.", "Waiting for Akzeptanz.",
			"Incomming eine Einladung", "Nahm eine Einladung", "Eine Einladung abgelehnt.",
			@"Der Check-Alarm ausgeschaltet wurde. Sie konnen einen 
Fehler machen und konnen nicht einmal wissen uberprufen.
Du musst mehr Aufmerksamkeit schenken.",
			"Vorbereitung Match",
			@"Nicht genug Sterne.
Inoffizielle Spiel kostet einen Stern zu laden,
kostenlos fur Gaste.",
			"Verbindung/getrennt/laden/Resuming/akzeptiert eine Einladung/Verarbeitung inoffizielle Match/Kommunikation Lag\nThe Gegner Zeit angepasst wurde./Der Gegner Zeit abgelaufen war. \nBut, bitte warten Sie einen Moment zur Comm Lag./Google Play Verbindung/Netzwerk Fehler.\nPlease überprüfen Sie Ihre Internet-Verbindung.",
			string.Empty, string.Empty,
			"Hitze reduzieren",
			"Unmoglichkeit, Schachmatt",
			"Chat-Log({0:D}/{1:D})",
			"Als Gast anmelden", "Nicht-anonyme Anmeldung erforderlich",
			"Bug-Report", "Verzogern\nWarnung",
			"Champion", "Großmeister", "Meister",
			"Werbung", "Vielen Dank fur den Kauf der werbefrei.\nAlle anzeigen entfernt wurden.", "Recovery",
			@"Die Gegner wollen wissen, ob Sie verbunden sind.
Wenn Sie nicht in {0:D} Sekunden fortgesetzt,
Sie werden als deiner verlassenheit gehandhabt werden.",
			@"Stellen Sie sicher, dass Ihr Gegner im Online-Zustand befindet.
Wenn Er/Sie nicht antwortet, sekundenschnell {0:D} , 
die es als seine aufgabe behandelt werden.",
			"Der Gegner will wieder spielen. \n{0:D}",
			"Die Gegner abgelehnte neu Spiel.",
			"Der Gegner keinen Stern haben.",
			"Warten auf Antwort.",
			"Der Gegner beendet.",
			"Offline 2P",
			"/Rucktritt/Partitur/Schachmatt/Timeout",
			@"Du gewinnst mit Erfassung der Konig.
(Die Gegner ausgeschaltet 'Schach-Alarm')",
			"Bessere Worte\nVorschlag",
			@"Sie haben die Chance, 100 Sterne zu einem 50% Rabatt zu kaufen.
Allerdings ist es nur möglich, einmal kaufen.Wollen Sie es kaufen?
Wenn Sie das Fenster schließen, verschwindet die Gelegenheit.",
			"Möchten Sie ein Unentschieden zu schlagen?",
			@"Der Gegner schlug ein Unentschieden.
Möchten Sie akzeptieren?
{0:D}",
			"Der Gegner verweigert die Auslosung."
	};

	/// <summary>
	/// Chinese texts in simplified characters, chosen for CN. Unlike the German table, it fills the
	/// QUIT and city slots. Its RECORD_FORMAT, GUP and DAN entries keep the same argument layout as
	/// the other tables.
	/// </summary>
	public static string[] txtRscCN = {
			"你要退出吗?",
			"确认", "取消",
			"来宾", "优胜次数",
			"回",
			"战绩(胜-平-负)",
			"{0:D}-{1:D}-{2:D}",
			"{0:D} 级", "{0:D} 段",
			"评分",
			"初学者",
			"排名",
			"开始", "选项", "信贷",
			"何谈比赛...?",
			"出口", "重新开始", "简历",
			string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
			"你真的想放弃？",
			"放弃",
			"找到对手{0:S}",
			"匹配失败。\n请稍后再试。",
			"选择项目请。", "10个", "30个", "50个", "100个",
			"主菜单",
			"音频", "OFF", "ON", "音乐", "效果", "语音",
			"游戏玩法",
			"默认视图", "2D", "3D", "举", "点击", "双击",
			"账户",
			"版本和评级",
			"棋片", "标准", "水 vs 水坝",
			"雅典\n*压倒\n*太简单...", "罗马\n胜利\n最后...", "伊斯坦布尔\n*赢在20移动\n*战略",  "里约热内卢\n10赢\n年代", "悉尼\n100赢\n世纪", "北京\n1000赢\n千年",
			"大城\n10胜利\n冠军", "纽约\n100胜利\n传说", "开罗\n第一次购买\n谢谢", "拉斯维加斯\n评论\n非常感谢！",
			"复活节\n*在60秒赢\n*快速移动...", "伦敦\n有人赢3次\n来吧宝贝", 
			"巴萨\n失去一个人的3倍\n你是我的老板", "金边\n*兵与将死\n*革命",
			"泰姬陵\n*象与将死\n*马戏团英雄", "巴黎\n*马与将死\n*忠诚服务",
			"莫斯科\n*龙游戏\n*请稍候！", "洛杉矶\n*裁判的决定\n*滴答！滴答！",
			"{0:D}次优胜",
			"恭喜！\n你已经充满了星星。",
            "无法连接到服务器。",
            "退出游戏", "重新连接",
            "等待你的对手请。\n这场比赛将{0:D}秒后取消。",
            "白必胜。\n黑", "黑必胜。\n白", "白必胜按分数。\n", "黑必胜按分数。\n", "平局游戏。\n", "你想离开吗？",
            "放弃", "断开的",
            "失去了他的王",
            "没有及时做出下一步行动。",
			"长打。", "无捕获50移动。", "{0:S}有没有可用的举动。",
			"预选赛", "半决赛", "决赛",
            "最后一场比赛已经关闭。\n它不能被恢复。",
            "其他球员被断开。\n{0:D}秒后胜利就是你的了。",
            "游戏被中断\n它不是一个有效的游戏。",
			"禁令", "获取免费颗星",
			"服务器将重新启动在{0:D}分钟。",
			"恭喜！得到的成就。\n而且你有{0:D}星级奖金。",
			"谢谢你看广告。\n星增加了{0:D}个。",
			"升变可能", "后", "车", "象", "马",
			"对战排名\nTOP 100", "排名\n(上次排名)/RP/优胜次数/胜-平-负/姓名/国家",
			"{0:D}复位每季度{1:D}",
			string.Empty,
			"我的游戏/最喜欢的游戏/发布游戏",
			"日期/侧/结果/VS记录/姓名/国家", "白/黑", "负/平/胜/移动", "上一页/下一页/重新上场",
			"CHECK告警", "重置记录",
			"免费重播记录已过期。\n你想购买永久许可证？\n它的费用{0:D}星。",
			"你确定你要使用\"{0:S}\"?\n它的费用{1:D}星级。",
			"\"你没有足够的星星。\"\n您可以通过观看广告或\n购买获得的星星。",
			"购买完成",
            "有些成就需要'CHECK-告警'关闭。\n您可以在设置菜单中关闭'CHECK-告警'。/非官方比赛的结果将不被记录。/您可以查看所有随时随地玩游戏。/该记录将被重置季度。\n你可以在设置菜单中随时重置。/您可以使用倒计时三次。\n如果你不把招30秒它会被消耗掉。/当你赢得了总决赛\n你充满了星星。/本场比赛将在抽奖结束\n当你移动同一个地方的三倍。/如果您购买的一次\n插播式广告将被删除。/如何王车易位？\n只需2格移动你的国王朝著车。/如果你担心电线交通\n请关“视频广告”的选项页。",
			"广告视频准备。你可以\n通过看视频或消费之星玩。\n你想观看的视频？", "广告", "不看",
			"* CHECK-告警要求关",
			"这是游戏值得一玩？\n你想检讨的东西给我们？\n它可以使一个很大的区别。",
			"商店", "评分", "视频广告",
			"用谷歌账号登入", "登出",
			"邀请已取消。", "等待对方接受邀请。",
			"有新的邀请。", "接受了邀请。", "拒绝了邀请。",
			"'CHECK-告警'已被关闭。\n现在你可能会在不知不觉中犯错误。\n请格外注意。",
			"正在准备比赛",
			"没有足够的星星。\n邀请比赛需要消耗1颗星星。\n被邀请的不消耗星星。",
			"连接/连接被断开。/读取信息。/正在尝试恢复断开的比赛。/接受邀请。/正在进行非正式的比赛/发生通信延迟(远距离)\n对方的时间已被重新调整。/对方已经用尽了时间。\n但是因为可能是通信延迟所以请稍等。/正连接Google Play/网络错误\n请检查互联网连接。",
			"比赛录像",
			"观看录像或者分享。",
			"发热调节",
			"为让做将死而没有足够的器物。",
			"会话记录({0:D}/{1:D})",
			"以游客的身份连接", "以游客的身份登入时无法支持。",
			"报告系统错误", "通信延迟警告",
			"王者", "宗师", "大师",
			"删除广告", "谢谢你购买删除广告功能。\n广告已被全部删除。", "删除广告\n恢复",
			"对方发送邀请。\n{0:D}秒内没有应答，将会处理为弃权。",
			"向对方发送邀请。\n{0:D}秒内没有应答，将会处理为对方弃权。",
			"对方请求了再比赛。\n{0:D}",
			"对方拒绝了再比赛。",
			"对方的星不够，不能做再比赛。",
			"等着对方的回答。",
			"对方的连接结束了。",
			"脱机 2P",
			"/放弃/得分/将死/超时",
			"得到王能赢。\n(对手关闭'CHECK告警')",
			"文本建议",
			@"你有机会以50％的折扣购买100颗星。
但是，它只能购买一次。你想购买吗？
当您关闭窗口时，机会消失。",
			"你想提出平局吗？",
			"对手建议平局。你愿意接受吗？\n{0:D}",
			"对手拒绝了。"
	};

	/// <summary>
	/// Chinese texts in traditional characters, chosen for TW. The layout follows the CN table slot
	/// for slot, except that the eighteen city slots here hold string.Empty.
	/// </summary>
	public static string[] txtRscTW = {
			"你要退出嗎?",
			"確認", "取消",
			"來賓", "優勝次數",
			"回",
			"戰績(勝-平-負)",
			"{0:D}-{1:D}-{2:D}",
			"{0:D} 級", "{0:D} 段",
			"得分",
			"初學者",
			"排名",
			"開始", "選項", "信貸",
			"何談比賽...?",
			"出口", "重新開始", "簡曆",
			string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
			"你真的想放棄？",
			"放棄",
			"找到對手{0:S}",
			"匹配失敗。\n請稍後再試。",
			"選擇項目請。", "10個", "30個", "50個", "100個",
			"主菜單",
			"音頻", "OFF", "ON", "音樂", "效果", "語音",
			"遊戲玩法",
			"默認視圖", "2D", "3D", "舉", "點擊", "雙擊",
			"賬戶",
			"版本和評級",
			"棋片", "標準", "水 vs 水壩",
			string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
			string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
			"{0:D}次優勝",
			"恭喜！\n你已經充滿了星星。",
			"無法連接到服務器。",
			"退出遊戲", "重新連接",
			"等待你的對手請。\n這場比賽將{0:D}秒後取消。",
			"白必勝。\n黑", "黑必勝。\n白", "白必勝按分數。\n", "黑必勝按分數。\n", "平局遊戲。\n", "你想離開嗎？",
			"放棄", "斷開的",
			"失去了他的王",
			"沒有及時做出下一步行動。",
			"長打。", "無捕獲50移動。", "{0:S}有沒有可用的舉動。",
			"預選賽", "半決賽", "決賽",
			"最後一場比賽已經關閉。\n它不能被恢複。",
			"其他球員被斷開。\n{0:D}秒後勝利就是你的了。",
			"遊戲被中斷\n它不是一個有效的遊戲。",
			"禁令", "獲取免費顆星",
			"服務器將重新啓動在{0:D}分鍾。",
			"恭喜！得到的成就。\n而且你有{0:D}星級獎金。",
			"謝謝你看廣告。\n星增加了{0:D}個。",
			"升變可能", "後", "車", "象", "馬",
			"對戰排名\nTOP 100", "排名\n(上次排名)/RP/優勝次數/勝-平-負/姓名/國家",
			"{0:D}複位每季度{1:D}",
			string.Empty,
			"我的遊戲/最喜歡的遊戲/發布遊戲",
			"日期/側/結果/VS記錄/姓名/國家", "白/黑", "負/平/勝/移動", "上一頁/下一頁/重新上場",
			"CHECK告警", "重置記錄",
			"免費重播記錄已過期。\n你想購買永久許可證？\n它的費用{0:D}星。",
			"你確定你要使用\"{0:S}\"?\n它的費用{1:D}星級。",
			"\"你沒有足夠的星星。\"\n您可以通過觀看廣告或\n購買獲得的星星。",
			"購買完成",
			"有些成就需要'CHECK-告警'關閉。\n您可以在設置菜單中關閉'CHECK-告警'。/非官方比賽的結果將不被記錄。/您可以查看所有隨時隨地玩遊戲。/該記錄將被重置季度。\n你可以在設置菜單中隨時重置。/您可以使用倒計時三次。\n如果你不把招30秒它會被消耗掉。/當你贏得了總決賽\n你充滿了星星。/本場比賽將在抽獎結束\n當你移動同一個地方的三倍。/如果您購買的一次\n插播式廣告將被刪除。/如何王車易位？\n只需2格移動你的國王朝著車。/如果你擔心電線交通\n請關“視頻廣告”的選項頁。",
			"廣告視頻准備。你可以\n通過看視頻或消費之星玩。\n你想觀看的視頻？", "廣告", "不看",
			"* CHECK-告警要求關",
			"這是遊戲值得一玩？\n你想檢討的東西給我們？\n它可以使一個很大的區別。",
			"商店", "評分", "視頻廣告",
			"用谷歌賬號登入", "登出",
			"邀請已取消。", "等待對方接受邀請。",
			"有新的邀請。", "接受了邀請。", "拒絕了邀請。",
			"'CHECK-告警'已被關閉。\n現在你可能會在不知不覺中犯錯誤。\n請格外注意。",
			"正在准備比賽",
			"沒有足夠的星星。\n邀請比賽需要消耗1顆星星。\n被邀請的不消耗星星。",
			"連接/連接被斷開。/讀取信息。/正在嘗試恢複斷開的比賽。/接受邀請。/正在進行非正式的比賽/發生通信延遲(遠距離)\n對方的時間已被重新調整。/對方已經用盡了時間。\n但是因爲可能是通信延遲所以請稍等。/正連接Google Play/網路錯誤\n請檢查互聯網連接。",
			"比賽錄像",
			"觀看錄像或者分享。",
			"發熱調節",
			"爲讓做將死而沒有足夠的器物。",
			"會話記錄({0:D}/{1:D})",
			"以遊客的身份連接", "以遊客的身份登入時無法支持。",
			"報告系統錯誤", "通信延遲警告",
			"王者", "宗師", "大師",
			"刪除廣告", "謝謝你購買刪除廣告功能。\n廣告已被全部刪除。", "刪除廣告\n恢複",
			"對方發送邀請。\n{0:D}秒內沒有應答，將會處理爲棄權。",
			"向對方發送邀請。\n{0:D}秒內沒有應答，將會處理爲對方棄權。",
			"對方請求了再比賽。\n{0:D}",
			"對方拒絕了再比賽。",
			"對方的星不夠，不能做再比賽。",
			"等著對方的回答。",
			"對方的連接結束了。",
			"離線 2P",
			"/放棄/得分/將死/超時",
			"得到王能贏。\n(對手關閉'CHECK告警')",
			"文本建議",
			@"你有機會以50％的折扣購買100顆星。
但是，它只能購買一次。你想購買嗎？
當您關閉窗口時，機會消失。",
			"你想提出平局嗎？",
			"對手建議平局。你願意接受嗎？\n{0:D}",
			"對手拒絕了。"
	};

	public static string[] txtHebrew = {
			string.Empty,
			"אישור", "ביטול",
			"אורח", "אליפויות",
			string.Empty,
			"לוח תוצאות (נ-ת-ה)",
			"{0:D}-{1:D}-{2:D}",
			"{0:D} ליגה", "{0:D} דאן",
			"נ\"ד (נקודות דירוג)",
			"טירון",
			"דירוג עולמי",
			"התחל", "אפשרויות", "קרדיט",
			"מה לגבי המשחק...?",
			"יציאה", "התחל מחדש", "המשך",
			string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
			"האם אתה באמת רוצה להיכנע?",
			"היכנע",
			"מצא יריב בעבור {0:S}",
			"מציאת יריב נכשלה.\nאנא נסה שנית.",
			"אנא בחר פריט לרכישה", "10 כוכבים", "30 כוכבים", "50 כוכבים", "100 כוכבים",
			"תפריט ראשי",
			"אפשרויות שמע", "כבוי", "פועל", "מוסיקה", "אפקטים", "צ'ט",
			"מהלך המשחק",
			"מראה מועדף", "2D", "3D", "תנועה", "לחיצה אחת", "לחיצה כפולה",
			"חשבון",
			"גרסא ומשוב",
			"כלי שחמט",
			"תֶקֶן", "מי vs דאם",
			string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
			string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
			"אליפות מספר {0:D}",
			"מזל טוב!!!\nמילאת את כל משבצות הכוכבים הריקות.",
			"לא יכול להתחבר לשרת.",
			"פרוש מהמשחק", "התחבר מחדש",
			"אנא המתן ליריב.\nהקרב יבוטל לאחר {0:D} שניות.",
			"הלבן ניצח.\nהשחור ", "השחור ניצח.\nהלבן ",
			"הלבן ניצח לפי ניקוד.\n", "השחור ניצח לפי ניקוד.\n", "תיקו במשחק\n", "האם אתה רוצה לעזוב?",
			"נכנע", "מנותק",
			"איבד את המלך שלו",
			"לא ביצע בזמן את מהלכו הבא",
			"חזרה על אותו המהלך 3 פעמים.", "לא הוכה אף כלי במשך 50 מהלכים", "{0:S} נותר ללא מהלכים שניתן לבצע",
			"רבע הגמר", "חצי הגמר", "הגמר",
			"המשחק האחרון כבר נסגר.\nלא ניתן לחזור למשחק.",
			"השחקן השני התנתק.\nבעוד {0:D} שניות, אתה תהיה המנצח",
			"המשחק הופסק מהר מידי,\nהוא מבוטל ולא יופיע בלוח התוצאות",
			"סרב לשחק",
			"קבל כוכבים בחינם",
			"השרת יחזור לפעילות בעוד {0:D} דקות.",
			"מזל טוב! הגעת להישג חדש.\nוקיבלת בונוס של {0:D} כוכבים.",
			"תודה על שצפית בפרסומת.\nקיבלת כוכב כבונוס",
			"בחר לאיזה כלי להפוך את הרגלי", "מלכה", "צריח", "רץ", "פרש",
			"סולם הדרגות\n100 המובילים", "דירוג \n(דירוג אחרון)/נ\"ד/אליפויות/נ-ת-ה/שם/מדינה",
			"{0:D} רבעון {1:D}", "תודה מיוחדת ל\nDana Example",
			"משחקים מוקלטים/משחקים מועדפים/משחקים שפורסמו",
			"תאריך/צבע/תוצאה/סיכום קרבות/שם/מדינה", "לבן/שחור", "הפסדים/תיקו/ניצחונות/מהלכים", "הקודם/הבא/בחירה",
			"אזהרת שח", "נקה לוח תוצאות",
			"פג תוקף יכולתך לצפות מחדש במשחקים בחינם.\nהאם תרצה לרכוש רשיון קבוע?\nזה יעלה לך {0:D} כוכבים.",
			"האם אתה בטוח שאתה רוצה \n\"{0:S}\"?\nזה יעלה לך {1:D} כוכבים.",
			"אין לך מספיק כוכבים.\nאנא קנה כוכבים בחנות המשחק.",
			"הקנייה הושלמה",
			"כמה מההישגים דורשים שאזהרת השח תהיה כבויה.\nתוכל לכבות את אזהרת השח בתפריט ההגדרות./תוצאתו של משחק לא רשמי, לא תיכנס ללוח התוצאות./אתה יכול לצפות מחדש בכל המשחקים ששיחקת,\nובכל המשחקים של 100 השחקנים הטובים ביותר./לוח התוצאות יתאפס אחת לרבעון.\nאתה יכול לאפס את לוח התוצאות מתי שרק תרצה, דרך תפריט ההגדרות./אתה יכול להשתמש בספירה לאחור 3 פעמים.\nאם לא תבצע מהלך בתוך 30 שניות, תאבד אותה./אם תנצח בגמר,\nמשבצות הכוכבים הריקות שלך תתמלאנה מחדש./המשחק יסתיים בתיקו\nכאשר תחזור על אותו המהלך 3 פעמים ברצף./ניתן לבטל את מודעות הפרסומות בדף האפשרויות./איך לבצע הצרחה?\nפשוט תזיז את המלך 2 משבצות לכיוון הצריח",
			"סרטון הפרסומת מוכן. ניתן לשחק על ידי צפייה בסרטון,\n או על ידי שימוש בכוכב. האם אתה רוצה לצפות בסרטון?", "צפה בסרטון", "אל תצפה",
			"* - Check Alarm Off Required",
			"האם אתה נהנה מהמשחק הזה?\nהאם תוכל בבקשה לדרג את האפליקציה בעבורנו?\nזה יכול לעזור לנו מאוד.",
			"חנות המשחק", "דרג", "פרסומות",
			"היכנס דרך גוגל", "צא מהחשבון",
			"ההזמנה בוטלה.", "ממתין לקבלת ההזמנה.",
			"קבל את ההזמנה.", "ההזמנה התקבלה.", "ההזמנה נדחתה.",
			"אזהרת השח כובתה. שים לב למהלך המשחק,\nאו שאתה עלול לפספס איומים בשח על המלך שלך.",
			"מתכונן למשחק",
			"אין לך מספיק כוכבים.\nמשחקים לא רשמיים עולים כוכב אחד למזמין,\nולא עולים דבר למוזמן.",
			"מתחבר/מנותק/טוען/חוזר למשחק/מקבל הזמנה/מתכונן למשחק לא רשמי/עיכובים בתקשורת\nהספירה לאחור של היריב שונתה בהתאם./הספירה לאחור של היריב הסתיימה,\nאבל בבקשה חכה רגע כדי לפצות על עיכובים בתקשורת./ מתחבר לגוגל פליי/שגיאת רשת.\nבבקשה בדוק את חיבור האינטרנט שלך.",
			string.Empty,
			string.Empty,
			"הפחתת חום",
			"לא ניתן להגיע למט",
			"יומן שיחות צ'ט ({0:D}/{1:D})",
			"כניסה כאורח", "אתה נדרש להיכנס באופן שאינו אנונימי",
			"דו\"ח תקלות", "אזהרת לאג",
			"אלוף האלופים", "המאסטר הגדול", "המאסטר",
			"הסר פרסומות", "תודה על שרכשת את גרסת המשחק החופשית מפרסומות.\nעדיין תוכל לצפות בפרסומות כדי לקבל כוכבים.", "שחזור",
			"היריב רוצה לדעת האם אתה מתכוון להמשיך לשחק.\nאם לא תחזור למשחק בתוך {0:D} שניות,\nהדבר ייחשב כאילו בחרת לפרוש.",
			"מוודא שהיריב שלך מחובר לרשת. אם הוא לא יחזור\n למשחק בתוך {0:D} שניות, הדבר ייחשב כאילו בחר לפרוש.",
			"היריב רוצה לשחק נגדך פעם נוספת.\n{0:D}",
			"היריב סירב למשחק חדש.",
			"לא ניתן לשחק מחדש, ליריב אין כוכב.",
			"ממתין לתגובה.",
			"היריב פרש",
			"משחק מקומי",
			"/פרישה/ניקוד/מט/נגמר הזמן",
			"אתה יכול לנצח על ידי תפיסת המלך\n(היריב ביטל את האזהרה מפני שח).",
			"סייעו בתרגום",
			@"יש לך הזדמנות לקנות 100 כוכבים ב 50% הנחה.
עם זאת, זה אפשרי רק לרכוש אחת. האם אתה רוצה לרכוש אותו?
כאשר אתה סוגר את החלון, את ההזדמנות נעלמת.",
			"האם אתה רוצה להציע תיקו?",
			"היריב הציע תיקו.\n\u00A0 האם היית רוצה לקבל?\n{0:D}",
			"היריב מסרב ההגרלה."
	};

	/// <summary>
	/// Hungarian texts, chosen for HU. The // comments between elements are ignored by the compiler
	/// and take no slot, so only the string literals count toward the Type positions. A literal
	/// that follows a comment on its own line still takes the next slot.
	/// </summary>
	public static string[] txtHungarian = {
			string.Empty,
			"OK", "Mégse",
			"Vendég", "Győzelem",
			string.Empty,
			"Eredmények(GY-D-V)",
			"{0:D}-{1:D}-{2:D}",
			"Class {0:D}", "Dan {0:D}",
			"RP(Rang pont)",
			"Kezdő",
			"Rang",
			"Start", "Beállítások", "Stáblista",
			"Mit szólnál egy játszmához?",
			"Kilépés", "Újrakezdés", "Folytatás",
			string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
			"Valóban fel akarod adni?",
			"Feladás",
			"Ellenfél keresés {0:S} számára",
			"A megfeleltetés sikertelen.\nPróbáld újra!",
			"Válassz, melyiket vásárolnád meg.", "10 csillag", "30 csillag", "50 csillag", "100 csillag",
			"Főmenü",
			"Hangok", "Ki", "Be", "Zene", "Effektek", "Chat",
			"Játék",
			"Nézet", "2D", "3D", "Lépés", "Egy klikk", "Dupla klikk",
			"Felhasználói fiók",
			"Verzió és visszajelzés",
			"Sakkbábu",
			"Alapértelmezett", "Víz vs Dam",
			string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
			string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
			"{0:D}. győzelem",
			"Gratulálunk!\nMinden üres helyet feltöltöttünk",
			"Nem tud csatlakozni a szerverhez",
			// 0:quit, 1:reconnect
			"Kilépés a játékból", "Újrakapcsolódás",
			// 0:sec
			"Várakozás az ellenfélre.\nA játszma {0:D} másodperc múlva véget ér.",
			// Fejléc: fehér/fekete
			"Fehér győzött\nFekete ", "Fekete győzött\nFehér ", "Fehér pontozással győz.\n", "Fekete pontozással győz.\n", "Döntetlen\n", "Valóban ki akarsz lépni?",
			"feladás", "szétkapcsolódott",
			// 0:opponent (fehér/fekete)
			"elvesztette a királyát",
			"nem lépett időben.", // Timeout, "Kimaradt kör/kör"
			"Háromszori ismétlés", "Nem történt ütés 50 lépés alatt", "{0:S} nem tud hová lépni",
			"Negyeddöntők", "Elődöntök", "Döntők",
			"Az utolsó játék már véget ért.\nNem lehet újrakezdeni.",
			"Megszakadt a kapcsolat a másik játékossal.\n{0:D} másodperc múlva te leszel a győztes.",
			"A játék megszakadt,\naz eredménye semmis.",
			"Kirúgás",
			"Szerezz ingyen csillagot",
			"A szerver {0:D} perc múlva újraindul.",
			"Gratulálunk a teljesítményhez!\nKapsz {0:D} bónusz csillagot.",
			"Köszönjük a reklám megtekintését.\nKaptál plusz egy csillagot.",
			"Válassz figurát", "Királynő", "Bástya", "Futó", "Huszár",
			"Rangsor\nTOP 100", "Helyezés\n(Utolsó helyezés)/Pont/Győzelem/GY-D-V/Név/Ország",
			// 0: year, 1:quarter
			"{0:D}, {1:D}. évad",
			"Külön köszönet\nMinta Ádám",
			"Felvett játszmák/Kedvenc játszmák/Nyilvánossá tett játszmák",
			"Dátum/Oldal/Eredmény/Egymás ellen/Név/Ország", "Fehér/Fekete", "Vereség/Döntetlen/Győzelem/Lépés", "Előző/Következő/Kiválasztás",
			"Figyelmeztetés", "Törlés",
			"Az ingyenes visszajátszási lehetőségek elfogytak.\nSzeretnél állandó licenszet vásárolni?\nAz ára {0:D} csillag.", 
			// 0:item name, 1:price
			"Biztos vagy ebben?\n\"{0:S}\"?\nAz ára {1:D} csillag.",
			"Nincs elegendő csillagod.\nVásárolj további csillagokat a boltban.", "A vásárlás befejeződött.",
			"Néhány eredmény eléréséhez ki kell kapcsolni a figyelmeztetéseket.\nA figyelmeztetések kikapcsolhatók a Beállításoknál./A nem hivatalos játszmák eredményét nem rögzítjük./Bármikor visszanézheted az összes játszma eredményét./Az eddigi eredményeket negyedévente töröljük.\nBármikor törölheted őket te is a beállítások között./A visszaszámlálás háromszor használható.\nHa nem lépsz 30 másodpercen belül, automatikusan elhasználódik./Ha megnyered a döntőt,\naz üres csillaghelyek feltöltődnek./A játszma döntetlen,\nha ugyanoda lépsz háromszor egymás után./Ha aggódsz az adathasználat miatt,\nkapcsold ki a Jutalom Reklámokat a beállításoknál./Hogyan sáncolj?\nCsak mozgasd el a királyodat 2 mezővel.",
			"Reklám-videó előkészítve. Tovább játszhatsz a megtekintése\nután vagy egy csillag elhasználásával.\nSzeretnéd megnézni?", "Megnézem", "Kihagyom",
			"* - Check Alarm Off Required",
			"Szeretsz ezzel a játékkal játszani?\nMegtennéd, hogy értékeled számunkra?\nNekünk sokat számítana!",
			"Vásárlás", "Értékelés", "Reklám-díj",
			"Belépés Google azonosítóval", "Kilépés",
			"Meghívás törölve", "Várakozás elfogadásra.",
			"Beérkező meghívás", "Meghívás elfogadva.", "Meghívás visszautasítva.",
			"Figyelmeztetés funkció kikapcsolva.\nHa hibázol, nem kapsz róla értesítést. Jobban oda kell figyelned a játékra.",
			"Felkészülés a játszmára",
			"Nincs elegendő csillag.\nA nem hivatalos játszma ára egy csillag a meghívónak,\nde ingyenes a meghívottnak.",
			"Kapcsolódás/Szétkapcsolt/Töltődik/Folytatás/Meghívás elfogadva/Nem hivatalos mérkőzés feldolgozása/Késés az adatforgalomban\nAz ellenfél ideje beállítva/Az ellenfél ideje lejárt.\nVárj az adatforgalmi késés feldolgozásáig./Csatlakozás a Google Playhez/Hálózati hiba\nEllenőrizd az internet kapcsolatod.",
			string.Empty, string.Empty,
			"Kis felbontás",
			"Nem lehetséges mattot adni.",
			"Chat archívum({0:D}/{1:D})",
			"Belépés vendégként", "Nevesített belépés szükséges",
			"Hiba jelzése", "Komm. hiba",
			"Bajnok", "Nagymester", "Mester",
			@"Reklámok eltávolítása", "Köszönjük a vásárlást!\nMinden reklámot eltávolítottunk.", "Visszatérés",
			"Az ellenfél tudni akarja, hogy játszol-e még.\nHa nem folytatod {0:D} másodpercen belül,\núgy vesszük, hogy feladtad a játszmát.",
			"Bizonyosodj meg arról, hogy az ellenfeled online állapotban van.\nHa nem válaszol {0:D} másodpercen belül,\núgy kezeljük, hogy feladta a játszmát.",
			@"Az ellenfél visszavágót kér.
{0:D}",
			"Az ellenfél elutasította a kérést.",
			"Az ellenfélnek nem áll rendelkezésére csillag.",
			"Várakozás a válaszra.",
			"Az ellenfél kilépett",
			"Kétjátékos mód",
			"/Feladás/Pontokkal/Matt/Időtúllépés",
			"A király leütésével győzhetsz.\n(Az ellenfél kikapcsolta a sakkra való figyelmeztetést.)",
			"Jobb fordítási\njavaslatok",
		@"Van egy esélyt, hogy vásároljon 100 csillag egy 50% -os kedvezménnyel.
Azonban ez csak akkor lehetséges, a vásárlás egyszer. Szeretné megvásárolni?
Ha bezárja az ablakot, a lehetőséget, eltűnik.",
		"Szeretnél javasolni döntetlen?",
			@"Az ellenfél javasolta egy döntetlen.
Szeretné, hogy elfogadja?
{0:D}",
			"Az ellenfél nem hajlandó a sorsoláson."
	};

	/// <summary>
	/// Russian texts, chosen for RU. One line near the middle holds four literals, the last being
	/// ".", and fills the PLAY_CHOICE_INFO, PLAY_WATCH, PLAY_NOTWATCH and ACHIEVE_BLOCK_INFO slots
	/// in order. Its verbatim @ strings carry their source line breaks into the text, as in the
	/// German table.
	/// </summary>
	public static string[] txtRscRU = {
			string.Empty,
			"Хорошо", "Отмена",
			"Гость", "Побед в финале",
			string.Empty,
			"Счет(В-Н-П)",
			"{0:D}-{1:D}-{2:D}",
			"Класс {0:D}", "Разряд {0:D}",
			"ОР(Очки Рейтинга)",
			"Новичок",
			"Рейтинг",
			"Начать", "Настройки", "Credit.",
			"Закончить партию?",
			"Выход", "Перезапуск", "Продолжить",
			string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
			"Вы действительно хотите сдаться?",
			"Сдаться",
			"Найти оппонента для {0:S}",
			"Партия прервана.\nПожалуйста, попробуйте позже.",
			"Выберите предмет для покупки, пожалуйста", "10 Звезд", "30 Звезд", "50 Звезд", "100 Звезд",
			"Главное меню",
			"Аудио", "Выкл", "Вкл", "Музыка", "Звуки", "Чат",
			"Игровой процесс",
			"Вид по\nумолчанию", "2D", "3D", "Двигать", "Oдин клик", "Двойной клик",
			"Аккаунт",
			"Версия & Обратная связь",
			"Шахматная фигура",
			"Стандартный", "Вода против плотины",
			string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
			string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
			"{0:D}я победа в Финале!",
			"Поздравляем!\nВсе пустые слоты заполнены.",
			"Невозможно подключиться к серверу.",
			"Выйти из игры", "Переподключение",
			"Пожалуйста, подождите противника.\nПартия будет отменена через {0:D} секунд",
			"Белые выиграли.\nЧёрные ", "Чёрные выиграли.\nБелые ",
			"Победа белых по очкам.\n", "Победа черных по очкам.\n", "Ничья\n", "Вы хотите выйти?",
			"сдались.", "прервали соединение.",
			"получили мат или потеряли короля",
			"не успели сделать ход вовремя.",
			"Трёхкратное повторение хода.", "50 ходов без взятия и без движения пешек.", "{0:S} нет доступных ходов.",
			"Четвертьфинал", "Полуфинал", "Финал",
			"Последняя игра закрыта.\nПродолжить невозможно.",
			"Противник вышел из игры. Вы выиграете, \nесли он не перезайдет через {0:D} секунд.",
			"Игра прервана. \nОчки и звезды не будут подсчитаны.",
			"Выгнать",
			"Получить бесплатные звезды",
			"Сервер будет перезагружен через {0:D} минут(ы)",
			"Поздравляем! Вы получили достижение.\nВ качестве бонуса вы получили {0:D} Звёзд",
			"Спасибо за то, что посмотрели рекламу.\nВ качестве бонуса Вы получаете звезду!",
			"Выбери предложение", "Ферзь", "Ладья", "Слон", "Конь",
			"Рейтинг\nТоп 100", "Рейтинг\n(Прошлый рейтинг)/ОР/Побед\nв финале/Счет(В-Н-П)/Имя/Страна",
			"{0:D}' Сезон {1:D}",
			"Особая благодарность\nПётр Петров,Alex Sample,Сергей Образцов,\nSam Demo,Олег Примеров,Chris Example,\nАнна Тестова", "Засчитанные игры/Избранные игры/Опубликованные игры",
			"Дата/Сторона/Результат/Счет/Оппонент/Страна", "Белые/Черные", "Поражение/Ничья/Победа/Ходов", "Пред./След./Выбор",
			"ВАМ ШАХ", "Удалить записи",
			"Бесплатный просмотр записи игр закончен.\nВы можете купить постоянную лицензию.\nОна стоит {0:D} звезд.",
			"Вы уверены, что хотите \n\"{0:S}\"?\nЭто стоит {1:D} звёзд.",
			"У вас недостаточно Звёзд.\nКупите Звёзды в магазине, пожалуйста",
			"Покупка выполнена",
			"Некоторые из достижений требуют отключение предупреждения о шахе вашему королю.\nОтключить предупреждение о шахе можно в меню настроек игры./ Результат неофициальной игры не записывается./ Вы можете в любое время просмотреть сыгранные Вами партии./ Записи партий удаляются 1 раз в квартал.\nВы также сами можете удалить все записи в меню настроек в любое время./ В конце партии у Вас есть 3 отсчета времени по 30 сек.\nЕсли Вы не успеете сделать ход за это время, отсчет заканчивается.\nВ конце 3-го отсчета, партия будет проиграна./ В случае выигранного финала, количество звезд восстанавливается./ Если Вы и противник повторите свои ходы 3 раза, \nпартия закончится вничью./Если Вы не хотите делиться своими данными, Вы можете отключить \n'Hаграда Oбъявления' в меню настроек./Чтобы сделать рокировку,\nпередвиньте короля на 2 клетки в сторону ладьи.",
			"Есть реклама. Вы можете продолжить игру,\nпросмотрев рекламу или купив звезды.\nВключить просмотр рекламы?", "Посмотреть\nвидео", "Не смотреть", ".",
			"Понравилась ли Вам игра? \nОцените, пожалуйста, наше приложение в PlayMarket. \nЭто важно для нас.",
			"Магазин", "Оценка", "Hаграда \nOбъявления",
			"Войти через аккаунт Google", "Выйти из аккаунта",
			"Приглашение отклонено.", "Ожидание подтверждения.",
			"Вам приглашение.", "Приглашение принято.", "Приглашение отклонено.",
			"Предупреждение \"Шах!\" отключено. \nБудьте внимательны, или пропустите \nшах своему королю.",
			"Подготовка партия",
			"Недостаточно звёзд. В неофициальных матчах \nдля приглашения к участию нужна звезда, \nбесплатно для принятия приглашения от других участников.",
			"Соединение/Соединение прервано/Загрузка/Возвращение/Приглашение принято/Загрузка неофициальной игры/Ошибка соединения\nВремя игры оппонента принято./Время игры оппонента вышло.\nПожалуйста, подождите из-за ошибки соединения./Соединение с Google play/Ошибка сети.\nПожалуйста, проверьте Ваше Интернет-соединение.",
			string.Empty, string.Empty,
			"Энергосбережение",
			"Невозможно поставить мат",
			"Логи Чата ({0:D}/{1:D})",
			"Войти как гость", "Нужен не анонимный вход",
			"Сообщ\nоб ошибке", "Тревога\nпо сети",
			"Чемпион", "Гроссмейстер", "Мастер",
			"Убрать рекламу", "Благодарим Вас за приобретение бесплатной рекламы.\nВсе объявления были удалены.", "восстановление",
			@"Оппонент хочет узнать, играете ли Вы?
Если Вы не вернетесь через {0:D} сек,
Вам будет засчитано поражение.",
			@"Проверьте в сети ли ваш противник.
Если он/она не ответит через {0:D} секунд, 
то это будет засчитано как его/её отказ от партии",
			@"Оппонент хочет сыграть снова.
{0:D}",
			"Противник отказался.",
			"У противника нет Звезды",
			"Ожидание ответа...",
			"Оппонент сбежал с позором.",
			"оффлайн 2И",
			"/Сдался/Счет/Поставлен мат/Время вышло",
			@"Съешь короля.
(Оппонент сам виноват, 'отключил предупреждение о шахе')",
			"Предложить свой\nперевод слов",
			@"У вас есть шанс купить 100 звезд со скидкой 50%.
Тем не менее, это только возможно, чтобы купить один раз. Вы хотите купить?
При закрытии окна, возможность исчезает.",
			"Хотели бы Вы предложить ничью?",
			@"Соперник предложил ничью.
Хотели бы вы принять?
{0:D}",
			"Соперник отказывается от ничьей."
	};

	/// <summary>
	/// Spanish texts, chosen for ES. The {0: S} item in DLG_MATCH passes " S" as its specifier.
	/// With a string argument string.Format ignores the specifier, so the result equals {0}. The //
	/// comments take no slot, as in the Hungarian table.
	/// </summary>
	public static string[] txtRscES = {
			string.Empty,
			"OK", "Cancelar",
			"Invitado", "Victoria",
			string.Empty,
			"Registro(G-E-P)",
			"{0:D}-{1:D}-{2:D}",
			"Clase {0:D}", "Dan {0:D}",
			"PR(Puntos de Rango)",
			"Novato",
			"Rango",
			"Comenzar", "Opciones", "Credito",
			"Y la partida?",
			"Salir", "Reiniciar", "Volver",
			string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
			"¿En verdad quieres rendirte?",
			"Rendirse",
			"Encontrar oponente para {0: S}",
			"Busqueda fallida.\nIntentalo mas tarde, gracias.",
			"Elija el articulo a comprar, por favor.",
			"10 Stars", 
			"30 Stars", 
			"50 Stars", 
			"100 Stars",
			"Menu principal",
			"Audio", "Apagado", "Encendido", "Musica", "Efecto", "Chat",
			"Juego",
			"Vista por Defecto", "2D", "3D", "Movimiento", "Un clic", "Doble clic",
			"Cuenta",
			"Version & Feedback",
			"Piezas",
			"Standard", "Agua vs Dique",
			string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
			string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
			"{0:D}' Victoria",
			"Felicidades!\nSe llenaron todas las estrellas.",
			"No es posible conectar con el servidor.",
			// 0:quit, 1:reconnect
			"Salir del juego", "Reconectar",
			// 0:sec
			"Por favor, espere un oponente.\nLa partida sera cancelada despues de {0:D}seg.",
			// Fejléc: fehér/fekete
			"Blancas ganan.\nNegras ", "Negras ganan.\nBlancas ", "Blancas ganan por puntuacion\n", "Negras ganan por puntuacion\n", "Empate\n", "¿Quieres irte?",
			"se rinde", "desconectado",
			// 0:opponent (fehér/fekete)
			"pierden su Rey",
			"no has movido a tiempo", // Timeout, "Kimaradt kör/kör"
			"Triple repeticion", "Sin capturar en 50 movimientos", "{0:S} no tienes movimiento disponible.",
			"Cuartos de final", "Semifinal", "Final",
			"El ultimo juego ya ha sido cerrado.\nNo ha podido ser restaurado.",
			"El oponente se ha desconectado,\ndespues de {0:D} segundos obtendras la victoria",
			"Juego interrumpido. No sera valido.",
			"Expulsar",
			"Consigue estrella gratis",
			"El servidor se reiniciara en {0:D} minutos.",
			"Felicidades! Completaste un reto.\nLlevas {0:D}",
			"Gracias por ver la publicidad.\nHas ganado una estrella de bono.",
			"Elija Promocion", "Reina", "Torre", "Alfil", "Caballo",
			"Lista de Ranking\nTOP 100", "Rango\n(Ex Rango)/PR/Victoria/G-E-P/Nombre/Nacion",
			// 0: year, 1:quarter
			"{0:D}' Temporada {1:D}",
			"Agradecimientos especiales a\nPedro Ejemplo, Carlos Muestra, Luis Prueba Modelo,\nRamon Ficticio,Andres Inventado Demo Falso,\nSimon Nombre,Tomas Apellido,Ana Generica,\nRaul Tipo,Mario Sample,Victor Ensayo",
			"Juegos ganados/Juegos favoritos/Juegos publicados",
			"Fecha/Lado/Resultado/Registro VS/Nombre/Nacion", "Blancas/Negras", "Perder/Empate/Ganar/Mover", "Anterior/Siguiente/Seleccionar",
			"Alarma de Jaque", "Borrar registros",
			"Ese registro de repeticion gratuita ha caducado.\n¿Quieres comprar una licencia permanente?\nCuesta {0:D} estrellas.",
			// 0:item name, 1:price
			"Estas seguro que quieres \n\"{0:S}\"?\nTe costara {1:D} estrellas.",
			"No tienes suficientes estrellas.\nCompra estrellas en la tienda, por favor.", "Compra realizada",
			"Para algunos de los logros es necesario 'Alarma de jaque' desactivado.\nPuede desactivar 'Alarma de jaque' en el menu de configuracion./El resultado del juego no oficial no se grabara./Puede revisar todos los juegos jugados en cualquier momento./Los registros se restableceran trimestralmente.Y usted puede restablecer\nsus resultados en cualquier momento en el menu de configuracion./Puede usar la cuenta atras tres veces.\nSi no hace movimiento en 30 segundos, se consumira./Cuando gane las finales,\nlas ranuras de las estrellas se rellenaran./El juego terminara en un empate\ncuando se mueva el mismo lugar tres veces./Si esta preocupado por el consumo de datos,\ndesactive los 'Anuncios de Recompensa' en la pagina de opciones./Como hacer enroque?\nSolo mueva a su rey hacia la torre por 2 plazas.",
			"El video esta preparado. Puedes jugar despues \nde ver el video o consumir una estrella. \nQuieres ver el video?", "Ver video", "No ver",
			"* - Check Alarm Off Required",
			"Te agrada este juego?\nTe gustaria calificar esta app por nosotros?\nPuede hacer una gran diferencia.",
			"Tienda", "Valuacion", "Anuncios de \nrecompensa",
			"Iniciar sesion con Google", "Cerrar sesion",
			"La Invitacion fue cancelada", "Esperando la aceptacion",
			"Invitacion entrante.", "Invitacion Aceptada", "Invitacion Rechazada",
			"La alarma de jaque fue desactivada.\nTienes que prestar mas atencion,\no tal vez pierdas un jaque contra tu Rey.",
			"Preparando la partida",
			"No tienes suficientes estrellas.\nPartidos no oficiales cuestan una estrella para \nel Anfitrion, gratis para el invitado.",
			"Conectando/Desconectado/Cargando/Resumiendo/Invitacion aceptada/Procesando partida no oficial/Problemas de comunicacion\nEl tiempo del oponente fue ajustado./El tiempo del oponente expiro.\nComunicacion lenta, espere un momento, por favor./Conectando con Google Play/Error de Red.\nPorfavor chequea tu conexion a internet."
			,string.Empty, string.Empty
			, "Ahorrar bateria"
			, "Imposibilidad de jaque mate"
			, "Registro de Chat({0:D}/{1:D})"
			, "Entrar como invitado", "No anonimo es necesario iniciar sesion."
			, "Reportar Error", "Comunicacion\nlenta"
			, "Campeon", "Gran Maestro", "Maestro"
			, "Eliminar anuncios", "Gracias por comprar la aplicacion. \nTodos los ads han sido removidos", "Recuperacion"
			,@"El oponente quiere saber cuando estes jugando.
Si no continuas en {0:D} segundos,
se dara como tu abandono."
			,"Asegurate que tu oponente este en linea.\nSi el/ella no contesta en {0:D} segundos,\nse dara como su abandono."
			,"El oponente quiere jugar otra vez.\n{0:D}"
			,"El oponente rechazo volver a jugar"
			,"El oponente no tiene estrellas."
			,"Esperando una respuesta."
			,"El oponente abandona"
			,"2P desconectado"
			,"/Renuncia/Puntuacion/Jaque Mate/Sin tiempo",
			"Puedes ganar capturando el Rey enemigo.\n(El oponente desactivo la alarma de Jaque)",
			"Mejor consejo\nSugerencia",
			@"Tienes la oportunidad de comprar 100 estrellas con el 50% de descuento.
Sin embargo, solo podras adquirirlas una sola vez. 
¿Te interesaria adquirirlas? Cuando cierres la ventana, 
la oportunidad desaparecera.",
			"¿Quieres proponer un empate?", 
			@"El oponente propone un empate.
¿Deseas aceptar?
{0:D}",
			"El oponente rechazo el empate."
	};

    /// <summary>
    /// Sheet contents, keyed by the header cell of each column. Each value lists that column's
    /// cells from the rows after the header, in file order, so element i belongs to the Type whose
    /// value is i. ParseSheet is the only code that fills it. get and calcRate only read it, always
    /// through the csLocale.orgLanguage key.
    /// </summary>
    private static Dictionary<string, ArrayList> babel = new Dictionary<string, ArrayList>();
    /// <summary>
    /// -1 means no percentage is known. _LoadBabel sets it before downloading, and calcRate sets it
    /// when the sheet has no orgLanguage column. Otherwise it holds 0 to 100, the share of the
    /// English texts that the sheet's orgLanguage column replaces with different text.
    /// </summary>
    public static int nTranslated = -1;

    /// <summary>
    /// Entry point for loading translations. When the cache can be used, the sheet and cb are
    /// handled before this call returns. Otherwise a download starts and cb runs in a later frame,
    /// so callers must not assume the new texts are in place when LoadBabel returns.
    /// </summary>
    public static void LoadBabel(bool bForceReload, OnBabelLoaded cb = null)
    {
        // The || short-circuits: with bForceReload true, LoadBabelFromCache is never called and
        // the cache is not read. The cache only counts as missing when the file cannot be opened,
        // not when its contents fail to parse.
        if (bForceReload || !LoadBabelFromCache())
        {
            // The coroutine runs on csGame.theGame, which must already exist, since StartCoroutine
            // is called on it. The coroutine lives only as long as that object keeps running it.
            csGame.theGame.StartCoroutine(_LoadBabel(cb));
        }else
        {
            // On the cache path ParseSheet has already called csGame.theGame.OnBabelLoaded, so
            // that handler runs before cb.
            if (cb != null)
                cb();
        }
    }

    /// <summary>
    /// Loads the cached sheet text through ParseSheet. The return value tells LoadBabel whether to
    /// skip the download.
    /// </summary>
    static bool LoadBabelFromCache()
    {
        // Each call creates its own FileIO, and the success path and the failure path both call
        // close before returning.
        FileIO file = new FileIO();
        // "Babel" is the same name SaveBabelCache writes. The second argument is false here and
        // true there.
        if (file.open("Babel", false))
        {
            // The file is read in full before it is closed, so the parse never holds the file open
            // across frames; it is closed even when the parse throws.
            try { ParseSheet(file.readAll()); }
            finally { file.close(); }
            // true is returned whenever the file opened, whatever ParseSheet returns. A cache file
            // whose text yields no header therefore still counts as loaded, and no download
            // follows.
            return true;
        }
        // close is also called when open reported failure, so the FileIO is released on both
        // paths.
        file.close();
        return false;
    }

    /// <summary>
    /// Stores the raw downloaded text, not the parsed dictionary. A later cache load parses the
    /// same CSV text again through ParseSheet, rebuilding babel exactly as the download did.
    /// </summary>
    static void SaveBabelCache(string strBabel)
    {
        FileIO file = new FileIO();
        // If open reports failure, nothing is written and any existing cache file remains. close
        // is called either way.
        if (file.open("Babel", true))
        {
            file.write(strBabel);
        }
        file.close();
    }

    /// <summary>
    /// Downloads the sheet over several frames, reparses it, and refreshes the cache only when the
    /// parse succeeds. cb runs at the end on every path: success, a download error, or no URL.
    /// </summary>
    static IEnumerator _LoadBabel(OnBabelLoaded cb)
    {
        // nTranslated stays -1 for the whole download. It also stays -1 when the download fails or
        // no URL is found, because only ParseSheet, through calcRate, sets it again.
        nTranslated = -1;
        string url = csLocale.getBabelURL(false);
        // With a null or empty URL no request is made, babel keeps whatever an earlier load put in
        // it, and only cb runs.
        if (!string.IsNullOrEmpty(url))
        {
            // The request runs in the background. The loop below yields once per frame until
            // isDone turns true, so the rest of the game keeps running while it waits.
            WWW www = new WWW(url);
            while (!www.isDone) yield return null;

            // A null error means the request completed without error. Any error string leaves
            // babel and the cache unchanged.
            if (www.error == null)
            {
                // The earlier sheet is discarded before parsing. If the downloaded text has no
                // header line, ParseSheet returns false and babel stays empty, so get falls back
                // to the built-in tables until the next load.
                babel.Clear();
                // The cache is rewritten only after a successful parse, so a download without a
                // header line never replaces a cached sheet.
                if (ParseSheet(www.text))
                {
                    SaveBabelCache(www.text);
                }
            }
            else
            {
                // On failure babel is left as an earlier load filled it, and cb below still runs.
                Debug.Log("Error downloading Babel: " + www.error);
            }
        }
        else
        {
            // Logged when getBabelURL returns nothing. cb still runs below.
            Debug.Log("No URL found.");
        }
        // The callback runs last on every path. On success it runs after OnBabelLoaded and after
        // the cache has been written.
        if (cb != null) cb();
    }

	/// <summary>
	/// Parses CSV text whose header line names the columns and whose later lines hold one text per
	/// Type, in the order of the enum. It returns false only when the header line cannot be read,
	/// and in that case babel is left untouched. Otherwise it rebuilds babel, refreshes nTranslated
	/// and then notifies csGame.theGame.
	/// </summary>
	public static bool ParseSheet(string txt)
    {
        CSV csv = new CSV(txt);

        // If this first line cannot be read, the method returns before the Clear below, so the
        // previous contents of babel survive.
        if (!csv.GetNextLine(2)) return false;
        // Clearing here, after the header is known to exist, also empties babel when ParseSheet is
        // called directly without the Clear in _LoadBabel.
        babel.Clear();

        string str = string.Empty;
        bool bMore;
        // Reads header cells until GetNextCell returns false. The do-while also adds the cell read
        // on that last call, so a header of "key,en,ko" creates three keys. A repeated header cell
        // makes Dictionary.Add throw ArgumentException, and parsing stops there.
        do
        {
            bMore = csv.GetNextCell(ref str);
            babel.Add(str, new ArrayList());
        } while (bMore);

        // Each later line becomes one element in every column's list. Row 0 after the header lands
        // at index 0, which get reads for QUIT, row 1 for OK, and so on.
        while (csv.GetNextLine())
        {
            // Cells are paired with keys in the order babel.Keys yields them. A row is read one
            // cell per key, so a line with fewer cells still adds an element to each list, holding
            // whatever GetNextCell leaves in str.
            foreach (string key in babel.Keys)
            {
                csv.GetNextCell(ref str);
                babel[key].Add(str);
            }
        }
        // The rate is computed only after every row is in, so that OnBabelLoaded below already
        // sees the new nTranslated.
        calcRate();
        // csGame.theGame is a Unity object, and its implicit bool is false both when it is null
        // and when it has been destroyed. Parsing still succeeds without the notification.
        if (csGame.theGame)
        {
            // The notification runs within ParseSheet, so on the download path it comes before the
            // cache write and before cb.
            csGame.theGame.OnBabelLoaded();
        }
        return true;
    }

    /// <summary>
    /// Sets nTranslated to the percentage of English slots whose sheet text, in the orgLanguage
    /// column, differs from the built-in English text. Slots that are empty in the English table
    /// are skipped entirely.
    /// </summary>
    static void calcRate()
    {
        int total = 0;
        // Reset first, so the early return below leaves -1 rather than the rate from an earlier
        // sheet.
        nTranslated = -1;

        // Without a column for the current orgLanguage there is nothing to compare, and
        // nTranslated stays -1.
        if (!babel.ContainsKey(csLocale.orgLanguage))
            return;

        // From here on, the result is a percentage.
        nTranslated = 0;
        // Bounded by the sheet's row count and by the English table, which has a row per Type.
        for(int i=0; i<babel[csLocale.orgLanguage].Count && i<txtRscEN.Length; i++)
        {
            // The cast relies on every element being a string. ParseSheet only ever adds strings.
            string src = (string)babel[csLocale.orgLanguage][i];
            // English slots holding string.Empty are not counted at all, so they cannot lower the
            // rate.
            if(!string.IsNullOrEmpty(txtRscEN[i]))
            {
                total++;
                // CompareTo returns 0 only for equal strings, so a sheet cell matching the English
                // text exactly counts as untranslated.
                if (src.CompareTo(txtRscEN[i]) != 0) nTranslated++;
            }
        }
        // Integer arithmetic truncates. With total 3 and 2 translated, 2*100/3 gives 66. Mathf.Min
        // caps the result at 100. total is 0 only when no English slot with text falls within the
        // sheet's row range, and then the result is 0.
        nTranslated = total > 0 ? Mathf.Min(100, nTranslated*100/total) : 0;
    }

    /// <summary>
    /// Returns the text for type. It first tries the sheet cell in the orgLanguage column at the
    /// type's value; if that column is missing or too short, or the cell is empty, it uses the
    /// built-in table for getLocale(). Format slots are left unfilled, so callers pass the result
    /// to string.Format with matching arguments.
    /// </summary>
    public static string get(Type type)
    {
        // The Count check keeps sheet lookups in range. For OK, value 1, the column needs at least
        // two rows, and a shorter column falls through to the built-in table.
        if(babel.ContainsKey(csLocale.orgLanguage) 
            && babel[csLocale.orgLanguage].Count > (int)type)
        {
            // The sheet is always read through orgLanguage, while the fallback below uses
            // getLocale(), so the two lookups can use different keys.
            string str = (string)babel[csLocale.orgLanguage][(int)type];
            // An empty sheet cell does not hide the built-in text. It falls through to the switch,
            // and the switch may itself return an empty string.
            if (!string.IsNullOrEmpty(str))
                return str;
        }
        // The switch picks the built-in table by locale. The index is not checked against the
        // table's length, so each table must reach the highest Type value that callers pass.
        switch (csLocale.getLocale())
        {
            // The Korean table fills the slots that the English table leaves empty, such as QUIT
            // and the cities.
            case csLocale.KO: return txtRscKO[(int)type];
            case csLocale.JP: return txtRscJP[(int)type];
			case csLocale.CN: return txtRscCN[(int)type];
			case csLocale.TW: return txtRscTW[(int)type];
			case csLocale.DE: return txtRscDE[(int)type];
			case csLocale.ES: return txtRscES[(int)type];
			case csLocale.RU: return txtRscRU[(int)type];
			// The Hebrew and Hungarian tables break the txtRsc naming pattern, but are chosen here
			// like the others.
			case csLocale.HE: return txtHebrew[(int)type];
			case csLocale.HU: return txtHungarian[(int)type];
			// Every locale not listed, EN, PT and IN among them, uses the English table.
			default: return txtRscEN[(int)type];
        }
    }

}
