/*
 * Counts the remaining Gobbler-type characters, plus any types listed in
 * alsoIncludeTheseEnemyTypes. If any remain, it plays an optional dialogue and swaps in a kill
 * objective whose target is exactly that count. It then stops all four Gobbler spawn types and
 * waits for the new-objective banner. If none remain, it ends at once and changes nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelActivityBeatersDestroyed : LevelActivity
{
    public MissionObjectiveKillEnemies newPrimaryObjective;
    public string killRoachesDialogueName;
    public LevelControlManageEnemies levelControlManageEnemies;
    public List<CharacterType> alsoIncludeTheseEnemyTypes;

    public override IEnumerator StartActivity()
    {
        // Counts every turn-list entry of a matching type; for example, three Gobblers and one
        // Gobbler_Toxic give 4.
        int numRoaches = 0;
        for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
        {
            CharacterType type = MasterControl.instance.characterTurnList[i].characterType;
            switch (type)
            {
                case CharacterType.Gobbler:
                case CharacterType.Gobbler_MeleeOnly:
                case CharacterType.Gobbler_RangedOnly:
                case CharacterType.Gobbler_Toxic:
                    numRoaches++;
                    break;
                default:
                    // Extra types are tested only in the default branch, so a Gobbler type listed
                    // there is still counted once.
                    if(alsoIncludeTheseEnemyTypes != null && alsoIncludeTheseEnemyTypes.Count > 0 && alsoIncludeTheseEnemyTypes.Contains(type))
                    {
                        numRoaches++;
                    }
                    break;
            }
        }

        if(numRoaches > 0)
        { 
            if (!string.IsNullOrEmpty(killRoachesDialogueName))
            {
                bool dialogueComplete = false;
                System.Action dialogueEnd = delegate () { dialogueComplete = true; };
                DialogueController2.instance.LoadDialogue(killRoachesDialogueName, dialogueEnd);
                while (!dialogueComplete) { yield return null; }
            }

            // The live count is written into the serialized objective before the swap, so the
            // target matches what is on the field now.
            newPrimaryObjective.targetKillCount = numRoaches;
            MasterControl.instance.currLevelControl.SwapPrimaryObjective(newPrimaryObjective);
            levelControlManageEnemies.StopEnemySpawning(CharacterType.Gobbler);
            levelControlManageEnemies.StopEnemySpawning(CharacterType.Gobbler_MeleeOnly);
            levelControlManageEnemies.StopEnemySpawning(CharacterType.Gobbler_RangedOnly);
            levelControlManageEnemies.StopEnemySpawning(CharacterType.Gobbler_Toxic);
            UITransitionNewPrimary.instance.Activate(newPrimaryObjective.GetUIMissionName());

            // Holds the activity until the banner stops reporting that it is activated.
            while(UITransitionNewPrimary.instance.isActivated) { yield return null; }
        }
    }


}
