/*
 * Waits until a character of the configured type is spawned in the turn list, then plays a
 * conversation and despawns that character. CheckMidLevelActivation can return true only once
 * because hasBeenRun latches, and StartActivity sets it too, so a direct start also blocks later
 * activation.
 */
using System;
using System.Collections;
using UnityEngine;

public class LevelActivitySixMemorialFallen : LevelActivity {
	private bool hasBeenRun = false;
	public string conversationFile;
	public Sprite optionalConversationBackground;
	public CharacterType characterType = CharacterType.InitiateConfessor;
	public float delay = 0.0f;
	public bool dontDeactivateBackground = false;

	public override bool CheckMidLevelActivation() {
		if(!this.hasBeenRun) {
			for(int i = 0; i < MasterControl.instance.characterTurnList.Count; i++) {
				if(MasterControl.instance.characterTurnList[i].isSpawned && MasterControl.instance.characterTurnList[i].characterType == this.characterType) { //We've Spawned... It's time.
					hasBeenRun = true;
					return true;
				}
			}
		}
		return false;
	}

	public override IEnumerator StartActivity() {
		InitiateConfessorControl six = null;

		// The scan does not stop at the first match, so with several matching entries the last one
		// is used; the cast gives null when that entry is not an InitiateConfessorControl, which
		// leads to the warning branch.
		for(int i = 0; i < MasterControl.instance.characterTurnList.Count; i++) {
			if(MasterControl.instance.characterTurnList[i].characterType == this.characterType) {
				six = MasterControl.instance.characterTurnList[i] as InitiateConfessorControl;
			}
		}

		this.hasBeenRun = true;
		// Without a dialogue controller the conversation is skipped and the sequence goes straight
		// to the one-second pause.
		if(DialogueController2.instance) {
			bool dialogueComplete = false;
			Action a = () => { dialogueComplete = true; };
			DialogueController2.instance.LoadDialogue(this.conversationFile, a, optionalConversationBackground, delay, dontDeactivateBackground);
			while(!dialogueComplete) {
				yield return null;
			}
		}

		yield return new WaitForSeconds(1.0f);
		if(six) {
			yield return StartCoroutine(six.Despawn());
			yield return new WaitForSeconds(1.0f);
		} else {
			Debug.LogWarning("LevelActivitySixMemorialFallen could not find a reference to Six. why?");
		}
	}
}
