/*
 * When enemies remain in the turn list, stops wave spawning, plays a dialogue, and replaces the
 * primary objective with a kill objective whose target is the number of enemies counted at the
 * start; it then waits for the new-objective banner to finish. With no enemies it ends at once and
 * the objective is left unchanged.
 */
using System.Collections;

public class LevelActivitySpikeBossKilled : LevelActivity {
	public MissionObjectiveKillEnemies newPrimaryObjective;
	public string dialogueToPlay;
	public LevelControlManageEnemiesWaves levelControlManageEnemies;

	public override IEnumerator StartActivity() {
		int numEnemies = 0;
		for(int i = 0; i < MasterControl.instance.characterTurnList.Count; i++) {
			if(MasterControl.instance.characterTurnList[i] is EnemyStateControl) {
				numEnemies++;
			}
		}
		if(numEnemies > 0) {

			levelControlManageEnemies.StopAllSpawning();
			bool dialogueComplete = false;
			System.Action a = () => { dialogueComplete = true; };

			DialogueController2.instance.LoadDialogue(dialogueToPlay, a, null);
			while(!dialogueComplete) {
				yield return null;
			}

			newPrimaryObjective.targetKillCount = numEnemies;
			MasterControl.instance.currLevelControl.SwapPrimaryObjective(newPrimaryObjective);
			UITransitionNewPrimary.instance.Activate(newPrimaryObjective.GetUIMissionName());
			while(UITransitionNewPrimary.instance.isActivated) {
				yield return null;
			}
		} else {
			yield break;
		}
	}
}
