/*
 * Triggers a FlashFXControl flash with colorGradient, duration time and the chosen behaviours. It
 * fires right away when delay is exactly 0, or after delay seconds otherwise. isComplete is set
 * once the trigger step runs, even when no FlashFXControl instance exists. Deactivate cancels a
 * pending delayed trigger.
 */
using UnityEngine;
using System.Collections;

public class TargetFlashFX : Target
{
    public float time = 1f;
    public FlashFXControl.ColorBehaviour colorBehaviour;
    public FlashFXControl.RenderBehaviour renderBehaviour;
    public float delay;
    public Gradient colorGradient;

    public override void Activate()
    {
        base.Activate();

        if (delay == 0f)
        {
            if (FlashFXControl.instance)
            {
                FlashFXControl.instance.Activate(colorGradient, time, colorBehaviour, renderBehaviour);
            }
            isComplete = true;

        }
        else
        {
            StartCoroutine(DelayedStart());
        }
    }

    public override void Deactivate()
    {
        base.Deactivate();
        StopAllCoroutines();
    }

    IEnumerator DelayedStart()
    {
        yield return new WaitForSeconds(delay);
        if (FlashFXControl.instance)
        {
            FlashFXControl.instance.Activate(colorGradient, time, colorBehaviour, renderBehaviour);
        }
        isComplete = true;
    }
}
