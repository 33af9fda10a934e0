/*
 * Switches the level to a kill objective once evidence is collected. StartActivity counts living
 * characters that are neither Player_Char nor Barrier and uses that count as the kill target. It
 * then zeroes totalToSpawn on every enemy type when a LevelControlManageEnemies is present and
 * sets EvidenceWeight to 0. After a second it swaps the primary objective and waits for its
 * banner.
 */
using System.Collections;
using UnityEngine;

public class LevelActivityEvidenceCollected : LevelActivity
{
    public MissionObjectiveKillEnemies newPrimaryObjective;
    
    public override IEnumerator StartActivity()
    {
		int numEnemy = 0;
        for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
		{
			CharacterStateControl characterStateControl = MasterControl.instance.characterTurnList[i];
			// Example: a turn list with two players, one barrier and four enemies, one of them
			// Killed, gives a target of 3.
			if (characterStateControl.characterType != CharacterType.Player_Char &&
				characterStateControl.characterType != CharacterType.Barrier &&
				characterStateControl.state != CharacterStateControl.State.Killed)
			{
				numEnemy++;
			}
		}

		newPrimaryObjective.targetKillCount = numEnemy;

		LevelControlManageEnemies levelControlManageEnemies = MasterControl.instance.currLevelControl.GetComponent<LevelControlManageEnemies>();
		if(levelControlManageEnemies)
        {
			for (int i = 0; i < levelControlManageEnemies.levelEnemyTypes.Length; i++)
			{
				levelControlManageEnemies.levelEnemyTypes[i].totalToSpawn = 0;
			}

		}

		// EvidenceWeight is set to 0 before the objective swap, in the same step as the spawn
		// totals.
		PickupControl.instance.EvidenceWeight = 0;

        yield return new WaitForSeconds(1f);

        MasterControl.instance.currLevelControl.SwapPrimaryObjective(newPrimaryObjective);
        UITransitionNewPrimary.instance.Activate(newPrimaryObjective.GetUIMissionName());
        while (UITransitionNewPrimary.instance.isActivated)
        {
            yield return null;
        }

        yield return new WaitForSeconds(1f);
    }
}
