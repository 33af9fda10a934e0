/*
 * Level render for a stage whose platform collapses: Init also turns on long enemy-turn shakes,
 * CollapsePlatform plays a sound and effect, stops the debris and hides listed objects, and a
 * position can be mapped to its platform.
 */
using UnityEngine;

public class LevelRenderCoreEntryExplode : LevelRender
{
    public TriggerStandard collapsePlatformFXTrigger;
    public FallingDebrisController fallingDebrisController;
    public GameObject[] deactivateOnCollapse;

    public Transform[] platformObjects;
    public WayPointPath[] platformBoundaries;

    public override void Init(LevelControl levelControl)
    {
        base.Init(levelControl);

        // When loaded through EnvironmentControl.Init, the later SetupLevelRender call sets this
        // again from playShakesDuringEnemyTurn.
        CameraAnimControl.instance.PlayLongShakesDuringEnemyTurns(true);
    }

    public void CollapsePlatform()
    {
        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("RefineryPlatformCollapse");

        collapsePlatformFXTrigger.Activate();
        fallingDebrisController.Deactivate();
        for (int i = 0; i < deactivateOnCollapse.Length; i++)
        {
            deactivateOnCollapse[i].SetActive(false);
        }
    }

    /// <summary>
    /// Parallel arrays: the first boundary containing the position picks the platform at the same
    /// index, e.g. boundary 1 returns platformObjects[1]; null if none contains it.
    /// </summary>
    public Transform GetPlatformForObjectInWorld(Transform testObject)
    {
        for (int i = 0; i < platformBoundaries.Length; i++)
        {
            if (platformBoundaries[i].PointInShape(testObject.position))
            {
                return platformObjects[i];
            }
        }
        return null;
    }
}
