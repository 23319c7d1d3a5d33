// Stands in for the engine's Camera (perspective/orthographic projection, viewport and screen maths) and Screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		// The screen size is a host setting (landscape 800x480 by default, the scripts' DefaultScreenWidth/Height).
		public static int width = 800;
		public static int height = 480;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}


	public class Camera : Behaviour
	{
		public float fieldOfView = 60;			// vertical, degrees
		public bool orthographic;
		public float orthographicSize = 5;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000;
		public float depth;
		public Rect rect = new Rect(0, 0, 1, 1);	// normalised viewport
		float m_aspect = -1;

		public float aspect
		{
			get { Rect p = pixelRect; return m_aspect > 0 ? m_aspect : (p.height > 0 ? p.width / p.height : 1); }
			set { m_aspect = value; }
		}
		public void ResetAspect() { m_aspect = -1; }

		public Rect pixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
			set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}
		public float pixelWidth { get { return pixelRect.width; } }
		public float pixelHeight { get { return pixelRect.height; } }

		// Enabled cameras on active objects; main is the first tagged MainCamera.
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> l = new List<Camera>();
				foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
				{
					Camera c = o as Camera;
					if (c != null && c.enabled && c.gameObject.activeInHierarchy)
						l.Add(c);
				}
				l.Sort((a, b) => a.depth.CompareTo(b.depth));
				return l.ToArray();
			}
		}
		public static Camera main
		{
			get
			{
				foreach (Camera c in allCameras)
					if (c.gameObject.tag == "MainCamera")
						return c;
				return null;
			}
		}

		// Camera space: the engine's convention, looking down -z (scale of the transform ignored).
		public Matrix4x4 cameraToWorldMatrix
		{
			get { return Matrix4x4.TRS(transform.position, transform.rotation, new Vector3(1, 1, -1)); }
		}
		public Matrix4x4 worldToCameraMatrix { get { return cameraToWorldMatrix.inverse; } }

		public bool isOrthoGraphic { get { return orthographic; } set { orthographic = value; } }

		// Projection as the engine builds it (OpenGL style, camera space looks down -z); a script may set its own.
		bool m_customProjection;
		Matrix4x4 m_projection;
		public Matrix4x4 projectionMatrix
		{
			get
			{
				if (m_customProjection)
					return m_projection;
				return orthographic ? Matrix4x4.Ortho(-orthographicSize * aspect, orthographicSize * aspect, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane)
					: Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
			}
			set { m_projection = value; m_customProjection = true; }
		}
		public void ResetProjectionMatrix() { m_customProjection = false; }

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 v = worldToCameraMatrix.MultiplyPoint3x4(p);
			Vector4 c = projectionMatrix * new Vector4(v.x, v.y, v.z, 1);
			float w = c.w == 0 ? 1e-6f : c.w;
			return new Vector3((c.x / w + 1) * 0.5f, (c.y / w + 1) * 0.5f, -v.z);
		}
		// z of the viewport point is the distance in front of the camera.
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 n, f;
			ViewportLine(v, out n, out f);
			float t = Math.Abs(f.z - n.z) < 1e-9f ? 0 : (-v.z - n.z) / (f.z - n.z);
			return cameraToWorldMatrix.MultiplyPoint3x4(n + (f - n) * t);
		}
		// Camera-space points on the near and far planes under a viewport point.
		void ViewportLine(Vector3 v, out Vector3 near, out Vector3 far)
		{
			Matrix4x4 inv = projectionMatrix.inverse;
			near = inv.MultiplyPoint(new Vector3(v.x * 2 - 1, v.y * 2 - 1, -1));
			far = inv.MultiplyPoint(new Vector3(v.x * 2 - 1, v.y * 2 - 1, 1));
		}

		public Vector3 ViewportToScreenPoint(Vector3 v)
		{
			Rect p = pixelRect;
			return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 s)
		{
			Rect p = pixelRect;
			return new Vector3((s.x - p.x) / p.width, (s.y - p.y) / p.height, s.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }

		public Ray ViewportPointToRay(Vector3 v)
		{
			Vector3 n, f;
			ViewportLine(v, out n, out f);
			Matrix4x4 m = cameraToWorldMatrix;
			Vector3 o = m.MultiplyPoint3x4(n);
			return new Ray(o, m.MultiplyPoint3x4(f) - o);
		}
		public Ray ScreenPointToRay(Vector3 s) { return ViewportPointToRay(ScreenToViewportPoint(s)); }

	}
}
