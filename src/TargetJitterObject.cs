/*
 * A Target that shakes when activated. Awake records the local position, and Activate runs a
 * coroutine that, for jitterTime seconds, sets a random offset from that position each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TargetJitterObject : Target
{
    Vector3 localPosition;
    public float jitterTime = 1;
    public Vector3 jitterMax;
    public Vector3 jitterMin;

    void Awake()
    {
        localPosition = transform.localPosition;
    }

    public override void Activate()
    {
        base.Activate();

        StartCoroutine(Jitter(jitterTime));
    }

    public override void Deactivate()
    {
        base.Deactivate();
        // This stops every coroutine on this component, including the jitter and any started by
        // the base class.
        StopAllCoroutines();
    }

    IEnumerator Jitter(float seconds)
    {
        while(seconds > 0)
        {
            seconds -= Time.deltaTime;
            // One random value drives all three axes, so the offsets lie on the line from
            // jitterMin to jitterMax. When time runs out, the object keeps its last offset.
            transform.localPosition = localPosition + Vector3.Lerp(jitterMin, jitterMax, Random.value);
            yield return null;
        }
    }

}
