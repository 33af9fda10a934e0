using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// After the dialogue, stops wave 0, forces wave 1 and sets the new kill objective to the enemy
/// count.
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

		levelControlManageEnemies.StopSpawningWave(0);
		levelControlManageEnemies.ForceToWave(1, true, true);

		// Two seconds pass so the forced wave can spawn before enemies are counted.
		yield return new WaitForSeconds(2f);

		int numEnemy = 0;
		for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
		{
			// Counts every non-player entry in the turn list, including any that are killed or not
			// yet spawned.
			if (MasterControl.instance.characterTurnList[i].characterType != CharacterType.Player_Char)
			{
				numEnemy++;
			}
		}

		newPrimary.targetKillCount = numEnemy;
		MasterControl.instance.currLevelControl.SwapPrimaryObjective(newPrimary);
        UITransitionNewPrimary.instance.Activate(newPrimary.GetUIMissionName());
        while (UITransitionNewPrimary.instance.isActivated)
        {
            yield return null;
        }

		yield return null;
	}
}
