/*
 * Stages the players' arrival: hides every active player's model, runs a conversation with the
 * level's custom render trigger active, then plays a beam effect at each player, shows the models
 * again, turns the trigger off and plays a second conversation.
 */
using System.Collections;
using UnityEngine;

public class LevelActivityTeleportArriveShip : LevelActivity {
	public string preTeleportConvo;
	public string postTeleportConvo;

	public override IEnumerator StartActivity() {
		System.Collections.Generic.List<PlayerStateControl> players = MasterControl.instance.GetActivePlayerControllers();
		for(int i = 0; i < players.Count; i++) {
			players[i].characterModelRef.gameObject.SetActive(false);
			players[i].preSpawned = true;
		}
		yield return new WaitForSeconds(1f);
		EnvironmentControl.instance.levelRender.customTrigger.Activate();

		bool dialogueComplete = false;
		System.Action dialogueEnd = () => { dialogueComplete = true; };
		DialogueController2.instance.LoadDialogue(this.preTeleportConvo, dialogueEnd, null);
		while(!dialogueComplete) {
			yield return null;
		}

		yield return new WaitForSeconds(0.5f);
		for(int i = 0; i < players.Count; i++) {
			// One effect is fetched per player, and the models reappear 0.75 seconds after all
			// effects have started.
			TriggerStandard beamFX = EnvironmentControl.instance.GetBeamDownFX();
			beamFX.transform.position = players[i].characterModelRef.transform.position;
			beamFX.Activate();
		}
		yield return new WaitForSeconds(0.75f);
		for(int i = 0; i < players.Count; i++) {
			players[i].characterModelRef.gameObject.SetActive(true);
		}
		yield return new WaitForSeconds(0.1f);
		EnvironmentControl.instance.levelRender.customTrigger.Deactivate();
		yield return new WaitForSeconds(0.5f);
		// Clearing the flag lets the shared callback signal the end of the second conversation.
		dialogueComplete = false;
		DialogueController2.instance.LoadDialogue(this.postTeleportConvo, dialogueEnd, null);
		while(!dialogueComplete) {
			yield return null;
		}
	}
}
