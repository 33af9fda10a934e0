/*
 * Fades a Light with gradients. On each timer update, the gradientActivate or gradientDeactivate
 * color, multiplied by baseColor or used directly, is written to Light.color, and renderBehaviour
 * switches Light.enabled. baseColor comes from the light in Awake, from SetColor, or from the
 * light's current color before each Activate and Deactivate when baseColorCanChange is set.
 * TiedToToggle keeps the light off until Activate and turns it off on Deactivate.
 * TiedToToggleReversed keeps it on, turns it off when activation reaches time 1, and turns it back
 * on when deactivation begins.
 */
using UnityEngine;
using UnityEngine.UI;

public class TargetFadeToggleLight : TargetTimerReceiver
{

    public Gradient gradientActivate;
    public Gradient gradientDeactivate;
    public ColorBehaviour colorBehaviour;
    public RenderBeahviour renderBehaviour;
    public string materialPropertyName = "_TintColor";
    public bool baseColorCanChange;

    public enum ColorBehaviour
    {
        MultiplyOriginal,
        OverrideColor
    }

    public enum RenderBeahviour
    {
        TiedToToggle,
        TiedToToggleReversed,
        Ignore
    }

    Light m_light;
    Color baseColor;

    void Awake()
    {
        m_light = GetComponent<Light>();
        baseColor = m_light.color;

        if (renderBehaviour == RenderBeahviour.TiedToToggle)
        {
            SetRendersActive(false);
        }
        else
        {
            SetRendersActive(true);
        }
    }

    internal override void SetColor(Color color)
    {
        baseColor = color;
        // A disabled light only stores the color, which takes effect through a later
        // MultiplyOriginal update or a TiedToToggle Activate.
        if (rendersActive)
        {
            SetRenderColor(color);
        }
    }

    void SetRenderColor(Color color)
    {
        m_light.color = color;
    }

    internal override void Activate()
    {
        if (baseColorCanChange)
        {
            baseColor = m_light.color;
        }
        base.Activate();

        if (renderBehaviour == RenderBeahviour.TiedToToggle)
        {
            // For example, a white baseColor and a gradient starting at (1, 1, 1, 0) set the light
            // color to (1, 1, 1, 0) before it is enabled.
            SetRenderColor(baseColor * gradientActivate.Evaluate(0f));
            SetRendersActive(true);
        }
    }

    internal override void Deactivate()
    {
        if (baseColorCanChange)
        {
            baseColor = m_light.color;
        }
        base.Deactivate();

        if (renderBehaviour == RenderBeahviour.TiedToToggle)
        {
            SetRendersActive(false);
        }
    }

    internal override void DeactivateStateBegins()
    {
        if (renderBehaviour == RenderBeahviour.TiedToToggleReversed)
        {
            SetRendersActive(true);
        }
    }

    internal override void UpdateMe(float time, TargetTimer.State state)
    {
        base.UpdateMe(time, state);

        if (state == TargetTimer.State.Activate)
        {
            if (colorBehaviour == ColorBehaviour.MultiplyOriginal)
            {
                SetRenderColor(baseColor * gradientActivate.Evaluate(time));
            }
            else
            {
                SetRenderColor(gradientActivate.Evaluate(time));
            }

            // Requires time to equal 1f exactly.
            if (time == 1f && renderBehaviour == RenderBeahviour.TiedToToggleReversed)
            {
                SetRendersActive(false);
            }
        }
        else
        {
            if (colorBehaviour == ColorBehaviour.MultiplyOriginal)
            {
                SetRenderColor(baseColor * gradientDeactivate.Evaluate(time));
            }
            else
            {
                SetRenderColor(gradientDeactivate.Evaluate(time));
            }
        }

    }

    /// <summary>
    /// Light.enabled is the only visibility switch; no child renderers are involved.
    /// </summary>
    protected override void SetRendersActive(bool isActive)
    {
        m_light.enabled = isActive;
    }

    bool rendersActive
    {
        get { return m_light.enabled; }
    }

    internal override bool requiresExplicitDeactivate
    {
        get { return true; }
    }
}
