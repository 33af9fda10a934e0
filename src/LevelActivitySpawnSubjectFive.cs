/*
 * Drives a three-step state machine: after a Kurtz appears in the killed list, the first run plays
 * a dialogue and spawns Elevated enemies on random empty elements; once the spawned Elevated count
 * equals numFreaksToSpawn, the second run plays a follow-up dialogue and moves to Complete, where
 * activation never fires again. Each run handles only one stage because StartActivity advances the
 * state at its start.
 */
using DarkTonic.MasterAudio;
using System.Collections;
using UnityEngine;

public class LevelActivitySpawnSubjectFive : LevelActivity {
	public int numFreaksToSpawn = 2;
	public string spawnDialogue;
	public string hasSpawnedDialogue;
	public ManageEnemies enemyManager;
	public TriggerPool spawnFXPool;

	private enum State {
		WaitForKurtzDeath,
		WaitForSixSpawn,
		Complete
	}

	private State activityState;
	
	private void Awake() {
		this.activityState = State.WaitForKurtzDeath;
	}

	public override bool CheckMidLevelActivation() {
		if(activityState == State.WaitForKurtzDeath) {
			for(int i = 0; i < MasterControl.instance.charactersKilled.Count; i++) {
				if(MasterControl.instance.charactersKilled[i].characterType == CharacterType.Kurtz) {
					return true;
				}
			}
		} else if(this.activityState == State.WaitForSixSpawn) {
			// Only Elevated entries marked spawned count, and the test is equality: e.g. with 2
			// expected, if no random empty element was found for one of them and only 1 spawned,
			// this stage keeps waiting.
			int numSixSpawned = 0;
			for(int i = 0; i < MasterControl.instance.characterTurnList.Count; i++) {
				if(MasterControl.instance.characterTurnList[i].characterType == CharacterType.Elevated &&
						MasterControl.instance.characterTurnList[i].isSpawned
					) {
					numSixSpawned++;
				}
			}
			if(numSixSpawned == this.numFreaksToSpawn) {
				return true;
			}
		}
		return false;
	}

	public override IEnumerator StartActivity() {
		if(this.activityState == State.WaitForKurtzDeath) {
			// The state moves on before the dialogue and spawns, so activation checks made while
			// this coroutine runs already use the second-stage test.
			this.activityState = State.WaitForSixSpawn;
			if(DialogueController2.instance && !string.IsNullOrEmpty(spawnDialogue)) {
				bool dialogueComplete = false;
				System.Action a = () => { dialogueComplete = true; };
				DialogueController2.instance.LoadDialogue(this.spawnDialogue, a, null);
				while(!dialogueComplete) {
					yield return null;
				}
			}
			for(int i = 0; i < this.numFreaksToSpawn; i++) {
				FieldElement fe = GameField.instance.GetRandomEmptyFieldElement(null);
				if(fe) {
					MasterAudio.PlaySoundAndForget("SixTeleport");
					EnemyStateControl sixControl = this.enemyManager.InstantiateEnemy(CharacterType.Elevated);
					sixControl.Init(fe);
					TriggerStandard t = this.spawnFXPool.GetTrigger();
					if(t) {
						t.transform.position = sixControl.characterModelRef.preferredAttackTransform.position;
						t.Activate();
					}
					yield return new WaitForSeconds(0.75f);
				}
			}
		} else if(this.activityState == State.WaitForSixSpawn) {
			this.activityState = State.Complete;
			yield return new WaitForSeconds(1.5f);
			if(DialogueController2.instance && !string.IsNullOrEmpty(this.hasSpawnedDialogue)) {
				bool dialogueComplete = false;
				System.Action a = () => { dialogueComplete = true; };

				DialogueController2.instance.LoadDialogue(this.hasSpawnedDialogue, a, null);
				while(!dialogueComplete) {
					yield return null;
				}
			}

		}
	}
}
