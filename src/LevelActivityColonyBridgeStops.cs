/*
 * Plays the almost-there conversation, deactivates the level render's custom trigger, waits seven
 * seconds, then plays the completion conversation. One flag is reused and reset between the two.
 */
using System.Collections;
using UnityEngine;

public class LevelActivityColonyBridgeStops : LevelActivity
{
	/// <summary>
	/// These are default conversation names; inspector values replace them.
	/// </summary>
	public string convoNameAlmostThere = "4.05.E";
	public string convoNameComplete = "4.05.F";

	public override IEnumerator StartActivity()
	{
		bool dialogueComplete = false;
		System.Action dialogueEnd = delegate () { dialogueComplete = true; };
		DialogueController2.instance.LoadDialogue(convoNameAlmostThere, dialogueEnd);
		while (!dialogueComplete) { yield return null; }

		EnvironmentControl.instance.levelRender.customTrigger.Deactivate();

		yield return new WaitForSeconds(7f);

		dialogueComplete = false;
		DialogueController2.instance.LoadDialogue(convoNameComplete, dialogueEnd);
		while (!dialogueComplete) { yield return null; }
	}
}
