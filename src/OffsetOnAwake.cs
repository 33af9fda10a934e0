/*
 * Moves the object's world position by a fixed offset once, in Awake.
 */
using UnityEngine;

public class OffsetOnAwake : MonoBehaviour 
{
    public Vector3 offset;

	void Awake () 
    {
        transform.position += offset;
	}
}
