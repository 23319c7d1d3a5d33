// Stand-in for the game's server (continued): accounts, matchmaking, relay, games, records and ranking, all in memory.
// Every reply is csTextFile text ("#scene args" header lines, then text lines) computed from what clients sent.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Session = Program.Session;
using Writer = Program.Writer;

public class Account
{
	public int RID, LoginType, RP = Lobby.START_RP, LC, Victory, Purchased, UsedStar, Win, Draw, Lose, Stars = 3, LastSeasonRank;
	public string Id, Name = "Guest", LOC = string.Empty;
	public int PeerRid, CurGame;					// opponent and game of the latest pairing
	public HashSet<int> Favorites = new HashSet<int>();
}

public class Game
{
	public const int FULL_TIME = 6240;				// a clock's whole time in 1/16 s, as csBoard sets it at the start
	public int Id, White, Black, LT1 = FULL_TIME, LT2 = FULL_TIME, How;	// left times: full until that side reports
	public int? Result;								// 1 white won, -1 black won, 0 draw, 101/102 no score; null = running
	public bool Private;
	public long Time;
	public StringBuilder Log = new StringBuilder();
	public bool Ranked { get { return !Private && Result.HasValue && Result.Value >= -1 && Result.Value <= 1; } }
	public int Moves { get { return Log.ToString().Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Count(m => !m.StartsWith("-")); } }
}

/// <summary>csTextFile text: "#scene args" header lines followed by the scene's text lines.</summary>
public class Txt
{
	StringBuilder sb = new StringBuilder();
	public Txt Scene(int n, params long[] args) { sb.Append('#').Append(n); foreach (long a in args) sb.Append(' ').Append(a); sb.Append('\n'); return this; }
	public Txt Line(string s)
	{
		foreach (string l in (s ?? string.Empty).Replace("\r", "").Split('\n'))
			sb.Append(l.StartsWith("#") ? "#" + l : l).Append('\n');
		return this;
	}
	public override string ToString() { return sb.ToString(); }
}

public class Lobby
{
	public const int START_RP = 1000, K_ELO = 32, PAGE = 10, SERVER_ID = 1;
	public const int PUSH_MATCHED = 1, PUSH_OPPONENT_LEFT = 2;
	object lk = new object();
	Dictionary<int, Account> accounts = new Dictionary<int, Account>();
	Dictionary<string, Account> byLogin = new Dictionary<string, Account>();
	Dictionary<int, Session> online = new Dictionary<int, Session>();
	Dictionary<int, Game> games = new Dictionary<int, Game>();
	Dictionary<int, int> wantPrivate = new Dictionary<int, int>();
	List<int> queue = new List<int>();
	Random rnd = new Random();
	int nextRid, nextGame = 1, season = Season();

	public Lobby(int firstRid) { nextRid = firstRid; }

	static int Season() { DateTime d = DateTime.UtcNow; return d.Year * 4 + (d.Month - 1) / 3; }
	static long Now() { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
	static string Bad() { return new Txt().Scene(0).ToString(); }

	public string Request(Session s, string cmd, object[] a)
	{
		Func<int, int> I = k => k < a.Length && a[k] is int ? (int)a[k] : k < a.Length && a[k] is long ? (int)(long)a[k] : 0;
		Func<int, string> S = k => k < a.Length ? Convert.ToString(a[k]) : string.Empty;
		lock (lk) {
			if (cmd == "LOGIN")
				return Login(s, I(0), S(1), S(2), S(3));
			if (cmd == "CHAMPIONS") {
				Txt t = new Txt();
				List<Account> r = Ranking();
				for (int i = 0; i < 3 && i < r.Count; i++)
					t.Scene(i + 1, r[i].RID, r[i].RP, r[i].Victory, r[i].LC, r[i].Win, r[i].Draw, r[i].Lose).Line(r[i].Name).Line(r[i].LOC);
				return t.ToString();
			}
			Account me;
			if (!accounts.TryGetValue(I(0), out me))
				return Bad();
			switch (cmd) {
			case "ACCOUNT":		return accounts.ContainsKey(I(1)) ? AccountText(accounts[I(1)]) : Bad();
			case "FIND_MATCH":	return FindMatch(me);
			case "CANCEL_MATCH":
				bool b = queue.Remove(me.RID) | wantPrivate.Remove(me.RID);
				return new Txt().Scene(1, b ? 1 : 0).ToString();
			case "PRIVATE_MATCH":	return PrivateMatch(me, I(1));
			case "GAME_RECORD":		return GameRecord(I(1), I(2), S(3), I(4));
			case "GAME_RESULT":		return GameResult(me, I(1), I(2), I(3));
			case "CURRENT_GAME":	return CurrentGame(me, I(1));
			case "MATCH_RECORD":	return MatchRecord(I(1), I(2));
			case "RECORD_LIST":		return RecordList(I(1), I(2), I(3) == 0 ? me.RID : I(3), I(4));
			case "REPLAY":			return Replay(me, I(1));
			case "RANKING":			return RankingText(me, I(1), I(2));
			case "UPDATE_NAME":		me.Name = S(1).Trim().Length > 0 ? S(1).Trim() : me.Name; return new Txt().Scene(1, 1).ToString();
			case "UPDATE_NATION":	me.LOC = S(1).ToLower(); return new Txt().Scene(1, 1).ToString();
			case "UPDATE_TURN":
				me.Stars = I(1);
				me.UsedStar = I(2);
				return new Txt().Scene(1, me.Stars, me.UsedStar).ToString();
			case "RESET_RECORD":
				me.Win = me.Draw = me.Lose = me.LC = 0;
				me.RP = START_RP;
				me.Purchased = Math.Max(0, me.Purchased - I(1));
				return AccountText(me);
			}
			return Bad();
		}
	}

	string Login(Session s, int type, string id, string name, string loc)
	{
		if (id.Length == 0)
			id = Guid.NewGuid().ToString("N");
		Account ac;
		if (!byLogin.TryGetValue(type + ":" + id, out ac)) {
			ac = new Account { RID = nextRid++, LoginType = type, Id = id };
			accounts[ac.RID] = byLogin[type + ":" + id] = ac;
		}
		if (name.Trim().Length > 0) ac.Name = name.Trim();
		if (loc.Length > 0) ac.LOC = loc.ToLower();
		if (s.RID != 0 && s.RID != ac.RID && online.ContainsKey(s.RID) && online[s.RID] == s)
			online.Remove(s.RID);
		s.RID = ac.RID;
		online[ac.RID] = s;
		return AccountText(ac);
	}

	string AccountText(Account a)
	{
		int rank = Ranking().IndexOf(a) + 1;
		return new Txt().Scene(1, a.RID, a.RP, a.LC, a.Victory, a.Purchased, a.UsedStar, a.Win, a.Draw, a.Lose, rank, SERVER_ID, a.Stars)
			.Line(a.Name).Line(a.LOC).Line(a.Id).ToString();
	}

	//------------------------------------------------ matchmaking and relay

	string FindMatch(Account me)
	{
		wantPrivate.Remove(me.RID);
		queue.RemoveAll(r => r == me.RID || !online.ContainsKey(r));
		if (queue.Count == 0) {
			queue.Add(me.RID);
			return new Txt().Scene(1, 0).ToString();
		}
		Account other = accounts[queue[0]];
		queue.RemoveAt(0);
		bool bMeWhite = rnd.Next(2) == 0;
		Game g = Pair(bMeWhite ? me : other, bMeWhite ? other : me, false);
		return new Txt().Scene(1, 1, g.Id).ToString();
	}

	string PrivateMatch(Account me, int peer)
	{
		queue.Remove(me.RID);
		int want;
		Account other;
		if (wantPrivate.TryGetValue(peer, out want) && want == me.RID && online.ContainsKey(peer) && accounts.TryGetValue(peer, out other)) {
			wantPrivate.Remove(peer);
			Game g = me.RID < peer ? Pair(me, other, true) : Pair(other, me, true);
			return new Txt().Scene(1, 1, g.Id).ToString();
		}
		wantPrivate[me.RID] = peer;
		return new Txt().Scene(1, 0).ToString();
	}

	Game NewGame(Account w, Account b, bool bPrivate)
	{
		Game g = new Game { Id = nextGame++, White = w.RID, Black = b.RID, Private = bPrivate, Time = Now() };
		games[g.Id] = g;
		foreach (Account a in new Account[] { w, b }) {
			if (a.PeerRid != 0 && a.PeerRid != w.RID && a.PeerRid != b.RID)
				LeftNotice(a);		// the former opponent loses its partner
			a.PeerRid = a == w ? b.RID : w.RID;
			a.CurGame = g.Id;
		}
		return g;
	}

	Game Pair(Account w, Account b, bool bPrivate)
	{
		Game g = NewGame(w, b, bPrivate);
		foreach (Account a in new Account[] { w, b }) {
			Session s;
			if (online.TryGetValue(a.RID, out s))
				s.Push(PUSH_MATCHED, x => x.Int(g.Id).Int(w.RID).Int(w.RP).Int(w.LC).Str(w.Name)
					.Int(b.RID).Int(b.RP).Int(b.LC).Str(b.Name).Str(w.LOC).Str(b.LOC).Int(bPrivate ? 1 : 0));
		}
		Console.WriteLine("game {0}: white {1} black {2}{3}", g.Id, w.RID, b.RID, bPrivate ? " (private)" : "");
		return g;
	}

	/// <summary>Tells a's opponent (if it is still paired with a and online) that a has gone.</summary>
	void LeftNotice(Account a)
	{
		Account p;
		Session s;
		if (!accounts.TryGetValue(a.PeerRid, out p) || p.PeerRid != a.RID || !online.TryGetValue(p.RID, out s))
			return;
		Game g;
		int gid = games.TryGetValue(a.CurGame, out g) && !g.Result.HasValue ? g.Id : 0;
		s.Push(PUSH_OPPONENT_LEFT, x => x.Int(a.RID).Int(gid));
	}

	public void Relay(Session from, Writer w)
	{
		lock (lk) {
			Account me, p;
			Session s;
			if (accounts.TryGetValue(from.RID, out me) && accounts.TryGetValue(me.PeerRid, out p) && p.PeerRid == me.RID
					&& online.TryGetValue(p.RID, out s))
				s.Send(w);
		}
	}

	public void OnLeave(Session s)
	{
		lock (lk) {
			if (s.RID == 0 || !online.ContainsKey(s.RID) || online[s.RID] != s)
				return;
			online.Remove(s.RID);
			queue.Remove(s.RID);
			wantPrivate.Remove(s.RID);
			LeftNotice(accounts[s.RID]);
		}
		Console.WriteLine("[{0}] left", s.RID);
	}

	//------------------------------------------------ games and results

	string GameRecord(int gid, int side, string rec, int leftTime)
	{
		Game g;
		if (!games.TryGetValue(gid, out g))
			return Bad();
		g.Log.Append(rec);
		if (side != 0) g.LT1 = leftTime; else g.LT2 = leftTime;
		return new Txt().Scene(1, g.Moves).ToString();
	}

	string GameResult(Account me, int gid, int result, int how)
	{
		Game g;
		if (games.TryGetValue(gid, out g) && !g.Result.HasValue && (me.RID == g.White || me.RID == g.Black)) {
			g.Result = result;
			g.How = how;
			g.Time = Now();
			if (g.Ranked) {
				Account w = accounts[g.White], b = accounts[g.Black];
				double expect = 1 / (1 + Math.Pow(10, (b.RP - w.RP) / 400.0));
				int d = (int)Math.Round(K_ELO * ((result + 1) / 2.0 - expect));
				w.RP = Math.Max(0, w.RP + d);
				b.RP = Math.Max(0, b.RP - d);
				if (result == 0) {
					w.Draw++;
					b.Draw++;
				} else {
					Account win = result > 0 ? w : b, lose = result > 0 ? b : w;
					win.Win++;
					lose.Lose++;
					lose.LC = 0;
					if (++win.LC >= 3) {
						win.LC = 0;
						win.Victory++;
					}
				}
			}
		}
		return AccountText(me);
	}

	string CurrentGame(Account me, int gid)
	{
		Game g;
		if (!games.TryGetValue(gid != 0 ? gid : me.CurGame, out g))
			return new Txt().Scene(1, 0, 0, 0, 0).ToString();
		bool bRun = !g.Result.HasValue;
		Txt t = new Txt().Scene(1, g.Id, bRun ? 3 : 0, g.White, g.Black);
		if (bRun)
			t.Scene(49, g.Id, g.Moves, g.LT1, g.LT2).Line(g.Log.ToString());
		return t.ToString();
	}

	string MatchRecord(int ridW, int ridB)
	{
		Account w, b;
		if (!accounts.TryGetValue(ridW, out w) || !accounts.TryGetValue(ridB, out b))
			return Bad();
		Game old;
		bool bPrivate = games.TryGetValue(w.CurGame, out old) && old.Private;
		Game g = NewGame(w, b, bPrivate);
		int[] r = VsRecord(ridW, ridB);
		return new Txt().Scene(1, ridW, ridB, g.Id, r[0], r[1], r[2]).ToString();
	}

	/// <summary>a's ranked Win, Draw, Lose against b.</summary>
	int[] VsRecord(int a, int b)
	{
		int[] r = new int[3];
		foreach (Game g in games.Values)
			if (g.Ranked && (g.White == a && g.Black == b || g.White == b && g.Black == a)) {
				int res = g.White == a ? g.Result.Value : -g.Result.Value;
				r[res > 0 ? 0 : res == 0 ? 1 : 2]++;
			}
		return r;
	}

	//------------------------------------------------ records, replay, ranking

	string RecordList(int type, int page, int nid, int rf)
	{
		Account who;
		Txt t = new Txt();
		if (!accounts.TryGetValue(nid, out who))		// nobody: an empty header (no games, no name, no nation)
			return (rf == 0 ? t.Scene(2).Line("").Line("") : t).Scene(1, nid, type, 1, 1).ToString();
		if (rf == 0)		// no picture URLs here: the imgURL line is left out (csTextFile reads null)
			t.Scene(2, who.Win, who.Draw, who.Lose).Line(who.Name).Line(who.LOC);
		IEnumerable<Game> list = games.Values.Where(g => g.Ranked);
		if (type == 0)
			list = list.Where(g => g.White == nid || g.Black == nid);
		else if (type == 1)
			list = games.Values.Where(g => g.Result.HasValue && who.Favorites.Contains(g.Id));
		List<Game> all = list.OrderByDescending(g => g.Id).ToList();
		int total = Math.Max(1, (all.Count + PAGE - 1) / PAGE);
		page = Math.Min(Math.Max(page, 1), total);
		t.Scene(1, nid, type, page, total);
		foreach (Game g in all.Skip((page - 1) * PAGE).Take(PAGE)) {
			bool bBlack = g.Black == nid;
			int me = bBlack ? g.Black : g.White, opp = bBlack ? g.White : g.Black;
			int res = g.Result.Value > 1 ? 0 : (bBlack ? -g.Result.Value : g.Result.Value);
			int[] r = VsRecord(me, opp);
			Account o = accounts[opp];
			t.Scene(10, g.Id, g.Time, bBlack ? 1 : 0, opp, res, g.Moves, r[0], r[1], r[2], g.How).Line(o.Name).Line(o.LOC);
		}
		return t.ToString();
	}

	string Replay(Account me, int gid)
	{
		Game g;
		if (!games.TryGetValue(gid, out g))
			return Bad();
		if (me.RID != g.White && me.RID != g.Black)
			me.Favorites.Add(g.Id);
		int res = g.Result.HasValue && g.Result.Value <= 1 ? g.Result.Value : 0;
		Txt t = new Txt().Scene(1, g.Id, g.White, g.Black).Scene(3, g.LT1, g.LT2, res, g.How).Line(g.Log.ToString()).Scene(2);
		foreach (int rid in new int[] { g.White, g.Black })
			t.Scene(20, rid, accounts[rid].RP).Line(accounts[rid].Name).Line(accounts[rid].LOC);
		return t.ToString();
	}

	/// <summary>Players with a ranked game, best first; at a new quarter each keeps its rank as last season's.</summary>
	List<Account> Ranking()
	{
		List<Account> r = accounts.Values.Where(a => a.Win + a.Draw + a.Lose > 0)
			.OrderByDescending(a => a.RP).ThenByDescending(a => a.Win).ThenBy(a => a.RID).ToList();
		if (season != Season()) {
			season = Season();
			foreach (Account a in accounts.Values)
				a.LastSeasonRank = r.IndexOf(a) + 1;
		}
		return r;
	}

	string RankingText(Account me, int from, int count)
	{
		List<Account> r = Ranking();
		Txt t = new Txt().Scene(11, r.IndexOf(me) + 1, me.LastSeasonRank);
		for (int i = Math.Max(0, from); i < r.Count && i < from + count; i++)
			t.Scene(12, i + 1, r[i].RP, r[i].Victory, r[i].RID, r[i].Win, r[i].Draw, r[i].Lose, r[i].LastSeasonRank)
				.Line(r[i].LOC).Line(r[i].Name);
		return t.ToString();
	}
}
