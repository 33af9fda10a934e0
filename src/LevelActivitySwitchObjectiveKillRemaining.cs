using System.Collections;

/// <summary>
/// Switches the primary to killing exactly the enemies currently in the turn list, and stops
/// further spawns.
/// </summary>
public class LevelActivitySwitchObjectiveKillRemaining : LevelActivity {
	public MissionObjectiveKillEnemies newPrimaryObjective;
	public string optionalDialogue;
	public LevelControlManageEnemies levelControlManageEnemies;

	public override IEnumerator StartActivity() {
		bool dialogueComplete = false;
		System.Action a = () => { dialogueComplete = true; };

		//count all enemies that are active
		int numEnemies = 0;
		for(int i = 0; i < MasterControl.instance.characterTurnList.Count; i++) {
			if(MasterControl.instance.characterTurnList[i] is EnemyStateControl) {
				numEnemies++;
			}
		}
		//check if the count is greater than 0
		if(numEnemies > 0) {

			// The dialogue plays before the count is applied, so enemies that spawn during it are
			// not counted.
			if(!string.IsNullOrEmpty(optionalDialogue)) {
				dialogueComplete = false;
				DialogueController2.instance.LoadDialogue(optionalDialogue, a, null);
				while(!dialogueComplete) {
					yield return null;
				}
			}

			//tell the mission to complete when we kill this amount
			newPrimaryObjective.targetKillCount = numEnemies;
			MasterControl.instance.currLevelControl.SwapPrimaryObjective(newPrimaryObjective);
			//stop the spawning of more enemies
			levelControlManageEnemies.StopAllEnemiesSpawning();

			UITransitionNewPrimary.instance.Activate(newPrimaryObjective.GetUIMissionName());
			while(UITransitionNewPrimary.instance.isActivated) {
				yield return null;
			}
		} else { //there were no enemies.... just stop here.
			yield break;
		}
	}
}
