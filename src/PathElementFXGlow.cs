/*
 * Shows a pulsing glow on a path element while overcharge is on. Awake reads the material's
 * _TintColor into two colours, sets their alphas to 0.5 and 0.1, and hides the renderer.
 * ActivateOvercharge shows the renderer and starts a coroutine that blends between the two colours
 * each frame. DeactivateOvercharge clears the flag, which ends the coroutine, and hides the
 * renderer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PathElementFXGlow : PathElementFX
{
    Color pulseColor0;
    Color pulseColor1;

    protected override void Awake()
    {
        base.Awake();

        pulseColor0 = m_Renderer.material.GetColor("_TintColor");
        pulseColor1 = m_Renderer.material.GetColor("_TintColor");

        pulseColor0.a = 0.5f;
        pulseColor1.a = 0.1f;

        SetRenderActive(false);
    }

    public override void ActivateOvercharge(Color lineColor)
    {
        base.ActivateOvercharge(lineColor);

        // The base call above runs on every call, even repeated ones; this check only stops a
        // second pulse coroutine from starting.
        if (overchargeActive)
        {
            return;
        }

        overchargeActive = true;

        SetRenderActive(true);

        StartCoroutine(UpdateOverchargeFX());

    }

    public override void DeactivateOvercharge()
    {
        if (!overchargeActive)
        {
            return;
        }
        overchargeActive = false;

        SetRenderActive(false);
    }

    IEnumerator UpdateOverchargeFX()
    {
        while (overchargeActive)
        {
            // The blend factor comes from the shared
            // PlayerPathControlNodes.instance.globalFXTimer, so every glowing element pulses in
            // step.
            m_Renderer.material.SetColor("_TintColor", Color.Lerp(pulseColor0, pulseColor1, PlayerPathControlNodes.instance.globalFXTimer));
            yield return null;
        }
    }
}
