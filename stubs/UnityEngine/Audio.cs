// Stands in for the engine's audio (AudioSource, AudioClip, AudioListener): keeps clips and play state on the game clock, makes no sound.
using System;

namespace UnityEngine
{

	public class AudioClip : Object
	{
		// A placeholder clip (art not present) lasts one second.
		public int samples = 44100, channels = 1, frequency = 44100;
		float[] data;
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0; } }
		public bool isReadyToPlay { get { return true; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			AudioClip c = new AudioClip();
			c.name = name; c.samples = lengthSamples; c.channels = channels; c.frequency = frequency;
			c.data = new float[Math.Max(0, lengthSamples * channels)];
			return c;
		}
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return Create(name, lengthSamples, channels, frequency, false, stream);
		}
		public bool SetData(float[] d, int offsetSamples)
		{
			if (data == null) data = new float[samples * channels];
			int at = offsetSamples * channels;
			Array.Copy(d, 0, data, at, Math.Max(0, Math.Min(d.Length, data.Length - at)));
			return true;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1, minDistance = 1, maxDistance = 500;
		public bool loop, mute, playOnAwake = true;
		float tStart = -1, tPaused = -1;

		public void Play() { tStart = Time.time; tPaused = -1; }
		public void Play(ulong delay) { Play(); }
		// The one-shot clips played, in order (what a listener would have heard).
		public System.Collections.Generic.List<AudioClip> oneShots = new System.Collections.Generic.List<AudioClip>();
		public void PlayOneShot(AudioClip c) { oneShots.Add(c); }
		public void PlayOneShot(AudioClip c, float volumeScale) { oneShots.Add(c); }
		public void Stop() { tStart = -1; tPaused = -1; }

		float Elapsed { get { return tStart < 0 ? 0 : ((tPaused >= 0 ? tPaused : Time.time) - tStart) * Math.Abs(pitch); } }
		// Plays from Play() until the clip's length has passed (a looping clip until stopped).
		public bool isPlaying
		{
			get { return tStart >= 0 && tPaused < 0 && clip != null && (loop || Elapsed < clip.length); }
		}
		public float time
		{
			get { if (clip == null || tStart < 0) return 0; float l = clip.length, e = Elapsed; return loop && l > 0 ? e % l : Math.Min(e, l); }
			set { if (tStart >= 0) tStart = Time.time - value / Math.Max(Math.Abs(pitch), 1e-6f); }
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1;
		public static bool pause;
	}
}
