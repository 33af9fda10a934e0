/*
 * At Start, reparents itself to the hierarchy root. Each LateUpdate then copies its old parent's
 * position and rotation, keeping its starting local rotation but dropping any local offset and the
 * parent's scale.
 */
using UnityEngine;

public class DetachAndUpdatePosition : MonoBehaviour {

    Transform originalParent;
    Quaternion originalLocalRotation;

	// Use this for initialization
	void Start ()
    {
        originalParent = transform.parent;
        originalLocalRotation = transform.localRotation;
        transform.SetParent(transform.root);
    }

    void LateUpdate()
    {
        transform.position = originalParent.position;
        transform.rotation = originalParent.rotation * originalLocalRotation;
    }
}
