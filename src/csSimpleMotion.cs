/*
 * Runs a small local-space animation: a bouncing jump, a bouncing uniform scale pump, or a swing
 * about z. FixedUpdate plays it while bOn is set and restarts it every tInterval seconds when
 * bRepeat is true. When off, it eases back to the pose saved in Start.
 */
using UnityEngine;

public class csSimpleMotion : MonoBehaviour
{
public enum Motion
{
Jump, SwingZ, Pump,
}
public Motion motion;
public float tInterval = 3;         // 3 seconds
public bool bRepeat = true, bOn = false;

private Vector3 position, scale;
private Quaternion rotation;
private float v, tN;

void Start()
{
position = transform.localPosition;
scale = transform.localScale;
rotation = transform.localRotation;
}

/// <summary>
/// Starts or stops the motion without touching the pose or the motion type; DoMotion also sets the
/// motion and resets the pose.
/// </summary>
public void DoIt(bool bOn)
{
this.bOn = bOn;
tN = tInterval;
v = 3;                          // manual starting power
}

public void Reset()
{
transform.localPosition = position;
transform.localScale = scale;
transform.localRotation = rotation;
}

public void DoMotion(Motion motion, bool bRepeat = true, float tInterval = 3)
{
this.bRepeat = bRepeat;
this.motion = motion;
this.tInterval = tInterval;
tN = tInterval;
v = 3;                          // manual starting power
bOn = true;
Reset();
}

void FixedUpdate()
{
if (bOn)
    {
    // time to repeat ?
    tN -= Time.deltaTime;
    // When the interval runs out, a one-shot motion stops and a repeating one relaunches with v =
    // 3.
    if (tN < 0)
        {
        if (!bRepeat)
            {
            bOn = false;
            return;
            }
        
        tN = tInterval;
        v = 3;          // manual starting power
        }

    switch (motion)
        {
        case Motion.Jump :
            Vector3 pos = transform.localPosition;
            pos.y += v * Time.deltaTime;
            v -= 9.8f * Time.deltaTime;
            // Going below rest mirrors the overshoot above it and halves and reverses v. Falling
            // at -4 rebounds at 2; falling at -1.6 gives a rebound of 0.8, which is zeroed, so it
            // settles.
            if (pos.y <= position.y)
                { 
                    pos.y = position.y - pos.y + position.y;
                    v *= -0.5f;
                    if (v >= 0 && v <= 1.0)
                        v = 0;         
                }

            transform.localPosition = pos;
            break;

        case Motion.Pump :
            Vector3 sca = transform.localScale;
            sca.y += v * Time.deltaTime;
            v -= 9.8f * Time.deltaTime;
            if (sca.y <= scale.y)
                { 
                    sca.y = scale.y - sca.y + scale.y;
                    v *= -0.5f;
                    if (v >= 0 && v <= 1.0)
                        v = 0;         
                }

            // Pump copies y into x and z, keeping the scale uniform.
            sca.x = sca.y;
            sca.z = sca.y;
            transform.localScale = sca;
            break;
        case Motion.SwingZ :
            v += 0.13f;
            // Each step rotates by cos(v) * 1.52 degrees while v grows by 0.13, so the swing
            // reverses about every 48 steps.
            transform.Rotate(0f, 0f, Mathf.Cos(v) * 1.52f);         
            break;
        }
    }
else
    {
    // Only the channel of the current motion eases back, at 5 * deltaTime per step.
    tN = 0;
    // return to normal
    if (motion == Motion.Jump)
        transform.localPosition = Vector3.Lerp(transform.localPosition, position, 5 * Time.deltaTime);
    
    if (motion == Motion.Pump)
        transform.localScale = Vector3.Lerp(transform.localScale, scale, 5 * Time.deltaTime);

    if (motion == Motion.SwingZ)
        transform.localRotation = Quaternion.Lerp(transform.localRotation, rotation, 5 * Time.deltaTime);
    }
}
}
