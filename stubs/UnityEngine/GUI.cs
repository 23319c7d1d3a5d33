// Stands in for the engine's immediate-mode GUI (GUI, GUIStyle, GUISkin, GUIContent, GUIUtility): draws nothing, answers host-typed presses.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class GUIContent
	{
		public string text = string.Empty, tooltip = string.Empty;
		public Texture image;
		public GUIContent() { }
		public GUIContent(string text) { this.text = text ?? string.Empty; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(string text, Texture image) { this.text = text ?? string.Empty; this.image = image; }
	}

	public class RectOffset
	{
		public int left, right, top, bottom;
		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
		public int horizontal { get { return left + right; } }
		public int vertical { get { return top + bottom; } }
	}

	public class GUIStyleState
	{
		public Color textColor = Color.black;
		public Texture2D background;
	}

	public class GUIStyle
	{
		public string name = string.Empty;
		public TextAnchor alignment;
		public int fontSize;
		public FontStyle fontStyle;
		public Font font;
		public bool wordWrap;
		public float fixedWidth, fixedHeight;
		public RectOffset margin = new RectOffset(), padding = new RectOffset();
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyle() { }

		// Text measure without a font: a character is half the font size wide, a line 1.2 font sizes high.
		float Size { get { return fontSize > 0 ? fontSize : 14; } }
		float LineHeight { get { return (float)Math.Ceiling(Size * 1.2f); } }
		public float CalcHeight(GUIContent c, float width)
		{
			if (fixedHeight > 0) return fixedHeight;
			int perLine = Math.Max(1, (int)((width - padding.horizontal) / (Size * 0.5f)));
			int n = 0;
			foreach (string l in (c.text ?? string.Empty).Split('\n'))
				n += wordWrap ? Math.Max(1, (l.Length + perLine - 1) / perLine) : 1;
			return n * LineHeight + padding.vertical;
		}
	}

	public class GUISkin : Object
	{
		readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>(StringComparer.OrdinalIgnoreCase);
		public Font font;
		public GUIStyle GetStyle(string name)
		{
			GUIStyle s;
			if (!styles.TryGetValue(name, out s))
			{
				s = new GUIStyle();
				s.name = name;
				s.wordWrap = name.Equals("box", StringComparison.OrdinalIgnoreCase) || name.Equals("label", StringComparison.OrdinalIgnoreCase);
				styles[name] = s;
			}
			return s;
		}
		public GUIStyle box { get { return GetStyle("box"); } set { styles["box"] = value; } }
		public GUIStyle button { get { return GetStyle("button"); } set { styles["button"] = value; } }
		public GUIStyle label { get { return GetStyle("label"); } set { styles["label"] = value; } }
		public GUIStyle textField { get { return GetStyle("textfield"); } set { styles["textfield"] = value; } }
		public GUIStyle verticalSlider { get { return GetStyle("verticalslider"); } set { styles["verticalslider"] = value; } }
	}

	public static class GUI
	{
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static Color color = Color.white, contentColor = Color.white, backgroundColor = Color.white;
		public static int depth;
		public static bool enabled = true, changed;
		static GUISkin m_skin;
		public static GUISkin skin { get { return m_skin ?? (m_skin = new GUISkin()); } set { m_skin = value; } }

		// Host side: presses typed for a button label, text typed for the next text field, and what the scripts drew.
		static readonly List<string> presses = new List<string>();
		static string typedText;
		static GUI()
		{
			Engine.OnReset += () =>
			{
				ClearPresses(); drawing.Clear(); drawFrame = int.MinValue;
				matrix = Matrix4x4.identity; color = contentColor = backgroundColor = Color.white; m_skin = null; enabled = true;
			};
		}
		static int drawFrame = int.MinValue;
		static List<string> drawing = new List<string>();

		/// <summary>Host: the user presses the GUI button with this label; the next GUI.Button drawn with it returns true (once).</summary>
		public static void PressButton(string label) { lock (presses) presses.Add(label ?? string.Empty); }
		/// <summary>Host: presses not yet answered by a GUI.Button.</summary>
		public static int pendingPresses { get { lock (presses) return presses.Count; } }
		public static void ClearPresses() { lock (presses) presses.Clear(); typedText = null; }
		/// <summary>Host: the user types into the GUI text field drawn next (it returns this text once).</summary>
		public static void TypeText(string text) { typedText = text; }
		/// <summary>Host: what GUI calls drew in the current (or, between frames, the last run) frame: "Button: Agree", "Label: ...".</summary>
		public static string[] drawnItems { get { return drawFrame == Time.frameCount ? drawing.ToArray() : new string[0]; } }

		static void Note(string item)
		{
			if (drawFrame != Time.frameCount) { drawing = new List<string>(); drawFrame = Time.frameCount; }
			if (!drawing.Contains(item)) drawing.Add(item);
		}

		public static bool Button(Rect r, string text)
		{
			Note("Button: " + text);
			if (!enabled) return false;
			lock (presses)
				return presses.Remove(text ?? string.Empty);
		}
		/// <summary>
		/// The style is ignored: nothing is drawn, and the press is matched on the text alone,
		/// exactly as in the plain overload.
		/// </summary>
		public static bool Button(Rect r, string text, GUIStyle style) { return Button(r, text); }
		public static bool Button(Rect r, GUIContent c) { return Button(r, c.text); }
		public static void Label(Rect r, string text) { Note("Label: " + text); }
		public static void Label(Rect r, string text, GUIStyle style) { Label(r, text); }
		public static void Label(Rect r, GUIContent c) { Label(r, c.text); }
		public static void Box(Rect r, string text) { if (!string.IsNullOrEmpty(text)) Note("Box: " + text); }
		public static void Box(Rect r, GUIContent c) { Box(r, c.text); }
		/// <summary>
		/// The body is empty, so a texture is neither drawn nor noted in drawnItems, unlike labels,
		/// boxes and buttons.
		/// </summary>
		public static void DrawTexture(Rect r, Texture t) { }
		public static string TextField(Rect r, string text)
		{
			Note("TextField: " + text);
			if (typedText == null) return text;
			string s = typedText; typedText = null; changed = true;
			return s;
		}
		/// <summary>
		/// The position comes back unchanged, since no drag or wheel reaches the view here; the
		/// engine returns it moved by the user's scrolling.
		/// </summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scroll, Rect view) { return scroll; }
		public static void EndScrollView() { }
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivot)
		{
			GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.identity, Vector3.one) * Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0, 0, angle), Vector3.one)
				* Matrix4x4.TRS(-(Vector3)pivot, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}
}
