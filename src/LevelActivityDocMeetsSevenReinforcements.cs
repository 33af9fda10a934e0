/*
 * Runs conversationResource and waits on its end callback before touching the waves through
 * levelControlManageEnemies. It then shows the new objective's banner and waits until that banner
 * is no longer active.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// After the dialogue, stops wave 0, forces wave 1 and swaps in the new kill objective.
/// </summary>
public class LevelActivityDocMeetsSevenReinforcements : LevelActivity
{
	public string conversationResource;
	public MissionObjectiveKillEnemies newPrimary;
	public LevelControlManageEnemiesWaves levelControlManageEnemies;

	public override IEnumerator StartActivity()
	{
		bool dialogueComplete = false;
		Action dialogueEnd = delegate ()
		{
			dialogueComplete = true;
		};
		DialogueController2.instance.LoadDialogue(conversationResource, dialogueEnd, null, 0f, false, false, true, "");
		while (!dialogueComplete)
		{
			yield return null;
		}

		yield return new WaitForSeconds(0.5f);

		// Spawning for wave 0 is stopped before wave 1 is forced, so the two calls must keep this
		// order.
		levelControlManageEnemies.StopSpawningWave(0);
		levelControlManageEnemies.ForceToWave(1, true, true);

		// The 2 second wait separates the forced wave from the objective swap, so the new kill
		// objective becomes primary only after wave 1 has been ordered.
		yield return new WaitForSeconds(2f);

		MasterControl.instance.currLevelControl.SwapPrimaryObjective(newPrimary);
        UITransitionNewPrimary.instance.Activate(newPrimary.GetUIMissionName());
        while (UITransitionNewPrimary.instance.isActivated)
        {
            yield return null;
        }

		yield return null;
	}
}
