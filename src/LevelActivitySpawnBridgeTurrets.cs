/*
 * Spawns turrets once the Justice_Servitor drops below 60% health or appears in the killed list.
 * After the first trigger, activation keeps returning true while numTurretsToSpawn is above zero,
 * so StartActivity runs again until every turret has found a field element; the conversation plays
 * only on the first run.
 */
using System.Collections;
using UnityEngine;

public class LevelActivitySpawnBridgeTurrets : LevelActivity {
	public string convoBeforeTurretSpawn = "4.05.D";
	private bool wasActivated = false;
	private bool shownDialogue = false;
	private int numTurretsToSpawn = 2;

	public override bool CheckMidLevelActivation() {
		if(!wasActivated) {
			for(int i = 0; i < MasterControl.instance.characterTurnList.Count; i++) { //Check to see if Matthias is below 60% please.
				if(MasterControl.instance.characterTurnList[i].characterType == CharacterType.Justice_Servitor &&
					MasterControl.instance.characterTurnList[i].currHealthNormalized < 0.60f) {
					wasActivated = true;
					return true;
				}
			}

			for(int i = 0; i < MasterControl.instance.charactersKilled.Count; i++) {
				if(MasterControl.instance.charactersKilled[i].characterType == CharacterType.Justice_Servitor) {
					wasActivated = true;
					return true;
				}
			}
		} else {
			if(numTurretsToSpawn >0) {
				return true;
			}
		}
		return false;
	}

	public override IEnumerator StartActivity() {
		if(!shownDialogue) {
			shownDialogue = true;
			bool dialogueComplete = false;
			System.Action a = () => { dialogueComplete = true; };
			DialogueController2.instance.LoadDialogue(this.convoBeforeTurretSpawn, a, null);
			while(!dialogueComplete) {
				yield return null;
			}
		}
		yield return new WaitForSeconds(0.5f);
		SpawnTurrets();
	}

	

	/// <summary>
	/// max is copied from the count before the loop because the loop decrements the count; e.g.
	/// with 2 to spawn and one free element, one turret spawns and the count drops to 1, so the
	/// next activation tries again for the remaining one.
	/// </summary>
	private void SpawnTurrets() {
		for(int i = 0, max = numTurretsToSpawn; i < max; i++) {
			FieldElement fe = GameField.instance.FindFieldElementForEnemy(CharacterType.Turret, "");
			if(fe) {

				EnemyStateControl turret = MasterControl.instance.currLevelControl.levelControlManageEnemies.InstantiateEnemy(CharacterType.Turret) as EnemyStateControl;
				turret.Init(fe);
				numTurretsToSpawn--;
			}
		}
	}
}
