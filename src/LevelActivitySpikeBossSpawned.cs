/*
 * Fires once, when any character in the turn list has a type name containing "jackalthug_boss"
 * ignoring case; after a two-second pause it plays an optional conversation, swaps in a new
 * primary objective and waits for the banner transition to end.
 */
using System.Collections;
using UnityEngine;

public class LevelActivitySpikeBossSpawned : LevelActivity {
	public MissionObjective newPrimary;
	public string conversationFileName;
	private bool hasBeenRun = false;

	public override bool CheckMidLevelActivation() {
		if(!this.hasBeenRun) {
			for(int i = 0; i < MasterControl.instance.characterTurnList.Count; i++) {
				// Matching on the lowercased enum name accepts every type whose name contains the
				// text, not one exact value.
				if(MasterControl.instance.characterTurnList[i].characterType.ToString().ToLower().Contains("jackalthug_boss")) { //We've Spawned... It's time.
					hasBeenRun = true;
					return true;
				}
			}
		}
		return false;
	}

	public override IEnumerator StartActivity() {
		yield return new WaitForSeconds(2f);
		bool dialogueComplete = false;
		System.Action dialogueEnd = () => { dialogueComplete = true; };
		if(!string.IsNullOrEmpty(this.conversationFileName)) {
			DialogueController2.instance.LoadDialogue(this.conversationFileName, dialogueEnd, null);
			while(!dialogueComplete) {
				yield return null;
			}
		}
		yield return new WaitForSeconds(1f);
		MasterControl.instance.currLevelControl.SwapPrimaryObjective(this.newPrimary);
		UITransitionNewPrimary.instance.Activate(newPrimary.GetUIMissionName());
		while(UITransitionNewPrimary.instance.isActivated) {
			yield return null;
		}
		yield return null;
	}
}
