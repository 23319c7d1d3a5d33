// Stands in for the Play Games plug-in: sign-in, invitations, a two-player real-time room with one peer (a setting), achievements.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames.BasicApi
{
	public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public interface RealTimeMultiplayerListener
	{
		void OnRoomSetupProgress(float percent);
		void OnRoomConnected(bool success);
		void OnLeftRoom();
		void OnParticipantLeft(Participant participant);
		void OnPeersConnected(string[] participantIds);
		void OnPeersDisconnected(string[] participantIds);
		void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data);
	}

	public class Player
	{
		public string id, userName;
	}

	public class Participant
	{
		public enum ParticipantStatus { NotInvitedYet, Invited, Joined, Declined, Left, Finished, Unresponsive, Unknown }
		public string ParticipantId { get; internal set; }
		public string DisplayName { get; internal set; }
		public ParticipantStatus Status { get; internal set; }
		public Player Player { get; internal set; }
		public bool IsConnectedToRoom { get; internal set; }
		/// <summary>
		/// Always false in this stub, even for a room opened by CreateQuickGame; the plug-in
		/// reports whether the participant came from auto-matching.
		/// </summary>
		public bool IsAutomatch { get { return false; } }
		public override string ToString() { return "[Participant " + ParticipantId + " " + DisplayName + "]"; }
	}

	public class Invitation
	{
		public enum InvType { RealTime, TurnBased, Unknown }
		public InvType InvitationType { get; internal set; }
		public string InvitationId { get; internal set; }
		public Participant Inviter { get; internal set; }
		public int Variant { get; internal set; }
	}

	// The real-time room: the local player and the peer named by PlayGamesPlatform.PeerRID.
	public class RealTimeMultiplayerClient
	{
		RealTimeMultiplayerListener listener;
		bool connected, peerAnswered;
		int room;
		internal Participant self, peer;

		Participant Make(string pid, string name, string playerId)
		{
			Participant p = new Participant();
			p.ParticipantId = pid; p.DisplayName = name; p.Status = Participant.ParticipantStatus.Joined; p.IsConnectedToRoom = true;
			p.Player = new Player() { id = playerId, userName = name };
			return p;
		}

		// Inviting (or taking an invitation from the inbox) opens a room with the peer; without a peer the screen is closed and the room fails.
		void Open(RealTimeMultiplayerListener l)
		{
			LeaveQuietly();
			listener = l;
			int r = ++room;
			peerAnswered = false;
			self = Make("p_self", PlayGamesPlatform.LocalPlayerName, PlayGamesPlatform.LocalPlayerId);
			if (PlayGamesPlatform.PeerRID == 0)
			{
				PlayGamesHelperObject.RunLater(1, () => { if (r == room) l.OnRoomConnected(false); });
				return;
			}
			peer = Make("p_peer", "Player " + PlayGamesPlatform.PeerRID, "peer-" + PlayGamesPlatform.PeerRID);
			PlayGamesHelperObject.RunLater(1, () => { if (r == room) l.OnRoomSetupProgress(20); });
			PlayGamesHelperObject.RunLater(2, () => { if (r == room) l.OnRoomSetupProgress(60); });
			PlayGamesHelperObject.RunLater(3, () =>
			{
				if (r != room) return;
				connected = true;
				l.OnPeersConnected(new string[] { peer.ParticipantId });
				l.OnRoomConnected(true);
			});
		}
		void LeaveQuietly() { room++; connected = false; listener = null; }

		public void CreateWithInvitationScreen(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener l) { Open(l); }
		/// <summary>
		/// Opens the same room with the configured peer as an invitation would, and ignores the
		/// opponent counts and variant; the plug-in matches random opponents through the service.
		/// </summary>
		public void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener l) { Open(l); }
		public void AcceptFromInbox(RealTimeMultiplayerListener l) { Open(l); }
		public void AcceptInvitation(string invitationId, RealTimeMultiplayerListener l) { Open(l); }
		/// <summary>
		/// Does nothing here; the plug-in sends the decline to the service.
		/// </summary>
		public void DeclineInvitation(string invitationId) { }

		public void LeaveRoom()
		{
			RealTimeMultiplayerListener l = listener;
			bool was = connected || l != null;
			LeaveQuietly();
			if (was && l != null)
				PlayGamesHelperObject.RunLater(1, () => l.OnLeftRoom());
		}
		public bool IsRoomConnected() { return connected; }
		public Participant GetSelf() { return connected ? self : null; }
		public Participant GetParticipant(string id)
		{
			if (self != null && id == self.ParticipantId) return self;
			return peer != null && id == peer.ParticipantId ? peer : null;
		}
		public List<Participant> GetConnectedParticipants()
		{
			List<Participant> l = new List<Participant>();
			if (connected) { l.Add(self); l.Add(peer); }
			return l;
		}

		// The peer runs the same game: on our first message it sends its own (RID, then server id, 4 bytes each).
		public void SendMessageToAll(bool reliable, byte[] data) { Send(data); }
		public void SendMessage(bool reliable, string participantId, byte[] data) { if (peer != null && participantId == peer.ParticipantId) Send(data); }
		/// <summary>
		/// The payload and the reliable flag are ignored, so nothing is delivered. Only the first
		/// send after a room opens gets a reply, which is the fixed RID and server id, while the
		/// plug-in hands the data to the peer.
		/// </summary>
		void Send(byte[] data)
		{
			if (!connected || peerAnswered) return;
			peerAnswered = true;
			RealTimeMultiplayerListener l = listener;
			int r = room;
			MemoryStream ms = new MemoryStream();
			BinaryWriter w = new BinaryWriter(ms);
			w.Write(PlayGamesPlatform.PeerRID);
			w.Write(PlayGamesPlatform.PeerServerId);
			w.Flush();
			byte[] reply = ms.ToArray();
			string from = peer.ParticipantId;
			PlayGamesHelperObject.RunLater(1, () => { if (r == room && l != null) l.OnRealTimeMessageReceived(true, from, reply); });
		}
	}
}

namespace GooglePlayGames
{
	public class PlayGamesLocalUser : ILocalUser
	{
		internal bool m_auth;
		public string userName { get { return m_auth ? PlayGamesPlatform.LocalPlayerName : string.Empty; } }
		public string id { get { return m_auth ? PlayGamesPlatform.LocalPlayerId : string.Empty; } }
		public bool authenticated { get { return m_auth; } }
		public void Authenticate(Action<bool> callback) { PlayGamesPlatform.Instance.Authenticate(callback); }
	}

	public class PlayGamesPlatform : ISocialPlatform
	{
		/// <summary>Settings (host): the local player's Play Games id and name; the peer's RID (0 = nobody to play with) and server id.</summary>
		public static string LocalPlayerId = "gpg-" + Environment.MachineName;
		public static string LocalPlayerName = "Player";
		public static int PeerRID;
		public static int PeerServerId = 1;
		public static bool DebugLogEnabled;

		static PlayGamesPlatform sInstance;
		static PlayGamesPlatform() { Engine.OnReset += () => { sInstance = null; PlayGamesHelperObject.Clear(); }; }
		public static PlayGamesPlatform Instance { get { return sInstance ?? (sInstance = new PlayGamesPlatform()); } }
		public static PlayGamesPlatform Activate() { Social.Active = Instance; return Instance; }

		readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
		InvitationReceivedDelegate invitationDelegate;
		public readonly RealTimeMultiplayerClient RealTime = new RealTimeMultiplayerClient();

		public ILocalUser localUser { get { return user; } }
		// Sign-in succeeds (reported on a later frame, as the service answers asynchronously).
		public void Authenticate(Action<bool> callback)
		{
			PlayGamesHelperObject.RunLater(1, () => { user.m_auth = true; if (callback != null) callback(true); });
		}
		/// <summary>
		/// The silent flag is ignored, and sign-in always succeeds in this stub; with the plug-in
		/// it can fail, and a non-silent sign-in can show UI.
		/// </summary>
		public void Authenticate(Action<bool> callback, bool silent) { Authenticate(callback); }
		public void Authenticate(ILocalUser u, Action<bool> callback) { Authenticate(callback); }
		public bool IsAuthenticated() { return user.m_auth; }
		public void SignOut() { user.m_auth = false; RealTime.LeaveRoom(); }
		public string GetUserId() { return user.id; }
		public string GetUserDisplayName() { return user.userName; }

		public void RegisterInvitationDelegate(InvitationReceivedDelegate d) { invitationDelegate = d; }

		/// <summary>Host: an invitation from the peer arrives (accepted = the user accepted it from the notification).</summary>
		public static bool DeliverInvitation(bool accepted)
		{
			InvitationReceivedDelegate d = Instance.invitationDelegate;
			if (d == null || PeerRID == 0) return false;
			Invitation inv = new Invitation();
			inv.InvitationType = Invitation.InvType.RealTime;
			inv.InvitationId = "inv-" + PeerRID;
			inv.Inviter = new Participant() { ParticipantId = "p_peer", DisplayName = "Player " + PeerRID, Status = Participant.ParticipantStatus.Invited };
			d(inv, accepted);
			return true;
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (user.m_auth) Social.Record(achievementID, progress);
			if (callback != null) callback(user.m_auth);
		}
		/// <summary>
		/// Reports full progress whatever the step count, where the plug-in adds the steps to an
		/// incremental achievement.
		/// </summary>
		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback) { ReportProgress(achievementID, 100, callback); }
		// The signed-in player's achievements, from the service (on a later frame).
		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			IAchievement[] list = user.m_auth ? Social.Stored() : new IAchievement[0];
			if (callback != null) PlayGamesHelperObject.RunLater(1, () => callback(list));
		}
		public void ShowAchievementsUI() { Social.PrintAchievements("Play Games"); }
		/// <summary>
		/// Empty here; the plug-in shows the leaderboard screen.
		/// </summary>
		public void ShowLeaderboardUI() { }
	}

	// The plug-in's game-thread helper: runs queued calls in a later frame's Update.
	public class PlayGamesHelperObject : MonoBehaviour
	{
		static PlayGamesHelperObject instance;
		static readonly List<KeyValuePair<int, Action>> queue = new List<KeyValuePair<int, Action>>();
		static int frameNow;

		internal static void RunLater(int frames, Action a)
		{
			if (instance == null)
			{
				GameObject go = new GameObject("PlayGamesHelperObject");
				instance = go.AddComponent<PlayGamesHelperObject>();
				DontDestroyOnLoad(go);
			}
			lock (queue) queue.Add(new KeyValuePair<int, Action>(frameNow + frames, a));
		}
		public static void RunOnGameThread(Action a) { RunLater(1, a); }
		internal static void Clear() { lock (queue) queue.Clear(); instance = null; }

		void Update()
		{
			frameNow++;
			List<Action> due = new List<Action>();
			lock (queue)
			{
				for (int i = 0; i < queue.Count; i++)
					if (queue[i].Key <= frameNow) { due.Add(queue[i].Value); queue.RemoveAt(i--); }
			}
			foreach (Action a in due) a();
		}
	}
}
