/*
 * Asks the EnvironmentControl instance for a field flash lasting time on Activate, completing
 * immediately. It asks again on Deactivate when flashOnDeactivate is set.
 */
using UnityEngine;

public class TargetFlashFieldGrid : Target
{
    public float time = 1f;
    public bool flashOnDeactivate;

    public override void Activate()
    {
        base.Activate();

        EnvironmentControl.instance.ActivateFieldFlash(time);
        
        isComplete = true;
    }

    public override void Deactivate()
    {
        base.Deactivate();
        if (flashOnDeactivate)
        {
            EnvironmentControl.instance.ActivateFieldFlash(time);
        }
    }
}
