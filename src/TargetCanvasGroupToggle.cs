/*
 * Fades a CanvasGroup in and out from timer updates. The gathered renderers and graphics stay
 * hidden until Activate and are hidden again on Deactivate.
 */
using UnityEngine;

public class TargetCanvasGroupToggle : TargetTimerReceiver
{
    float baseAlpha;
    CanvasGroup canvasGroup;

    void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();

        GatherRenders();
        baseAlpha = canvasGroup.alpha;
        SetRendersActive(false);
    }

    internal override void Activate()
    {
        base.Activate();
        SetRendersActive(true);
        // Alpha starts at 0, and UpdateMe scales it toward baseAlpha.
        canvasGroup.alpha = 0f;
    }

    internal override void Deactivate()
    {
        base.Deactivate();
        SetRendersActive(false);
    }

    internal override void UpdateMe(float time, TargetTimer.State state)
    {
        base.UpdateMe(time, state);

        if(state == TargetTimer.State.Activate)
        {
            // For example, baseAlpha 0.8 and time 0.25 give 0.2 here and 0.6 in the other state.
            canvasGroup.alpha = baseAlpha * time;
        }
        else
        {
            canvasGroup.alpha = (1f - time) * baseAlpha;
        }
    }

    internal override bool requiresExplicitDeactivate
    {
        get { return true; }
    }
}
