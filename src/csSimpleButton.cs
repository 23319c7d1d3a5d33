/*
 * Makes a collider act as a mouse and touch button. Each frame it raycasts from a chosen camera
 * and calls OnDown, OnUp, OnClick and OnDblClick, which subclasses override. The static block flag
 * stops every button's Update.
 */
using UnityEngine;

public class csSimpleButton : csMobileHelper
{
public int id;
public csMobileHelper handler;
public csSimpleColorLerp react;
public bool strictTouch;
public Camera myCam;

/// <summary>
/// The finger that began a press on this button, or -1 when none.
/// </summary>
int fingerID = -1;
bool _bPushed = false;
float tDoubleClick = 0;
public static bool block = false;

public override void Start()
{
    base.Start();
    if (myCam == null)
        FindProperCamera();
}

void FindProperCamera()
{
    myCam = Camera.main;
    // Layer 8 keeps the main camera. Layers 0, 10 and 31 look for a camera by name, and for 10 and
    // 31 a match also sets strictTouch and is used only when the camera's root is this object's
    // parent.
    if (gameObject.layer == 8)       // Default = none
        return ;

    foreach  (Camera c in Camera.allCameras)
    {
    switch (gameObject.layer)
        {
        case 0 :        // Camera:UnitFollow
            if (c.name == "Camera:UnitFollow")
                myCam = c;

            break;
        case 10 :       // Camera:Document
            if (c.name == "Camera:Document")
                {
                strictTouch = true;
                if (IsMyLineage(c.transform, 1))
                    myCam = c;
                }
            break;
        case 31 :       // Camera:Overlay
            if (c.name == "Camera:Overlay")
                {
                strictTouch = true;
                if (IsMyLineage(c.transform, 1))
                    myCam = c;
                }
            break;
        }
    }
}

bool IsMyLineage(Transform t, int nLimit = 1)       // nLimit == 1 will make it as immediate parent
{     
    Transform parent = transform.parent;
    for (int i=0; i<nLimit && parent != null; i++)
    {
        if (t.root == parent)
            return true;
        parent = parent.parent;
    }
    
    return false;
} 

bool IsTouched(Vector3 posScreen)
{
if (myCam == null)
    FindProperCamera();

Ray ray = myCam.ScreenPointToRay(posScreen);
RaycastHit hit;
// With strictTouch, the ray first tests only this object's layer. If that misses, an unrestricted
// ray is tried, and in either case the nearest hit must be this collider.
if (strictTouch && Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << gameObject.layer))
    return hit.collider == collider;  
else
  if (Physics.Raycast(ray, out hit, Mathf.Infinity))
    return hit.collider == collider;  

return false;
}

public override void Update()
{
if (block) return;

if (Input.GetMouseButtonDown(0) && IsTouched(Input.mousePosition))
    {
    _bPushed = true;
    OnDown();
    return;
    }
else
if (Input.GetMouseButtonUp(0) && _bPushed)
    {
    // A mouse release anywhere ends the press and calls OnUp, but OnClick fires only when the
    // release is over the button.
    _bPushed = false;
    if (IsTouched(Input.mousePosition))
        OnClick();

    OnUp();
    return;
    }
      
foreach (Touch t in Input.touches)
    { 
    if (IsTouched(t.position))
        {
        switch (t.phase)
            {
            case TouchPhase.Began :
            case TouchPhase.Moved :
                // Moved falls into this case, but only Began starts a press.
                if (t.phase != TouchPhase.Moved)
                    {
                    fingerID = t.fingerId;
                    _bPushed = true;
                    OnDown();
                    }
                break;
            case TouchPhase.Ended :  // so... it is over button
                if (fingerID == t.fingerId)
                {
                    fingerID = -1;
                    if (_bPushed)
                        {
                        OnUp();
                        OnClick();
                        }
                    
                    _bPushed = false;
                }
                break;
            }
        }
    else
    if (fingerID == t.fingerId)
        {
        fingerID = -1;
        OnUp();
        }
    }
}

protected virtual void OnDown()
{
if (react)
    react.on = true;

// A second press within 0.5 s fires OnDblClick and clears the timer, so a third press starts a new
// pair.
if (Time.time < tDoubleClick)
    {
    tDoubleClick = 0;
    OnDblClick();
    }
else
    tDoubleClick = Time.time + .5f;      // dbl-click
}

protected virtual void OnUp()
{
if (react)
    react.on = false;
}

protected virtual void OnClick()
{
// Plays "Button" when a handler exists and its OnClick returns true, and "ButtonFail" otherwise.
csSimpleSpotSound.Create((handler && handler.OnClick(id, this)) ? "Button" : "ButtonFail");
}

protected virtual void OnDblClick()
{
}
}
