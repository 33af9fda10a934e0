/*
 * Hides the game transition UI and fires the custom trigger. If enemies remain, it makes killing
 * them the new primary objective. The dialogue is optional, and the kill target comes from the
 * enemy count taken after the trigger. Spawning is stopped through levelControlManageEnemies, and
 * the coroutine waits for the new-primary banner.
 */
using System;
using System.Collections;

using UnityEngine;

public class LevelActivityEngineLobbyDoors : LevelActivity
{
	public string killRemainingEnemiesDialogue;
	public MissionObjectiveKillEnemies newPrimaryObjective;
	public LevelControlManageEnemies levelControlManageEnemies;

	public override IEnumerator StartActivity()
    {
		UITransitionGame.instance.Deactivate();
		yield return new WaitForSeconds(0.5f);

		EnvironmentControl.instance.levelRender.customTrigger.Activate();

		yield return new WaitForSeconds(2f);

		// Counts the living enemy controllers in the turn list; with none, no dialogue or objective
		// change happens.
		int numEnemies = MasterControl.instance.GetActiveEnemyControllers().Count;

		bool dialogueComplete = false;
		Action dialogueEnd = delegate ()
		{
			dialogueComplete = true;
		};

		if (numEnemies > 0)
		{
			if (!string.IsNullOrEmpty(killRemainingEnemiesDialogue))
			{
				dialogueComplete = false;
				DialogueController2.instance.LoadDialogue(killRemainingEnemiesDialogue, dialogueEnd, null, 0f, false, false, true, "");
				while (!dialogueComplete)
				{
					yield return null;
				}
			}

			// The target is set before SwapPrimaryObjective so the objective starts with the right
			// count. Example: three living enemies give a target of 3.
			newPrimaryObjective.targetKillCount = numEnemies;
			MasterControl.instance.currLevelControl.SwapPrimaryObjective(newPrimaryObjective);

			levelControlManageEnemies.StopAllEnemiesSpawning();

			UITransitionNewPrimary.instance.Activate(newPrimaryObjective.GetUIMissionName());
			while (UITransitionNewPrimary.instance.isActivated)
			{
				yield return null;
			}
		}
    }
}
