// Stands in for the engine's rendering side (renderers, materials, textures, text meshes, lights, particles, animations): keeps values, draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new Shader named after it, and each call makes a fresh one. Unity's
		/// Shader.Find returns null for a shader it does not know.
		/// </summary>
		public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Shader shader;
		public Vector2 mainTextureOffset;

		public Material() { }
		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : string.Empty; }
		public Material(Material source)
		{
			shader = source.shader; name = source.name;
			mainTextureOffset = source.mainTextureOffset;
			foreach (KeyValuePair<string, object> p in source.props) props[p.Key] = p.Value;
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		// A blank placeholder shader has the usual tint and main texture.
		public bool HasProperty(string p) { return props.ContainsKey(p) || p == "_Color" || p == "_MainTex"; }
		T Get<T>(string p, T def) { object o; return props.TryGetValue(p, out o) && o is T ? (T)o : def; }
		public void SetColor(string p, Color c) { props[p] = c; }
		public Color GetColor(string p) { return Get(p, Color.white); }
		public void SetFloat(string p, float f) { props[p] = f; }
		public float GetFloat(string p) { return Get(p, 0f); }
		public void SetTexture(string p, Texture t) { props[p] = t; }
		public Texture GetTexture(string p) { return Get<Texture>(p, null); }
	}

	public class Texture : Object
	{
		public int width, height;
	}
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture2D : Texture
	{
		public Texture2D() : this(2, 2) { }
		public Texture2D(int width, int height) { Resize(width, height); }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public bool Resize(int w, int h) { width = w; height = h; return true; }
		/// <summary>
		/// Empty body: nothing is uploaded. In Unity, Apply sends the texture's pixel changes to
		/// the GPU.
		/// </summary>
		public void Apply() { }
		// Reads the picture size from a PNG or JPEG header; the pixels stay blank (nothing is drawn).
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24) return false;
			if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
				return Resize(BE(data, 16, 4), BE(data, 20, 4));
			if (data[0] == 0xFF && data[1] == 0xD8)
				for (int i = 2; i + 9 < data.Length; )
				{
					if (data[i] != 0xFF) break;
					int m = data[i + 1];
					if (m >= 0xC0 && m <= 0xC3)
						return Resize(BE(data, i + 7, 2), BE(data, i + 5, 2));
					i += 2 + BE(data, i + 2, 2);
				}
			Resize(8, 8);
			return false;
		}
		static int BE(byte[] d, int at, int n) { int v = 0; for (int i = 0; i < n; i++) v = (v << 8) | d[at + i]; return v; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		/// <summary>Host: the mesh's bounds in local space (default a unit cube, as the engine's cube primitive).</summary>
		public Bounds localBounds = new Bounds(Vector3.zero, Vector3.one);
		Material[] shared = new Material[0];
		int instancedFor = int.MinValue;	// instance id: a clone copies the field, so it makes its own instances again, as the engine's clones do

		public Material sharedMaterial
		{
			get { return shared.Length > 0 ? shared[0] : null; }
			set { if (shared.Length == 0) shared = new Material[1]; shared[0] = value; instancedFor = int.MinValue; }
		}
		public Material[] sharedMaterials { get { return (Material[])shared.Clone(); } set { shared = value != null ? (Material[])value.Clone() : new Material[0]; instancedFor = int.MinValue; } }

		// As the engine: the first read of material(s) gives this renderer its own copies.
		public Material material
		{
			get
			{
				if (shared.Length == 0) shared = new Material[] { new Material() };
				Instance();
				return shared[0];
			}
			set { sharedMaterial = value; instancedFor = GetInstanceID(); }
		}
		public Material[] materials { get { Instance(); return (Material[])shared.Clone(); } set { sharedMaterials = value; instancedFor = GetInstanceID(); } }
		void Instance()
		{
			if (instancedFor == GetInstanceID()) return;
			instancedFor = GetInstanceID();
			for (int i = 0; i < shared.Length; i++)
				if (shared[i] != null)
				{
					Material m = new Material(shared[i]);
					m.name = shared[i].name + " (Instance)";
					shared[i] = m;
				}
		}

		internal virtual Bounds LocalBounds { get { return localBounds; } }
		public Bounds bounds { get { return Physics.WorldBounds(transform, LocalBounds); } }
	}

	public class MeshRenderer : Renderer
	{
		// A text mesh's size follows its text.
		internal override Bounds LocalBounds
		{
			get { TextMesh tm = GetComponent<TextMesh>(); return tm != null ? tm.LocalBounds : localBounds; }
		}
	}
	public class SkinnedMeshRenderer : Renderer { }

	public class Font : Object
	{
		public Material material;
		public int fontSize;
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color = Color.white;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor anchor = TextAnchor.UpperLeft;
		public float characterSize = 1;
		public TextAlignment alignment;
		public Font font;
		public bool richText = true;

		// Measure without glyphs: a character is half as wide as a line is high (0.1 unit per font size point).
		internal Bounds LocalBounds
		{
			get
			{
				string[] lines = (text ?? string.Empty).Split('\n');
				int w = 0;
				foreach (string l in lines) w = Math.Max(w, l.Length);
				float lh = characterSize * 0.1f * (fontSize > 0 ? fontSize : 13);
				Vector3 size = new Vector3(w * lh * 0.5f, lines.Length * lh, 0);
				int a = (int)anchor;
				Vector3 c = new Vector3((1 - a % 3) * size.x * 0.5f, (a / 3 - 1) * size.y * 0.5f, 0);
				return new Bounds(c, size);
			}
		}
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public int cullingMask = -1;
	}

	public class ParticleSystem : Component
	{
		public float duration = 5, startLifetime = 5, emissionRate = 10;
		public bool loop = true, playOnAwake = true, enableEmission = true;
		public int maxParticles = 1000;
		float tStart = -1, tStop = -1;

		// A system that plays on awake counts as started when it is first looked at.
		void Awake() { if (tStart < 0 && tStop < 0 && playOnAwake) tStart = Time.time; }
		public void Play() { Awake(); if (!isPlaying) { tStart = Time.time; tStop = -1; } }
		public void Stop() { Awake(); if (tStop < 0) tStop = Time.time; }
		public bool isPlaying { get { Awake(); return tStart >= 0 && tStop < 0 && (loop || Time.time - tStart < duration); } }

		// Live particles: those emitted at the emission rate within their lifetime.
		public int particleCount
		{
			get
			{
				Awake();
				float now = Time.time, n = 0;
				if (tStart >= 0 && enableEmission)
				{
					float end = tStop >= 0 ? tStop : now;
					if (!loop) end = Math.Min(end, tStart + duration);
					float from = Math.Max(tStart, now - startLifetime);
					if (end > from) n = (end - from) * emissionRate;
				}
				return Math.Min(maxParticles, (int)n);
			}
		}
	}

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object
	{
		public float length = 1, frameRate = 30;
		public WrapMode wrapMode;
	}

	public class AnimationState
	{
		internal Animation owner;
		public string name;
		public AnimationClip clip;
		public WrapMode wrapMode;
		public float weight = 1;
		public int layer;
		float m_speed = 1, m_time, m_stamp;
		bool m_enabled;

		public float length { get { return clip != null ? clip.length : 0; } }
		internal AnimationState CopyFor(Animation a)
		{
			AnimationState s = (AnimationState)MemberwiseClone();
			s.owner = a;
			return s;
		}
		// Time runs with the game clock while the state plays; a non-looping state stops (and rewinds) at its end.
		void Settle()
		{
			if (!m_enabled) return;
			float now = Time.time, t = m_time + (now - m_stamp) * m_speed;
			m_time = t; m_stamp = now;
			WrapMode w = wrapMode;
			if (w == WrapMode.Loop || w == WrapMode.PingPong) return;
			if (w == WrapMode.ClampForever) { m_time = Mathf.Clamp(t, 0, length); return; }
			if (t > length || t < 0) { m_enabled = false; m_time = 0; }
		}
		public float time { get { Settle(); return m_time; } set { Settle(); m_time = value; } }
		public float normalizedTime { get { return length > 0 ? time / length : 0; } set { time = value * length; } }
		public float speed { get { return m_speed; } set { Settle(); m_speed = value; } }
		public float normalizedSpeed { get { return length > 0 ? speed / length : 0; } set { speed = value * length; } }
		public bool enabled
		{
			get { Settle(); return m_enabled; }
			set { Settle(); m_enabled = value; m_stamp = Time.time; }
		}
	}

	public class Animation : Behaviour, System.Collections.IEnumerable
	{
		List<AnimationState> m_states = new List<AnimationState>();
		public AnimationClip clip;
		// A clone shares its original's states until it first uses them; then it gets its own.
		List<AnimationState> states
		{
			get
			{
				if (m_states.Count > 0 && (object)m_states[0].owner != this) m_states = m_states.ConvertAll(x => x.CopyFor(this));
				return m_states;
			}
		}
		public bool playAutomatically = true;
		public WrapMode wrapMode;

		public void AddClip(AnimationClip c, string name)
		{
			AnimationState s = states.Find(x => x.name == name);
			if (s == null) { s = new AnimationState(); s.name = name; s.owner = this; states.Add(s); }
			s.clip = c;
			s.wrapMode = c.wrapMode != WrapMode.Default ? c.wrapMode : wrapMode;
			if (clip == null) clip = c;
		}
		public AnimationClip GetClip(string name) { AnimationState s = states.Find(x => x.name == name); return s != null ? s.clip : null; }

		// A state asked for by name that was not given a clip gets a one-second placeholder clip.
		public AnimationState this[string name]
		{
			// This stub makes a placeholder state for an unknown name. Unity's indexer returns
			// null when the Animation has no state of that name.
			get
			{
				AnimationState s = states.Find(x => x.name == name);
				if (s == null)
				{
					AnimationClip c = new AnimationClip();
					c.name = name;
					AddClip(c, name);
					s = states.Find(x => x.name == name);
				}
				return s;
			}
		}
		public System.Collections.IEnumerator GetEnumerator() { return states.GetEnumerator(); }

		public bool isPlaying { get { return states.Exists(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = states.Find(x => x.name == name); return s != null && s.enabled; }
		public bool Play() { return clip != null && Play(clip.name); }
		/// <summary>
		/// This always returns true, because an unknown name gets a placeholder state through the
		/// indexer. Unity returns false when no state of that name exists.
		/// </summary>
		public bool Play(string name)
		{
			AnimationState p = this[name];
			// Every other enabled state is stopped and rewound, whatever its layer. Unity's
			// default play mode stops only the states in the same layer as the played one.
			foreach (AnimationState s in states)
				if (s != p && s.enabled) { s.enabled = false; s.time = 0; }
			p.enabled = true;
			return true;
		}
		public void CrossFade(string name) { Play(name); }
		/// <summary>
		/// The fade length is ignored and the switch happens at once, as in Play. Unity blends the
		/// weights over the fade time, which is 0.3 seconds by default.
		/// </summary>
		public void CrossFade(string name, float fade) { Play(name); }
		public void Blend(string name) { this[name].enabled = true; }
		/// <summary>
		/// The weight is set at once. Unity fades the state's weight toward the target over a fade
		/// length.
		/// </summary>
		public void Blend(string name, float weight) { AnimationState s = this[name]; s.weight = weight; s.enabled = true; }
		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0; } }
		public void Stop(string name) { AnimationState s = this[name]; s.enabled = false; s.time = 0; }
	}
}
