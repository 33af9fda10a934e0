/*
 * Asks the CameraAnimControl instance, if one exists, to play animationName, and completes at
 * once.
 */
using UnityEngine;

public class TargetCameraShake : Target
{
    public string animationName = "CameraShake";

    public override void Activate()
    {
        base.Activate();

        if (CameraAnimControl.instance)
        {
            CameraAnimControl.instance.ActivateAnimation(animationName);
        }
        isComplete = true;
    }
}
