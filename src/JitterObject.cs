/*
 * Each frame, moves the object off its rest local position by a random amount between jitterMin
 * and jitterMax.
 */
using UnityEngine;

public class JitterObject : MonoBehaviour
{
    private Vector3 localPosition;

    public Vector3 jitterMax;
    public Vector3 jitterMin;



    void Awake()
    {
        localPosition = transform.localPosition;
    }

    // Update is called once per frame
    void Update () 
    {
        // One random value is shared by all axes, so the offset always lies on the straight line
        // from jitterMin to jitterMax.
        transform.localPosition = localPosition + Vector3.Lerp(jitterMin, jitterMax, Random.value);
	}
}
