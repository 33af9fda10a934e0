/*
 * Grows the object from startScale to its authored scale while a TargetTimer activates, then
 * shrinks it from that scale toward endScale while it deactivates. It can optionally hide its
 * renderers whenever it is not active. It requires explicit deactivation, so the timer never marks
 * it complete by itself.
 */
using UnityEngine;

public class TargetScaleToggle : TargetTimerReceiver
{
    public bool deactivateRendersWhileInactive = true;

    public Vector3 startScale = Vector3.one;
    public Vector3 endScale = Vector3.one;

    public EaseHelper.EaseType easeActivate;
    public EaseHelper.EaseType easeDeactivate;

    Vector3 normalScale;

    void Awake()
    {
        // Renderers are only gathered when this flag is set, and every later SetRendersActive call
        // is guarded by the same flag.
        if (deactivateRendersWhileInactive)
        {
            GatherRenders();
            SetRendersActive(false);
        }

        // The authored scale is where the activate tween ends and the deactivate tween begins.
        normalScale = transform.localScale;
    }

    internal override void Activate()
    {
        base.Activate();
        if (deactivateRendersWhileInactive)
        {
            SetRendersActive(true);
        }

        transform.localScale = startScale;
    }

    internal override void UpdateMe(float time, TargetTimer.State state)
    {
        if (state == TargetTimer.State.Activate)
        {
            float tweenValue = EaseHelper.GetTweenValue(0f, 1f, time, easeActivate);
            transform.localScale = startScale + (normalScale - startScale) * tweenValue;
        }
        else
        {
            float tweenValue = EaseHelper.GetTweenValue(0f, 1f, time, easeDeactivate);
            transform.localScale = normalScale - (normalScale - endScale) * tweenValue;
        }
    }

    internal override void Deactivate()
    {
        base.Deactivate();

        if (deactivateRendersWhileInactive)
        {
            SetRendersActive(false);
        }
    }

    internal override bool requiresExplicitDeactivate
    {
        get
        {
            return true;
        }
    }
}
