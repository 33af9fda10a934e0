/*
 * Collapses the platform. It hides exits, turns off the active-object effect and the sniper
 * activities under the level control, and waits for the grid to switch off in sequence. Then it
 * collapses the render's platform and clears pickups. Every character in the turn list is killed,
 * and models with no ragdoll resource are first parented to the platform piece found for them. It
 * ends with a six-second hold.
 */
using System.Collections;
using UnityEngine;

public class LevelActivityCollapsePlatform : LevelActivity
{
    public override IEnumerator StartActivity()
    {
        GameField.instance.HideExitPoints();
        EnvironmentControl.instance.activeObjectFX.Deactivate();
        LevelActivityOffscreenSniper[] snipers = MasterControl.instance.currLevelControl.GetComponentsInChildren<LevelActivityOffscreenSniper>();
        for(int i = 0; i < snipers.Length; i++)
        {
            snipers[i].Deactivate();
        }
        yield return StartCoroutine(CollectibleControl.instance.TurnOffGridInSequence());
        yield return new WaitForSeconds(1f);
        EnvironmentControl.instance.disableFieldGridFlash = true;
        LevelRenderCoreEntryExplode levelRender = EnvironmentControl.instance.levelRender as LevelRenderCoreEntryExplode;
        levelRender.CollapsePlatform();
        PickupControl.instance.ClearAllPickupsImmediately();

        for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
        {
            Character characterModel = MasterControl.instance.characterTurnList[i].characterModelRef;
            // Only models whose ragDollResource is an empty string are reparented; passing true
            // keeps their world position.
            if (MasterControl.instance.characterTurnList[i].characterModelRef.ragDollResource == "")
            {
                Transform platformTransform = levelRender.GetPlatformForObjectInWorld(characterModel.transform);
                if (platformTransform)
                {
                    characterModel.transform.SetParent(platformTransform, true);
                }
            }

            if (MasterControl.instance.characterTurnList[i].characterModelRef is ZombieSlicer)
            {
                (MasterControl.instance.characterTurnList[i].characterModelRef as ZombieSlicer).disableSpecialDeathFX = true;
            }

            // Hides the floor indicator and the health bar before the kill.
            MasterControl.instance.characterTurnList[i].characterFieldElement.floorPieceRef.hideItemOnMeIndicator = true;
            MasterControl.instance.characterTurnList[i].characterModelRef.uiHealthBar.DeactivateHealthBar(true);
            // Every entry is killed, players included, with the same vector (0,0,9) and no special
            // death type.
            characterModel.Killed(new Vector3(0f, 0f, 9f), SpecialDeathType.None);
            characterModel.rotatesWhenMoving = false;
        }

        yield return new WaitForSeconds(6.0f);
    }
}
