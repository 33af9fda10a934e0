/*
 * While overcharged, pulses the "_AddColor" of one material between dim white and black, driven by
 * the shared PlayerPathControlNodes.globalFXTimer.
 */
using UnityEngine;
using System.Collections;

public class PathElementFXColor : PathElementFX 
{
    public int materialIndex = 0;
    private Color addColor0;
    private Color addColor1;

    protected override void Awake()
    {
        base.Awake();

        addColor1 = Color.black;
        // Multiplying by 0.2 scales all four channels, so this is (0.2, 0.2, 0.2, 0.2).
        addColor0 = Color.white * 0.2f;
    }

    public override void ActivateOvercharge(Color lineColor)
    {
        base.ActivateOvercharge(lineColor);

        // The line colour is still updated, but a repeated call does not start a second coroutine.
        if (overchargeActive)
        {
            return;
        }

        overchargeActive = true;

        StartCoroutine(UpdateOverchargeFX());
    }

    public override void DeactivateOvercharge()
    {
        if (!overchargeActive)
        {
            return;
        }

        overchargeActive = false;
        // Clearing the flag ends the coroutine loop, and black leaves no added colour.
        m_Renderer.materials[materialIndex].SetColor("_AddColor", addColor1);
    }

    private IEnumerator UpdateOverchargeFX()
    {
        while (overchargeActive)
        {
            // Every element reads the same global timer, so all pulse together; a timer of 0.5
            // gives grey 0.1.
            m_Renderer.materials[materialIndex].SetColor("_AddColor", Color.Lerp(addColor0, addColor1, PlayerPathControlNodes.instance.globalFXTimer));
            yield return null;
        }
    }
}
