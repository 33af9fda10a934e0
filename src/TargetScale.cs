/*
 * Scales the object from a start scale to a goal scale, eased over the activation time a
 * TargetTimer sends, and can show its renderers for that duration. The start scale is either the
 * configured one or the local scale found in Awake.
 */
using UnityEngine;

public class TargetScale : TargetTimerReceiver
{
    public bool setStartScale;
    public Vector3 startScale;
    public Vector3 goalScale;

    public EaseHelper.EaseType easeType;

    Vector3 scale0;
    Vector3 scale1;

    public bool toggleRenders;
    public bool enableRendersOnActivate;
    public bool disableRendersOnComplete;

    void Awake()
    {
        if (setStartScale)
        {
            scale0 = startScale;
        }
        else {
            scale0 = transform.localScale;
        }

        scale1 = goalScale;

        GatherRenders();

        if (toggleRenders)
        {
            SetRendersActive(false);
        }
    }

    internal override void Activate()
    {
        base.Activate();
        // Without setStartScale the object is not reset here, but the tween still starts from the
        // scale captured in Awake.
        if (setStartScale)
        {
            transform.localScale = scale0;
        }

        if (toggleRenders || enableRendersOnActivate)
        {
            SetRendersActive(true);
        }
    }

    internal override void UpdateMe(float time, TargetTimer.State state)
    {
        base.UpdateMe(time, state);

        if (state == TargetTimer.State.Activate)
        {
            float tweenValue = EaseHelper.GetTweenValue(0f, 1f, time, easeType);

            // Linear blend by the eased value: from (1,1,1) to (2,2,2), a value of 0.5 gives
            // (1.5,1.5,1.5).
            transform.localScale = scale0 + (scale1 - scale0) * tweenValue;

            // Exactly 1 arrives on the timer's last tick, when the timer is clamped to 1 and no
            // activate curve alters it.
            if (time == 1f)
            {
                if (toggleRenders || disableRendersOnComplete)
                {
                    SetRendersActive(false);
                }
            }
        }
    }

    
}
