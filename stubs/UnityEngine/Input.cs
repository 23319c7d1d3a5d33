// Stands in for the engine's Input (mouse, touches, keys), Touch and the on-screen TouchScreenKeyboard; the host types taps and text.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Home = 278, End, PageUp, PageDown,
		Menu = 319, Mouse0 = 323, Mouse1, Mouse2
	}

	public static class Input
	{
		// What the host typed, one step per frame: a mouse press/move/release at a screen point, or a key.
		class Step { public int kind; public Vector3 pos; public KeyCode key; }	// kind 0 press, 1 move, 2 release, 3 key
		static readonly Queue<Step> steps = new Queue<Step>();
		static readonly object sync = new object();
		static int frame = int.MinValue;
		static bool button, buttonDown, buttonUp;
		static KeyCode keyDown = KeyCode.None;
		static Vector3 m_mousePosition;
		static Input() { Engine.OnReset += ResetState; }

		/// <summary>Host: a user's tap at a screen point (pixels, origin bottom left): press on the next frame, release on the one after.</summary>
		public static void SimulateTap(Vector2 screenPos) { SimulatePress(screenPos); SimulateRelease(screenPos); }
		/// <summary>Host: press (one frame), then moves (one frame each), then release: a drag.</summary>
		public static void SimulatePress(Vector2 screenPos) { Add(0, screenPos, KeyCode.None); }
		public static void SimulateMove(Vector2 screenPos) { Add(1, screenPos, KeyCode.None); }
		public static void SimulateRelease(Vector2 screenPos) { Add(2, screenPos, KeyCode.None); }
		/// <summary>Host: a key pressed down for one frame (e.g. KeyCode.Escape, the device's back key).</summary>
		public static void SimulateKey(KeyCode key) { Add(3, Vector3.zero, key); }
		/// <summary>Host: steps typed but not yet seen by the scripts (the host waits for 0 before reading the screen).</summary>
		public static int pendingSteps { get { lock (sync) return steps.Count; } }
		/// <summary>Host: forget typed steps and the button state (e.g. after a reset).</summary>
		public static void ResetState()
		{
			lock (sync) { steps.Clear(); button = buttonDown = buttonUp = false; keyDown = KeyCode.None; frame = int.MinValue; }
		}

		static void Add(int kind, Vector3 pos, KeyCode key)
		{
			lock (sync) steps.Enqueue(new Step { kind = kind, pos = pos, key = key });
		}

		// The state of a frame is made on the first read in that frame.
		static void Advance()
		{
			int f = Time.frameCount;
			if (f == frame) return;
			frame = f;
			lock (sync)
			{
				buttonDown = buttonUp = false;
				keyDown = KeyCode.None;
				if (steps.Count == 0) return;
				Step s = steps.Dequeue();
				switch (s.kind)
				{
					case 0: m_mousePosition = s.pos; buttonDown = !button; button = true; break;
					case 1: m_mousePosition = s.pos; break;
					case 2: m_mousePosition = s.pos; buttonUp = button; button = false; break;
					case 3: keyDown = s.key; break;
				}
			}
		}

		public static Vector3 mousePosition { get { Advance(); return m_mousePosition; } }
		public static bool GetMouseButton(int b) { Advance(); return b == 0 && button; }
		public static bool GetMouseButtonDown(int b) { Advance(); return b == 0 && buttonDown; }
		public static bool GetMouseButtonUp(int b) { Advance(); return b == 0 && buttonUp; }
		// Fire1 is the left button, as in the engine's default input settings.
		public static bool GetButtonDown(string name) { return name == "Fire1" && GetMouseButtonDown(0); }
		public static bool GetKeyDown(KeyCode k) { Advance(); return keyDown == k || (k == KeyCode.Mouse0 && buttonDown); }
		public static bool GetKey(KeyCode k) { Advance(); return keyDown == k || (k == KeyCode.Mouse0 && button); }
		public static bool anyKeyDown { get { Advance(); return keyDown != KeyCode.None || buttonDown; } }

		// Taps come as mouse events (the engine's mouse simulation); no separate touches.
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
	}

	public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

	public class TouchScreenKeyboard
	{
		string m_text;
		bool m_active, m_done, m_canceled;
		int closeFrame = int.MaxValue, closeKind;
		public TouchScreenKeyboardType type;
		public bool multiline, secure;
		public string placeholder;

		/// <summary>Host: the keyboard opened last, while it is active (null otherwise).</summary>
		public static TouchScreenKeyboard current { get { return last != null && last.active ? last : null; } }
		static TouchScreenKeyboard last;
		static TouchScreenKeyboard() { Engine.OnReset += () => last = null; }
		public static bool hideInput;
		public static bool isSupported { get { return true; } }
		public static bool visible { get { return current != null; } }

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type = TouchScreenKeyboardType.Default, bool autocorrection = true,
			bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "")
		{
			TouchScreenKeyboard k = new TouchScreenKeyboard();
			k.m_text = text ?? string.Empty;
			k.type = type; k.multiline = multiline; k.secure = secure; k.placeholder = textPlaceholder;
			k.m_active = true;
			if (last != null && last != k) last.m_active = false;
			last = k;
			return k;
		}

		/// <summary>Host: the user types text (replacing what is there; a number pad has digits only); with submit the Done key follows a frame later (the scripts see the text while active first).</summary>
		public void HostType(string text, bool submit)
		{
			m_text = text ?? string.Empty;
			if (type == TouchScreenKeyboardType.NumberPad) m_text = new string(Array.FindAll(m_text.ToCharArray(), char.IsAsciiDigit));
			if (submit) { closeKind = 1; closeFrame = Time.frameCount + 2; }
		}
		/// <summary>Host: the user closes the keyboard with Back/Cancel (seen from the next frame; done too, as the engine reports it).</summary>
		public void HostCancel() { closeKind = 2; closeFrame = Time.frameCount + 1; }

		void Advance()
		{
			if (m_active && Time.frameCount >= closeFrame)
			{
				m_active = false;
				m_done = true;
				m_canceled = closeKind == 2;
			}
		}

		public string text { get { Advance(); return m_text; } set { m_text = value ?? string.Empty; } }
		public bool active { get { Advance(); return m_active; } set { Advance(); m_active = value; } }
		public bool done { get { Advance(); return m_done; } }
		public bool wasCanceled { get { Advance(); return m_canceled; } }
	}
}
