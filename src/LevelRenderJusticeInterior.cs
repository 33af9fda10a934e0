/*
 * Level render whose Init also sets the game camera's background to a fixed purple.
 */
using UnityEngine;

public class LevelRenderJusticeInterior : LevelRender
{
    public override void Init(LevelControl levelControl)
    {
        base.Init(levelControl);

        CameraControl.instance.gameCamera.backgroundColor = new Color(115f/255f, 47f/255f, 154f/255f);
    }
}
