/*
 * Plays the convo dialogue when started and never activates itself mid-level, since
 * CheckMidLevelActivation always returns false. alreadyDone is set at the start of StartActivity.
 * The dialogue is skipped when there is no controller or the name is empty.
 */
using System.Collections;

using UnityEngine;

public class LevelActivityForcedMutation : LevelActivity
{
	public string convo;
	public bool alreadyDone;

    public override IEnumerator StartActivity()
    {
        alreadyDone = true;

        if (DialogueController2.instance && !string.IsNullOrEmpty(convo))
        {
            bool dialogueComplete = false;
            System.Action dialogueEnd = delegate () {
                dialogueComplete = true;
            };

            DialogueController2.instance.LoadDialogue(convo, dialogueEnd, null, 0.1f, false, false, true, "");
            while (!dialogueComplete)
            {
                yield return null;
            }
        }
    }

	public override bool CheckMidLevelActivation()
	{
		return false;
	}
}
