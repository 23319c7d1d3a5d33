// Stands in for the system-font plug-in's text component (SysFontText): keeps text, sizes and colour; measures without glyphs.
using System;
using UnityEngine;

public class SysFontText : MonoBehaviour
{
	public string Text = string.Empty;
	public string AppleFontName = string.Empty, AndroidFontName = string.Empty;
	public int FontSize = 32;
	public bool IsBold, IsItalic, IsMultiLine = true;
	public int MaxWidthPixels = 2048, MaxHeightPixels = 2048;
	public Color FontColor = Color.white;
	public Vector2 Pivot = new Vector2(0.5f, 0.5f);
	/// <summary>World size of one text pixel (SetRescaler).</summary>
	public Vector3 sysFontScaler = Vector3.one;

	int widthPixels, heightPixels;
	public int TextWidthPixels { get { Measure(); return widthPixels; } }
	public int TextHeightPixels { get { Measure(); return heightPixels; } }

	public void SetRescaler(float x, float y) { sysFontScaler = new Vector3(x, y, 1); }
	// A limit of 0 leaves that side unlimited.
	public void SetMaxWidth(float widthPixels, float heightPixels)
	{
		MaxWidthPixels = widthPixels > 0 ? (int)widthPixels : 2048;
		MaxHeightPixels = heightPixels > 0 ? (int)heightPixels : 2048;
	}

	// A character is half the font size wide, a line 1.2 font sizes high; long lines wrap at MaxWidthPixels when multi-line.
	void Measure()
	{
		float cw = FontSize * 0.5f, lh = (float)Math.Ceiling(FontSize * 1.2f);
		int perLine = Math.Max(1, (int)(MaxWidthPixels / Math.Max(cw, 1)));
		int lines = 0, w = 0;
		foreach (string l in (Text ?? string.Empty).Split('\n'))
		{
			int n = l.TrimEnd('\r').Length;
			if (IsMultiLine && n > perLine) { lines += (n + perLine - 1) / perLine; n = perLine; }
			else lines++;
			w = Math.Max(w, n);
		}
		widthPixels = Math.Min(MaxWidthPixels, (int)Math.Ceiling(w * cw));
		heightPixels = Math.Min(MaxHeightPixels, (int)(lines * lh));
	}

	// Called by the scripts after setting the text: the quad takes the text's size.
	public void Update()
	{
		Measure();
		MeshRenderer r = GetComponent<MeshRenderer>();
		if (r != null)
		{
			Vector3 size = new Vector3(widthPixels * sysFontScaler.x, heightPixels * sysFontScaler.y, 0);
			r.localBounds = new Bounds(new Vector3((0.5f - Pivot.x) * size.x, (0.5f - Pivot.y) * size.y, 0), size);
		}
	}
}
