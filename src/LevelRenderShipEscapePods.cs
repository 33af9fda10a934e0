/*
 * Level render whose Init also turns on long camera shakes during enemy turns.
 */
using UnityEngine;

public class LevelRenderShipEscapePods : LevelRender
{
    public override void Init(LevelControl levelControl)
    {
        base.Init(levelControl);

        CameraAnimControl.instance.PlayLongShakesDuringEnemyTurns(true);
    }
}
