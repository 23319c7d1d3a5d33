/*
 * Receives Google Play Games real-time room events for one match attempt, kept in a single static
 * instance. The create and accept entry points first leave a connected room and defer building the
 * new instance until OnLeftRoom. Room callbacks reset csGame.MainJob and queue a handshake job or
 * a clear job. Once connected, the players exchange RID and server ID through SendGameData and
 * OnRealTimeMessageReceived, which sets the opponent and the match server.
 */
using System.IO;
using System;
using UnityEngine;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames;

public class csRealTimeManager
	: RealTimeMultiplayerListener
{
	private static csRealTimeManager sInstance = null;

	public static csRealTimeManager Instance { get { return sInstance; } }

	public string myParticipantId = string.Empty;
	public string strWaitingFor = string.Empty;
	public string strAcceptingInvitationID = string.Empty;

	private delegate void OnLeaveRooom();
	private OnLeaveRooom cbLeaveRoom;

	public float mRoomSetupProgress = 0;
	public int ridMatchOpponent = 0;
	public int indexMatchServer = 0;
	public bool bInvitation = false;

	//-------------------------------------

	public static void CreateWithInvitationScreen()
	{
		// Creation is wrapped in a delegate so it can run at once or after the old room is left.
		OnLeaveRooom cb = new OnLeaveRooom(() => {
			sInstance = new csRealTimeManager();
			// Requests exactly one opponent with variant 0.
			PlayGamesPlatform.Instance.RealTime.CreateWithInvitationScreen(1, 1, 0, sInstance);
		});

		if (sInstance != null && PlayGamesPlatform.Instance.RealTime.IsRoomConnected())
		{
			PlayGamesPlatform.Instance.RealTime.LeaveRoom();
			// The old instance runs this delegate in OnLeftRoom after clearing sInstance, so the
			// new instance replaces it.
			sInstance.cbLeaveRoom = cb;
		} else
			cb();
	}

	public static void AcceptFromInbox()
	{
		OnLeaveRooom cb = new OnLeaveRooom(() => {
			sInstance = new csRealTimeManager();
			sInstance.bInvitation = true;
			PlayGamesPlatform.Instance.RealTime.AcceptFromInbox(sInstance);
		});

		if (sInstance != null && PlayGamesPlatform.Instance.RealTime.IsRoomConnected())
		{
			PlayGamesPlatform.Instance.RealTime.LeaveRoom();
			sInstance.cbLeaveRoom = cb;
		} else
			cb();
	}

	/// <summary>
	/// Unlike the other entry points, this one does not leave a connected room first.
	/// </summary>
	public static void AcceptInvitation(string invitationId)
	{
		sInstance = new csRealTimeManager();
		sInstance.bInvitation = true;
		sInstance.strAcceptingInvitationID = invitationId;
		PlayGamesPlatform.Instance.RealTime.AcceptInvitation(invitationId, sInstance);
	}

	public void CleanUp()
	{
		mRoomSetupProgress = 0;
		ridMatchOpponent = 0;

		if (PlayGamesPlatform.Instance != null && PlayGamesPlatform.Instance.RealTime.IsRoomConnected())
		{
			PlayGamesPlatform.Instance.RealTime.LeaveRoom();
		}

		sInstance = null;
	}

	//-------------------------------------

	public void OnRoomConnected(bool success)
	{
		// Drops pending jobs and the job block so the handshake or clear job runs next.
		csGame.MainJob.Clear();
		csGame.tmJobBlock = 0;

		if (success)
		{
			myParticipantId = PlayGamesPlatform.Instance.RealTime.GetSelf().ParticipantId;
			// Only the side that did not accept an invitation gets the "accepted" notice.
			if (!bInvitation)
				csGame.ShortMsgQue.Enqueue(new csAlarmMessage(csText.get(csText.Type.GP_MATCH_ACCEPTED), csGame.theGame.sndAccepted));

			csGame.MainJob.Enqueue(csGame.JOB.MULTIPLAYER_HANDSHAKE);
		} else
		{
			csGame.MainJob.Enqueue(csGame.JOB.CLEAR);

			// The "declined" notice is shown only if setup progress had been reported.
			if (mRoomSetupProgress != 0)
				csGame.ShortMsgQue.Enqueue(new csAlarmMessage(csText.get(csText.Type.GP_MATCH_DECLINED), csGame.theGame.sndDeclined));
			mRoomSetupProgress = 0;
			ridMatchOpponent = 0;
			sInstance = null;
		}
	}

	public void OnLeftRoom()
	{
		sInstance = null;
		if (cbLeaveRoom != null)
			cbLeaveRoom();
	}

	public void OnPeersConnected(string[] peers)
	{

	}

	public void OnPeersDisconnected(string[] peers)
	{
	}

	public void OnParticipantLeft(Participant participant)
	{
	}

	public void OnRoomSetupProgress(float percent)
	{
		// The wait dialog is created on the UI thread when progress is first reported.
		if (mRoomSetupProgress == 0)
		{
			csGame.theGame.RunOnUIThread(() => {
				csGame.theGame.CreateDialog(csGame.DLG_TYPE.DLG_WAIT4RESPONSE, null);
			});
		}
		mRoomSetupProgress = percent;
	}

	private Participant GetParticipant(string participantId)
	{
		return PlayGamesPlatform.Instance.RealTime.GetParticipant(participantId);
	}

	public void SendGameData(string peer = null)
	{
		// The payload is the local RID followed by the server ID, sent unreliably to everyone or
		// to one peer.
		MemoryStream memoryStream = new MemoryStream();

        BinaryWriter writer = new BinaryWriter(memoryStream);
		writer.Write(csGame.my.RID);
		writer.Write(csGame.nServerID);

		writer.Flush();

		if (peer == null)
			PlayGamesPlatform.Instance.RealTime.SendMessageToAll(false, memoryStream.ToArray());
		else
			PlayGamesPlatform.Instance.RealTime.SendMessage(false, peer, memoryStream.ToArray());
	}

	public void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data)
	{
		// Only the first message from another participant is used; ridMatchOpponent stays set
		// until CleanUp or a failed connection resets it.
		if (senderId != myParticipantId && ridMatchOpponent == 0)
		{
			ridMatchOpponent = BitConverter.ToInt32(data, 0);
			if (data.Length > 4)
			{
				if (ridMatchOpponent < csGame.my.RID)
					indexMatchServer = BitConverter.ToInt32(data, 4);
				else
					indexMatchServer = csGame.nServerID;
			}

			csGame.MainJob.Clear();
			csGame.tmJobBlock = 0;

			csGame.MainJob.Enqueue(csGame.JOB.MULTIPLAYER_HANDSHAKE);
		}
	}
}
