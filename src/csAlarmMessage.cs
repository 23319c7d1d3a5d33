/*
 * Holds a message text and an audio clip for queued alarm notices.
 */
using UnityEngine;

public class csAlarmMessage
{
	public string strMessage;
	public AudioClip clip;

	public csAlarmMessage(string strMessage, AudioClip clip)
	{
		this.strMessage = strMessage;
		this.clip = clip;
	}
}
