/*
 * Plays the exit of the boss passed to Init: an optional conversation, the boss's Despawn
 * coroutine, an optional second conversation, then an optional switch to a kill-remaining
 * objective. Init must run before StartActivity, since spikeControl is used directly for the
 * despawn.
 */
using System.Collections;
using UnityEngine;

public class LevelActivitySpikeKilled : LevelActivity {
	public string conversationFileName;
	public string conversationPostBeamOut;
	public MissionObjectiveKillEnemies newPrimaryObjective;
	private JackalThugBossStateControl spikeControl;

	public void Init(JackalThugBossStateControl a_spikeControl) {
		this.spikeControl = a_spikeControl;
	}

	public override IEnumerator StartActivity() {
		yield return new WaitForSeconds(1.0f);
		bool dialogueComplete = false;
		System.Action dialogueEnd = () => { dialogueComplete = true; };

		if(!string.IsNullOrEmpty(conversationFileName)) {
			DialogueController2.instance.LoadDialogue(conversationFileName, dialogueEnd, null);
			while(!dialogueComplete) {
				yield return null;
			}
		}
		yield return new WaitForSeconds(0.5f);
		yield return StartCoroutine(this.spikeControl.Despawn());
		yield return new WaitForSeconds(0.25f);
		if(!string.IsNullOrEmpty(conversationPostBeamOut)) {
			dialogueComplete = false; //reset for post conversation
			DialogueController2.instance.LoadDialogue(conversationPostBeamOut, dialogueEnd, null);
			while(!dialogueComplete) {
				yield return null;
			}
		}

		yield return new WaitForSeconds(0.5f);

		if (newPrimaryObjective != null) {
			int numEnemies = 0;
			for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++) {
				if (MasterControl.instance.characterTurnList[i] is EnemyStateControl) {
					numEnemies++;
				}
			}
			// The target is the number of EnemyStateControl entries left after the despawn, e.g.
			// three enemies remaining gives a target of three.
			this.newPrimaryObjective.targetKillCount = numEnemies;

			LevelControlManageEnemiesWaves wavesControl
				= MasterControl.instance.currLevelControl.levelControlManageEnemies as LevelControlManageEnemiesWaves;
			// Spawning is stopped only when the level's enemy manager is the wave variant; for any
			// other manager the cast gives null and nothing is stopped.
			if(wavesControl) {
				wavesControl.StopAllSpawning();
			}

			newPrimaryObjective.transform.SetParent(MasterControl.instance.currLevelControl.transform);

            if (MasterControl.instance.currLevelControl.isARDemoLevel) {
                newPrimaryObjective.rewardTokens = 0;
            }

			UITransitionNewPrimary.instance.Activate(newPrimaryObjective.GetUIMissionName());
			while (UITransitionNewPrimary.instance.isActivated) {
				yield return null;
			}
			// Here the banner plays before the swap, so the primary objective changes only after
			// the transition has ended.
			MasterControl.instance.currLevelControl.SwapPrimaryObjective(newPrimaryObjective);
		}
	}
}
