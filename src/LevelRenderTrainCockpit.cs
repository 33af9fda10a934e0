/*
 * Level render whose ActivateDangerFX starts the danger-light trigger and every assigned spinning
 * light together.
 */
using UnityEngine;

public class LevelRenderTrainCockpit : LevelRender
{
    public TriggerStandard dangerLights;
    public SpinningLight[] spinningLights;

    public void ActivateDangerFX()
    {
        dangerLights.Activate();
        for (int i = 0; i < spinningLights.Length; i++)
        {
            spinningLights[i].Activate();
        }
    }
}
