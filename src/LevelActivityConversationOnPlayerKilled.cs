/*
 * Plays a conversation once after a player of the chosen PlayerType is killed. CharacterKilled
 * latches rightPlayerHasBeenKilled, and CheckMidLevelActivation turns that latch into a single
 * true result. StartActivity then waits preDelay, runs the dialogue until its end callback fires
 * and waits postDelay.
 */
using System.Collections;
using System;

using UnityEngine;

public class LevelActivityConversationOnPlayerKilled : LevelActivity
{
	public PlayerType playerKilled;
	public string conversation;
    public float preDelay = 1.0f;
    public float postDelay = 1.0f;
    private bool rightPlayerHasBeenKilled;

    private bool hasBeenRun;

	public override void CharacterKilled (CharacterStateControl characterStateControl)
	{
		if(characterStateControl is PlayerStateControl && (characterStateControl as PlayerStateControl).playerType == playerKilled)
		{
            rightPlayerHasBeenKilled = true;
		}
	}

	public override bool CheckMidLevelActivation ()
	{
        // hasBeenRun is set here as well as in StartActivity, so a second check returns false even
        // before the activity begins.
        if(!hasBeenRun && rightPlayerHasBeenKilled)
        {
            hasBeenRun = true;
            return true;
        }

		return false;
	}

	public override IEnumerator StartActivity ()
	{
        hasBeenRun = true;
        // With no DialogueController2 instance, both delays are skipped and the coroutine ends at
        // once.
        if (DialogueController2.instance)
        {
            yield return new WaitForSeconds(preDelay);

            bool dialogueComplete = false;
            Action dialogueEnd = delegate () {
                dialogueComplete = true;
            };

            DialogueController2.instance.LoadDialogue(conversation, dialogueEnd, null, 0f, false, false, true, "");
            while (!dialogueComplete)
            {
                yield return null;
            }

            yield return new WaitForSeconds(postDelay);
        }
    }
}
