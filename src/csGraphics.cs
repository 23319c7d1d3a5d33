/*
 * Draws IMGUI lines in a normalized space that is mapped onto the screen rectangle covered by a
 * world object or bounds. Initialize must run first: it projects the bounds' corners to GUI
 * coordinates (y down) to get the scale ASW/ASH and the origin. DrawLine maps each point p to
 * p*scale+origin, truncates it to int, and stretches a rotated 1x1 texture between the ends.
 * ptLast keeps the last unmapped endpoint so DrawLineTo can chain segments.
 */
using UnityEngine;

public class csGraphics
{
	public Texture2D lineTex;

	private float ASW;
	private float ASH;
	private Camera myCam;
	private Vector2 ptOrg = Vector2.zero;
	private Vector2 ptLast = Vector2.zero;

	public void Initialize(GameObject go, Camera cam)
	{
		Initialize(GetBounds(go.transform), cam);
	}

	public void Initialize(Bounds b, Camera cam)
	{
		myCam = cam;

		var min = WorldToScreenPoint(b.min);
		var max = WorldToScreenPoint(b.max);
		ASW = (max - min).x;
		// Example: if min maps to (100,400) and max to (300,200), then ASW=200, ASH=200 and the
		// origin is (100,200), so (0.5,0.5) draws at (200,300).
		ASH = (min - max).y;

		Translate(min.x, max.y);
	}

	public static Vector2 WorldToScreenPoint(Camera cam, Vector3 v)
	{
		var sv = cam.WorldToScreenPoint(v);
		// Flips y because screen space starts at the bottom left and GUI space at the top left.
		return new Vector2(sv.x, cam.pixelHeight - sv.y);
	}

	public Vector2 WorldToScreenPoint(Vector3 v)
	{
		var sv = myCam.WorldToScreenPoint(v);
		return new Vector2(sv.x, myCam.pixelHeight - sv.y);
	}

	public void Translate(float x, float y)
	{
		ptOrg = new Vector2(x, y);
	}

	public void Translate(Vector2 ptOrg)
	{
		this.ptOrg = ptOrg;
	}

	public static Bounds GetBounds(Transform t)
	{
		// Inactive objects give zero-size bounds, which the parent loop skips.
		if (!t.gameObject.activeSelf)
			return new Bounds();

		if (t.renderer) {
			return t.renderer.bounds;
		} else {
			// The first non-empty child replaces this bounds outright, so the parent position
			// itself is not enclosed.
			Bounds b = new Bounds(t.position, Vector3.zero);
			for (int i = 0; i < t.childCount; ++i) {
				Transform ct = t.GetChild(i);
				Bounds c = GetBounds(ct);
				if (c.size != Vector3.zero) {
					if (b.size == Vector3.zero)
						b = c;
					else
						b.Encapsulate(c);
				}
			}
			return b;
		}
	}

	public void DrawLine(Vector2 pointA, Vector2 pointB)
	{
		DrawLine(pointA, pointB, GUI.contentColor, 1.0f);
	}

	public void DrawLine(Vector2 pointA, Vector2 pointB, Color color)
	{
		DrawLine(pointA, pointB, color, 1.0f);
	}

	public void DrawLine(Vector2 pointA, Vector2 pointB, float width)
	{
		DrawLine(pointA, pointB, GUI.contentColor, width);
	}

	public void DrawLine(float x0, float y0, float x1, float y1)
	{
		DrawLine(new Vector2(x0, y0), new Vector2(x1, y1), GUI.contentColor, 1.0f);
	}

	public void DrawLine(float x0, float y0, float x1, float y1, Color color)
	{
		DrawLine(new Vector2(x0, y0), new Vector2(x1, y1), color, 1.0f);
	}

	public void DrawLine(float x0, float y0, float x1, float y1, float width)
	{
		DrawLine(new Vector2(x0, y0), new Vector2(x1, y1), GUI.contentColor, width);
	}

	public void DrawLine(Vector2 pointA, Vector2 pointB, Color color, float width)
	{
		// Stored before mapping so that DrawLineTo continues in normalized coordinates.
		ptLast = pointB;

		pointA.x = (int)(pointA.x * ASW + ptOrg.x);
		pointA.y = (int)(pointA.y * ASH + ptOrg.y);
		pointB.x = (int)(pointB.x * ASW + ptOrg.x);
		pointB.y = (int)(pointB.y * ASH + ptOrg.y);

		if (!lineTex) lineTex = new Texture2D(1, 1);

		Color savedColor = GUI.color;
		GUI.color = color;

		// GUI.matrix and GUI.color are restored afterwards so later GUI drawing is unaffected; the
		// width extends to one side of the segment rather than being centred on it.
		Matrix4x4 matrix = GUI.matrix;
		float angle = Mathf.Atan2(pointB.y - pointA.y, pointB.x - pointA.x) * 180f / Mathf.PI;
		float length = (pointA - pointB).magnitude;
		GUIUtility.RotateAroundPivot(angle, pointA);
		GUI.DrawTexture(new Rect(pointA.x, pointA.y, length, width), lineTex);
		GUI.matrix = matrix;

		GUI.color = savedColor;
	}

	public void DrawLineTo(float x, float y)
	{
		DrawLine(ptLast, new Vector2(x, y), GUI.contentColor, 1.0f);
	}

	public void DrawLineTo(float x, float y, Color color)
	{
		DrawLine(ptLast, new Vector2(x, y), color, 1.0f);
	}

	public void DrawLineTo(float x, float y, float width)
	{
		DrawLine(ptLast, new Vector2(x, y), GUI.contentColor, width);
	}
}
