/*
 * Cycles a renderer's material color, or a UI Graphic's color, through a gradient for as long as
 * the target stays active. Awake caches whichever component exists along with its starting color.
 * Activate restarts the Loop coroutine, which advances through the gradient every frame.
 * Deactivate restores the starting color and clears the flag that ends the loop. With TiedToToggle
 * the component is also hidden while inactive.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TargetLoopColor : Target
{

    public float time = 1f;

    public Gradient gradient;
    public int rendererMaterialIndex;
    public string colorPropertyName = "_TintColor";
    public ColorProperty colorProperty;
    public RenderBehaviour renderBehaviour;

    Color baseColor;
    Renderer m_Renderer;
    Graphic m_Graphic;

    bool isActive = false;

    void Awake()
    {
        m_Renderer = GetComponent<Renderer>();

        // The Renderer takes precedence; the Graphic is only looked up when no Renderer is
        // present.
        if (m_Renderer)
        {
            baseColor = m_Renderer.materials[rendererMaterialIndex].GetColor(colorPropertyName);
        }
        else
        {
            m_Graphic = GetComponent<Graphic>();
            if (m_Graphic)
            {
                baseColor = m_Graphic.color;
            }

        }

        if (renderBehaviour == RenderBehaviour.TiedToToggle)
        {
            SetRenderState(false);
        }

    }

    public override void Activate()
    {
        base.Activate();

        // Allow for Repeat Activation
        StopAllCoroutines();

        isActive = true;

        SetRenderState(true);
        StartCoroutine(Loop());
    }

    public override void Deactivate()
    {
        base.Deactivate();

        SetRenderColor(baseColor);

        if (renderBehaviour == RenderBehaviour.TiedToToggle)
        {
            SetRenderState(false);
        }


        isActive = false;
    }

    IEnumerator Loop()
    {

        float lerp = 0f;
        // Fraction of the gradient covered per second; a time of 2 gives speed 0.5, so one full
        // cycle takes two seconds.
        float speed = 1f / time;

        while (isActive)
        {
            lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);

            Color lerpColor = gradient.Evaluate(lerp);

            if (colorProperty == ColorProperty.MultiplyOriginal)
            {
                // Color multiplication is per channel, so a white gradient key leaves the base
                // color unchanged.
                SetRenderColor(baseColor * lerpColor);
            }
            else
            {
                SetRenderColor(lerpColor);
            }


            // The clamp makes lerp land exactly on 1, so the gradient's end color is shown for one
            // frame before the cycle restarts at 0.
            if (lerp == 1f)
            {
                lerp = 0f;
            }

            yield return null;
        }
    }

    internal override bool requiresExplicitDeactivate
    {
        get
        {
            return true;
        }
    }

    void SetRenderState(bool on)
    {
        if (m_Renderer)
        {
            m_Renderer.enabled = on;
        }

        if (m_Graphic)
        {
            m_Graphic.enabled = on;
        }
    }


    void SetRenderColor(Color color)
    {
        if (m_Renderer)
        {
            m_Renderer.materials[rendererMaterialIndex].SetColor(colorPropertyName, color);
        }

        if (m_Graphic)
        {
            m_Graphic.color = color;
        }
    }

    public enum ColorProperty
    {
        MultiplyOriginal,
        ReplaceOriginal,
    }

    public enum RenderBehaviour
    {
        TiedToToggle,
        Ignore,
    }
}
