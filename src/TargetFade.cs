/*
 * Tints one sprite renderer, renderer material property or UI Graphic along gradientActivate as
 * timer updates arrive in the Activate state; updates in other states only reach the base class.
 * Awake captures the current color as baseColor from the first of those components it finds, and
 * SetColor replaces it. With ActivateAndDeactivate, the component is shown on Activate, hidden on
 * Deactivate, and hidden again when an update arrives with time exactly 1. With Ignore, it stays
 * visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class TargetFade : TargetTimerReceiver
{
    public Gradient gradientActivate;
    public ColorBehaviour colorBehaviour;
    public RenderBeahviour renderBehaviour;
    public string materialPropertyName = "_TintColor";

    public enum ColorBehaviour
    {
        MultiplyOriginal,
        OverrideColor,
        OverrideTimesAlpha
    }

    public enum RenderBeahviour
    {
        ActivateAndDeactivate,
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
            // Reading material gives this renderer its own material instance, so tinting leaves
            // the shared material unchanged.
            baseColor = render.material.GetColor(materialPropertyName);
        }
        else if (graphic)
        {
            baseColor = graphic.color;
        }

        if (renderBehaviour == RenderBeahviour.ActivateAndDeactivate)
        {
            SetRendersActive(false);
        }
        else
        {
            SetRendersActive(true);
        }
    }

    void SetRenderColor(Color color)
    {
        if (spriteRenderer)
        {
            spriteRenderer.color = color;
        }
        else if (render)
        {
            render.material.SetColor(materialPropertyName, color);
        }
        else if (graphic)
        {
            graphic.color = color;
        }
    }

    internal override void Activate()
    {
        base.Activate();

        if(renderBehaviour == RenderBeahviour.ActivateAndDeactivate)
        {
            SetRendersActive(true);
        }
    }

    internal override void Deactivate()
    {
        if (renderBehaviour == RenderBeahviour.ActivateAndDeactivate)
        {
            SetRendersActive(false);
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
            else if (colorBehaviour == ColorBehaviour.OverrideTimesAlpha)
            {
                var col = gradientActivate.Evaluate(time);
                var alpha = col.a;
                // For example, a gradient color (1, 0, 0, 0.25) over a blue base (0, 0, 1) gives
                // rgb (0.25, 0, 0.75). The gradient alpha sets the blend weight, and the result is
                // then made opaque.
                col = (col * alpha) + (baseColor * (1f - alpha));
                col.a = 1f;
                SetRenderColor(col);
            }
            else
            {
                SetRenderColor(gradientActivate.Evaluate(time));
            }

            if (time == 1f && renderBehaviour == RenderBeahviour.ActivateAndDeactivate)
            {
                SetRendersActive(false);
            }
        }
    }

    /// <summary>
    /// Toggles only this object's own Renderer and Graphic, not those of its children.
    /// </summary>
    protected override void SetRendersActive(bool isActive)
    {
        if (render)
        {
            render.enabled = isActive;
        }
        if (graphic)
        {
            graphic.enabled = isActive;
        }
    }

    internal override void SetColor(Color color)
    {
        base.SetColor(color);
        // Later MultiplyOriginal and OverrideTimesAlpha updates blend against this color.
        baseColor = color;
        SetRenderColor(color);
    }
}
