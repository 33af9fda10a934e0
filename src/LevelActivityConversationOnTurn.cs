/*
 * Extends LevelActivityOnTurn with a conversation: after preDelay it plays the named dialogue,
 * waits for its end callback, then pauses a fixed 1.5 seconds.
 */
using System;
using System.Collections;
using UnityEngine;

public class LevelActivityConversationOnTurn : LevelActivityOnTurn
{
	public string conversation;
	public float preDelay;

	public override IEnumerator StartActivity()
	{
		yield return new WaitForSeconds(preDelay);

        

		// With an empty name only the preDelay wait happens, and the fixed pause is skipped.
		if(!string.IsNullOrEmpty(conversation))
		{
			bool dialogueComplete = false;
			Action dialogueEnd = delegate ()
			{
				dialogueComplete = true;
			};

			if(!string.IsNullOrEmpty(conversation))
			{
				DialogueController2.instance.LoadDialogue(conversation, dialogueEnd, null, 0f, false, false, true, "");
				while (!dialogueComplete)
				{
					yield return null;
				}
			}

			yield return new WaitForSeconds(1.5f);
		}

		yield return null;
	}
}
