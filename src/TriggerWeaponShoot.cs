/*
 * Activates the trigger after a delay, first starting the optional laser line toward the target
 * with the same delay and callback.
 */
using UnityEngine;

public class TriggerWeaponShoot : TriggerStandard {

    public TargetLaserRenderer lineRenderer;

    public void Activate(Transform targetTransform, float delay, System.Action hitTargetCallback = null)
    {
        if (lineRenderer)
        {
            lineRenderer.Activate(transform.position, targetTransform, delay, hitTargetCallback);
        }

        Activate(delay);
    }
}
