/*
 * A button that toggles between its original scale and nZoom times that scale on each click,
 * easing between them. It drops back after tAutoShrink seconds when that is non-zero.
 */
using UnityEngine;

public class csSimpleMagnify : csSimpleButton
{
public float nZoom = 2.0f;
public float tAutoShrink = 0;

private float tZoomed = 0;
private bool bOn = false;
private Vector3 orgScale, wantScale;

public override void Start()
{
orgScale = transform.localScale;
base.Start();
}        

public override void Update()
{
tZoomed += Time.deltaTime;
if (tAutoShrink != 0 && tZoomed > tAutoShrink)
    bOn = false;

transform.localScale = Vector3.Lerp(transform.localScale, 
     bOn ? orgScale * nZoom: orgScale, Time.deltaTime * 5);

base.Update();
}

/// <summary>
/// Replaces the base click, so no click sound plays.
/// </summary>
protected override void OnClick()
{
bOn = !bOn;
tZoomed = 0;
}
}
