/*
 * Runs a scripted exit for an InitiateConfessorControl: an optional conversation, that character's
 * own Despawn coroutine, then an optional second conversation. The conversation names can be
 * overwritten from the current level's LevelControlSpecialData, and Init must have supplied
 * sixControl before StartActivity reaches the despawn step.
 */
using System;
using System.Collections;
using UnityEngine;

public class LevelActivitySixKilled : LevelActivity {
	public InitiateConfessorControl sixControl;
	public string convoFilePre;
	public string convoFilePost;
	public bool lookupConvoFromLevelSpecialData = true;

	public void Init(InitiateConfessorControl a_sixControl) {
		this.sixControl = a_sixControl;
	}

	public override IEnumerator StartActivity() {
		LevelControlSpecialData levelControlSpecialData = MasterControl.instance.currLevelControl.GetComponent<LevelControlSpecialData>();

		// Level data replaces the inspector names only when the flag is set and the component
		// exists; otherwise the serialized names are used.
		if(lookupConvoFromLevelSpecialData && levelControlSpecialData != null) {
			convoFilePre = levelControlSpecialData.sixDespawnPreConvo;
			convoFilePost = levelControlSpecialData.sixDespawnPostConvo;
		}

		yield return new WaitForSeconds(1.0f);
		bool dialogueComplete = false;
		// One callback serves both conversations and only ever sets the flag to true, so the flag
		// must be cleared before the second load.
		Action dialogueEnd = () => { dialogueComplete = true; };

		if(!string.IsNullOrEmpty(convoFilePre)) {
			DialogueController2.instance.LoadDialogue(convoFilePre, dialogueEnd, null);
			while(!dialogueComplete) {
				yield return null;
			}
		}
		yield return new WaitForSeconds(0.5f);
		yield return StartCoroutine(this.sixControl.Despawn());
		yield return new WaitForSeconds(0.25f);
		dialogueComplete = false; //reset for post conversation
		if(!string.IsNullOrEmpty(convoFilePost)) {
			DialogueController2.instance.LoadDialogue(convoFilePost, dialogueEnd, null);
			while(!dialogueComplete) {
				yield return null;
			}
		}
	}
}
