/*
 * Places a particle collision plane, either facing back toward a particle origin at the end point
 * or 20 units under the origin with a given rotation.
 */
using UnityEngine;

public class ParticleCollisionPlane : MonoBehaviour {

    public Vector3 forwardRotation = new Vector3(0, 0, 0);

    public void SetIntoPosition(Vector3 particleOrigin, Vector3 endPosition)
    {
        transform.position = endPosition;
        var direction = particleOrigin - endPosition;
        transform.rotation = Quaternion.LookRotation(direction);
        // forwardRotation is applied in local space after the facing, which lets the plane's own
        // axes be matched to that direction.
        transform.Rotate(forwardRotation);
    }

    public void SetIntoPosition(Vector3 particleOriginWorldPosition, Quaternion direction)
    {
        transform.position = particleOriginWorldPosition + (Vector3.down*20f);
        transform.rotation = direction;
    }
	
}
