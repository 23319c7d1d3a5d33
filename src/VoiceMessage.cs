/// <summary>
/// Voice received from the opponent, queued by csNetwork in csGame.netVoice and played by csBoard
/// through csVoice. pcm is 16-bit little-endian mono samples.
/// </summary>
public class VoiceMessage
{
	public int rid;
	public byte[] pcm;

	public VoiceMessage(int rid, byte[] pcm)
	{
		this.rid = rid;
		this.pcm = pcm;
	}
}
