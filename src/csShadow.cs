/*
 * Each frame moves Shadow just above plane, offset in x and z by drLight times the object's height
 * plus a fifth of its x scale.
 */
using UnityEngine;

public class csShadow : csMobileHelper
{
public Transform plane;
public Vector3 drLight;
public Transform Shadow;
public override void Update ()
{
float dV = transform.position.y - plane.transform.position.y + transform.localScale.x * .2f;
Shadow.position = new Vector3(transform.position.x + drLight.x * dV, 
                              plane.position.y + 0.02f,
                              transform.position.z + drLight.z * dV);
}
}
