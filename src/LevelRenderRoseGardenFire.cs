/*
 * Level render whose ExtinguishFlames stops the fire effect and writes post-fire fog distances and
 * colour straight into global RenderSettings.
 */
using UnityEngine;

public class LevelRenderRoseGardenFire : LevelRender
{
    public TriggerStandard fireFX;
    public Color postFireFogColor;
    public float postFireFogNear;
    public float postFireFogFar;

    public void ExtinguishFlames()
    {
        fireFX.Deactivate();
        RenderSettings.fogStartDistance = postFireFogNear;
        RenderSettings.fogEndDistance = postFireFogFar;
        RenderSettings.fogColor = postFireFogColor;
    }
}
