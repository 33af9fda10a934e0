/*
 * Starts camera jitter on Activate and ends it on Deactivate through the CameraAnimControl
 * instance, doing nothing when none exists.
 */
using UnityEngine;

public class TargetJitterCamera : Target
{
    public override void Activate()
    {
        if (CameraAnimControl.instance)
        {
            CameraAnimControl.instance.StartJitter();
        }
    }

    public override void Deactivate()
    {
        if (CameraAnimControl.instance)
        {
            CameraAnimControl.instance.EndJitter();
        }
    }
}
