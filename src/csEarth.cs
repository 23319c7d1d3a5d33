/*
 * Turns an earth model in one of two modes: a steady idle spin at fRPS turns per second, or, after
 * SetDestination sets fRPS to 0, easing toward a target orientation. An optional camera follows
 * the globe, and an optional sun is tilted by the day of the year. Cities are created hidden in
 * Start and shown by EnlightenCity or SetDestination.
 */
using UnityEngine;

public class csEarth : csMobileHelper {

	public Camera SpaceView;
	public Transform Sun;

	public float fRPS = 0.02f;
	private Quaternion aDst = Quaternion.identity;
	private float fStartRotate = 0f;

	/// <summary>
	/// Slots 0–19, filled in Start only when a renderer is present.
	/// </summary>
	private GameObject[] City = new GameObject[20];

	// Use this for initialization
	override public void Start () {
		base.Start();

		if (renderer)
			for (int ii=0; ii < 20; ii++)
			{
				City[ii] = csCity.CreateOnEarth(ii, transform, renderer.bounds.size.x/2f);
				City[ii].SetActive(false);
			}
	}

	public void EnlightenCity(int nType)
	{
		City[nType].SetActive(true);
	}

	public void SetIdle()
	{
		fRPS = 0.02f;
	}

	public void SetDestination(Vector2 ab, int nTargetCity = -1, bool bInstantly = false)
	{
		// ab.x turns the globe about the up axis and ab.y then tilts it about the left axis.
		aDst = Quaternion.AngleAxis(ab.y, Vector3.left) * Quaternion.AngleAxis(ab.x, Vector3.up);

		if (bInstantly)
		{
			transform.rotation = aDst;
			if (SpaceView)
				SpaceView.transform.rotation = transform.rotation;
			return;
		}
		fRPS = 0f;
		fStartRotate = Time.time;

		if (nTargetCity >= 0)
			City[nTargetCity].SetActive(true);
	}

	// Update is called once per frame
	override public void Update () {
		if (fRPS <= 0)
		{
			// The blend factor grows from 0 to 1 over 4 seconds (2 s gives 0.5) and is applied to
			// the current rotation each frame, so the globe closes in faster as time passes.
			float s2d = Mathf.Clamp((Time.time - fStartRotate)/4f, 0f, 1f);

			transform.rotation = Quaternion.Lerp(transform.rotation, aDst, s2d);
		} else
		{
			// At the idle 0.02 turns per second this is 7.2 degrees per second.
			transform.Rotate(Vector3.up, Time.deltaTime * -360f * fRPS);

			// Pulls the globe back toward a pure up-axis rotation, levelling any tilt left from a
			// destination.
			transform.rotation = Quaternion.Lerp(transform.rotation,
				Quaternion.AngleAxis(transform.rotation.eulerAngles.y, Vector3.up), 0.02f);
		}

		if (SpaceView)
		{
			if (fRPS == 0)
				SpaceView.transform.rotation = Quaternion.Lerp(SpaceView.transform.rotation, transform.rotation, 0.5f);
			else
				SpaceView.transform.Rotate(Vector3.up, Time.deltaTime * 360f * fRPS / 10f);
		}


		if (Sun)
		{
			float fRY;
			if (fRPS <= 0f)
				fRY = 0f;
				else
				fRY = -60f;
			// Swings between -23.5 degrees on day 1 (cosine near 181°) and about +23.5 near day
			// 183 (cosine near 360°).
			float fRZ = Mathf.Cos(3.141592f*((float)System.DateTime.Now.DayOfYear / 365f * 360f + 180f) / 180f)*23.5f;
			Sun.rotation = Quaternion.Lerp(Sun.rotation,
				Quaternion.AngleAxis(fRZ, Vector3.forward) * Quaternion.AngleAxis(fRY, Vector3.up), 0.014f);
		}

		transform.localScale = transform.localScale;
	}
}
