/*
 * If the turn list holds an InitiateConfessorControl, plays an optional pre-dialogue, starts its
 * despawn, waits two seconds and plays an optional post-dialogue. It then counts enemy
 * controllers. If any remain, it plays an optional dialogue, swaps in a kill objective for that
 * count, stops all enemy spawning and waits for the new-objective banner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelActivityCanalWardDestroyed : LevelActivity
{
    public MissionObjectiveKillEnemies newPrimaryObjective;
    public string killRemainingEnemiesDialogue;
    public LevelControlManageEnemies levelControlManageEnemies;
    public string sixLeavesPreDialogue;
    public string sixLeavesPostDialogue;
    

    public override IEnumerator StartActivity()
    {
        // One flag and delegate serve all three dialogues; the first use relies on the initial
        // false, and each later use resets the flag first.
        bool dialogueComplete = false;
        System.Action dialogueCompleteDelegate = delegate () { dialogueComplete = true; };

        InitiateConfessorControl six = null;
        for(int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
        {
            if(MasterControl.instance.characterTurnList[i] is InitiateConfessorControl)
            {
                six = MasterControl.instance.characterTurnList[i] as InitiateConfessorControl;
                break;
            }
        }

        if(six)
        {
            if(!string.IsNullOrEmpty(sixLeavesPreDialogue))
            {
                DialogueController2.instance.LoadDialogue(sixLeavesPreDialogue, dialogueCompleteDelegate);
                while (!dialogueComplete) { yield return null; }
                yield return new WaitForSeconds(1f);
            }

            // The despawn is started but not awaited; only the fixed two-second wait follows it.
            StartCoroutine(six.Despawn());
            yield return new WaitForSeconds(2f);

            if (!string.IsNullOrEmpty(sixLeavesPostDialogue))
            {
                dialogueComplete = false;
                DialogueController2.instance.LoadDialogue(sixLeavesPostDialogue, dialogueCompleteDelegate);
                while (!dialogueComplete) { yield return null; }
            }
        }

        // Counts every EnemyStateControl in the turn list, whatever its type, after Six's despawn
        // has begun; a count of zero skips the objective swap.
        int numEnemies = 0;
        for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
        {
            if(MasterControl.instance.characterTurnList[i] is EnemyStateControl)
            {
                numEnemies++;
            }
        }
        if (numEnemies > 0)
        {
            if (!string.IsNullOrEmpty(killRemainingEnemiesDialogue))
            {
                dialogueComplete = false;
                DialogueController2.instance.LoadDialogue(killRemainingEnemiesDialogue, dialogueCompleteDelegate);
                while (!dialogueComplete) { yield return null; }
            }

            // For example, five enemies left give a target of 5 before the objective is swapped
            // in.
            newPrimaryObjective.targetKillCount = numEnemies;
            MasterControl.instance.currLevelControl.SwapPrimaryObjective(newPrimaryObjective);
            levelControlManageEnemies.StopAllEnemiesSpawning();
            UITransitionNewPrimary.instance.Activate(newPrimaryObjective.GetUIMissionName());

            while (UITransitionNewPrimary.instance.isActivated) { yield return null; }
        }
    }
}
