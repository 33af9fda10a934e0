/*
 * Fades one sprite renderer, renderer material property or UI Graphic, using gradientActivate in
 * the Activate timer state and gradientDeactivate in any other state. The gradient color either
 * multiplies baseColor or replaces it. baseColor is taken in Awake from the first of those
 * components found, replaced by SetColor, and re-read before each Activate and Deactivate when
 * baseColorCanChange is set. renderBehaviour decides visibility. TiedToToggle hides the component
 * from Awake until Activate, and again on Deactivate. TiedToToggleReversed shows it from Awake,
 * hides it when activation reaches time 1, and shows it again when deactivation begins. Ignore
 * leaves it visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class TargetFadeToggle : TargetTimerReceiver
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

    Renderer render;
    SpriteRenderer spriteRenderer;
    Graphic graphic;
    Color baseColor;

    void Awake()
    {
        render = GetComponent<Renderer>();
        graphic = GetComponent<Graphic>();
        spriteRenderer = GetComponent<SpriteRenderer>();

        if (spriteRenderer)
        {
            baseColor = spriteRenderer.color;
        }
        else if (render)
        {
            baseColor = render.material.GetColor(materialPropertyName);
        }
        else if(graphic)
        {
            baseColor = graphic.color;
        }

        if (renderBehaviour == RenderBeahviour.TiedToToggle)
        {
            SetRendersActive(false);
        }
        else
        {
            SetRendersActive(true);
        }
    }

    /// <summary>
    /// While the component is hidden, the new color is only stored. It reaches the screen through
    /// the next MultiplyOriginal update or a TiedToToggle Activate.
    /// </summary>
    internal override void SetColor(Color color)
    {
        baseColor = color;
        if (rendersActive)
        {
            SetRenderColor(color);
        }
    }

    void SetRenderColor(Color color)
    {
        if(spriteRenderer)
        {
            spriteRenderer.color = color;
        }
        else if (render)
        {
            render.material.SetColor(materialPropertyName, color);
        }
        else if(graphic)
        {
            graphic.color = color;
        }
    }

    internal override void Activate()
    {
        // Re-reading here takes whatever color the component shows now, including any tint left by
        // the last fade, as the new base.
        if (baseColorCanChange)
        {
            if (spriteRenderer)
            {
                baseColor = spriteRenderer.color;
            }
            else if (render)
            {
                baseColor = render.material.GetColor(materialPropertyName);
            }
            else if (graphic)
            {
                baseColor = graphic.color;
            }
        }
        base.Activate();

        if (renderBehaviour == RenderBeahviour.TiedToToggle)
        {
            // The gradient's start color is applied before enabling, so the component does not
            // reappear in its old color.
            SetRenderColor(baseColor * gradientActivate.Evaluate(0f));
            SetRendersActive(true);
        }
    }

    internal override void Deactivate()
    {
        if (baseColorCanChange)
        {
            if (spriteRenderer)
            {
                baseColor = spriteRenderer.color;
            }
            else if (render)
            {
                baseColor = render.material.GetColor(materialPropertyName);
            }
            else if (graphic)
            {
                baseColor = graphic.color;
            }
        }
        base.Deactivate();

        if (renderBehaviour == RenderBeahviour.TiedToToggle)
        {
            SetRendersActive(false);
        }
    }

    /// <summary>
    /// Only the reversed mode reacts, making the component visible again for the deactivate
    /// gradient.
    /// </summary>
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

            // The comparison is exact, so only an update with time equal to 1f hides the
            // component.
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

    protected override void SetRendersActive(bool isActive)
    {
        if (render)
        {
            render.enabled = isActive;
        }
        if(graphic)
        {
            graphic.enabled = isActive;
        }
    }

    bool rendersActive
    {
        // With no Renderer it falls back to the Graphic, and it reports false when neither exists.
        get { return render ? render.enabled : (graphic && graphic.enabled); }
    }

    internal override bool requiresExplicitDeactivate
    {
        get { return true; }
    }
}
