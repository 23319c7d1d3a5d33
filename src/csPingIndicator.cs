/*
 * Shows network latency while connected. The ping time is bucketed into a rate from 0 to 4 that
 * sets the material's _Ratio, a motion plays whenever the bucket changes, and the background alpha
 * falls as 1/ping. On disconnect the display resets once.
 */
using UnityEngine;

public class csPingIndicator : MonoBehaviour
{
	private csSimpleMotion motion;
	public Transform lerpBG;
	/// <summary>
	/// Static, so every instance shares it; -1 makes the first reading trigger the motion.
	/// </summary>
	static float nLastRate = -1;
	bool bConnected;
	
	void Start()
	{
		motion = transform.GetComponent<csSimpleMotion>();
	}
	
	void Update()
	{
		if (csGame.net != null && csGame.net.isConnected())
		{
			float nTime = csGame.net.getCurPingTime();
			float nRate = 0;
			// Thresholds double from 1 to 8. For example, a ping of 3 gives rate 2, so _Ratio is
			// 0.5.
			if (nTime >= 1) { nRate++; }
			if (nTime >= 2) { nRate++; }
			if (nTime >= 4) { nRate++; }
			if (nTime >= 8) { nRate++; }
			transform.renderer.material.SetFloat("_Ratio", nRate / 4);
			if (nLastRate != nRate)
			{
				nLastRate = nRate;
				motion.DoIt(true);
			}
			// A ping of 0 gives full alpha, which avoids dividing by zero.
			lerpBG.renderer.material.SetFloat("_Alpha", (nTime == 0) ? 1 : Mathf.Clamp(1 / nTime, 0, 1));
			bConnected = true;
		}
		else if (bConnected)
		{
			bConnected = false;
			nLastRate = -1;
			transform.renderer.material.SetFloat("_Ratio", 0);
			lerpBG.renderer.material.SetFloat("_Alpha", 0.5f);
		}
	}
}
