using UnityEngine;

/// <summary>
/// Plays voice received from the opponent (VoiceMessage.pcm: 16-bit little-endian mono samples at
/// FREQUENCY) on a new object with an AudioSource; the object goes when the clip has played.
/// Nothing plays while the voice option (csOption.bChat) is off.
/// </summary>
public class csVoice
{
	public const int FREQUENCY = 8000;

	public static GameObject Create(byte[] pcm)
	{
		if (!csOption.bChat || pcm == null || pcm.Length < 2)
			return null;

		int nSamples = pcm.Length / 2;
		float[] data = new float[nSamples];
		for (int i = 0; i < nSamples; i++)
			data[i] = (short)(pcm[i * 2] | (pcm[i * 2 + 1] << 8)) / 32768f;

		AudioClip clip = AudioClip.Create("voice", nSamples, 1, FREQUENCY, false, false);
		clip.SetData(data, 0);

		GameObject goVoice = new GameObject("csVoice");
		AudioSource source = goVoice.AddComponent<AudioSource>();
		source.clip = clip;
		source.Play();
		Object.Destroy(goVoice, (float)nSamples / FREQUENCY + 0.1f);
		return goVoice;
	}
}
