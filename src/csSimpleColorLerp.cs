/*
 * Eases a renderer's color and a light's color toward onColor or offColor, following the on flag
 * or flashing on a timer.
 */
using UnityEngine;

public class csSimpleColorLerp : MonoBehaviour
{
public Color onColor = Color.white, offColor = Color.black;
public bool on = false;
public float tAutoFlash = 0;
float tElapse = 0;

Color curColor;
string strProperty = "_TintColor";

void Awake()
{
// Materials that have _Color use it; all others get _TintColor.
if (renderer && renderer.material.HasProperty("_Color"))
    strProperty = "_Color";
curColor = GetColor();
}

void Update()
{
bool bResult = on;
if (tAutoFlash != 0)
    {
    tElapse += Time.deltaTime;
    // With tAutoFlash 2, the sine is positive for the first second of every two, so the color
    // alternates each second.
    bResult = Mathf.Sin(tElapse * 3.1415f * 2 / tAutoFlash) > 0;
    }
        
// Brightening eases at rate 8 and fading at rate 3.
curColor = Color.Lerp(curColor, bResult ? onColor : offColor, Time.deltaTime * (bResult ? 8 : 3));
if (renderer)
    renderer.material.SetColor(strProperty, curColor);
if (light)
    light.color = curColor;
}

public Color GetColor()
{
if (renderer)
    return renderer.material.GetColor(strProperty);
else
if (light)
    return light.color;

return curColor;
}
}
