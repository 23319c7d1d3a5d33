/*
 * Fades the material's _Alpha from 1 down to 0 over tRuntime seconds, after a wait of tDelay
 * seconds.
 */
using UnityEngine;

public class csSimpleAlpha : csMobileHelper
{
public float tDelay = 1.0f;
public float tRuntime = 1.0f;
private float tRun = 0;

public override void Update()
{
tRun += Time.deltaTime;
transform.renderer.material.SetFloat("_Alpha", Mathf.Clamp(1.0f - ((tRun - tDelay) / tRuntime), 0, 1));
}
}
