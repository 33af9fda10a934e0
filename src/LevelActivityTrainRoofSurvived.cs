/*
 * After a one-second pause, opens the door of the train-roof level render, waits two seconds, then
 * plays the completion conversation until it ends.
 */
using System.Collections;

public class LevelActivityTrainRoofSurvived : LevelActivity {
	public string completedLevelConvo;

	public override IEnumerator StartActivity() {
		yield return new UnityEngine.WaitForSeconds(1f);
		((LevelRenderTrainRoof)EnvironmentControl.instance.levelRender).OpenDoor();
		yield return new UnityEngine.WaitForSeconds(2.0f);

		bool dialogueComplete = false;
		System.Action a = () => { dialogueComplete = true; };

		DialogueController2.instance.LoadDialogue(this.completedLevelConvo, a, null);
		while(!dialogueComplete) {
			yield return null;
		}
	}
}
