/*
 * Optionally plays a conversation, then shows the new-objective banner and swaps in the objective
 * once it ends. The conversation and its pauses are skipped when no file is set; with a file but
 * no dialogue controller, only the 0.5-second pause remains.
 */
using System.Collections;
using UnityEngine;

public class LevelActivitySwitchPrimary : LevelActivity {
	public MissionObjective newPrimaryObjective;

	[HeaderAttribute("optional")]
	[SpaceAttribute(10)]
	public string conversationFile;

	public override IEnumerator StartActivity() {
		if(!string.IsNullOrEmpty(conversationFile)) {
			if(DialogueController2.instance) {
				
				yield return new WaitForSeconds(0.25f);
				if(!string.IsNullOrEmpty(this.conversationFile)) {
					bool dialogueComplete = false;
					System.Action a = () => { dialogueComplete = true; };
					DialogueController2.instance.LoadDialogue(this.conversationFile, a, null);
					while(!dialogueComplete) {
						yield return null;
					}
				} else {
					Debug.LogWarning("Conversation Level Activity does not have a conversation file.");
				}
			}
			yield return new WaitForSeconds(0.5f);
		}
		UITransitionNewPrimary.instance.Activate(this.newPrimaryObjective.GetUIMissionName());
		while(UITransitionNewPrimary.instance.isActivated) {
			yield return null;
		}
		MasterControl.instance.currLevelControl.SwapPrimaryObjective(this.newPrimaryObjective);
	}
}
