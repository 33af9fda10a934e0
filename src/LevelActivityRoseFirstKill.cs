/*
 * Plays a conversation the first time any character whose type name contains "jackal" shows up in
 * the kill list. The mid-level check latches hasBeenRun as soon as it returns true, so the
 * conversation can only start once. StartActivity does nothing when there is no
 * DialogueController2 instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelActivityRoseFirstKill : LevelActivity
{
    // Init

    public string conversationFileName;

    // Runtime.

    private bool hasBeenRun;
    
    //====================
    // Mid Level Checks
    //====================

    public override bool CheckMidLevelActivation()
    {
        // After the first match this is never true again, so the scan of the kill list stops.
        if (hasBeenRun == false)
        {
            for (int i = 0; i < MasterControl.instance.charactersKilled.Count; i ++)
            {
                // A case-insensitive substring test on the enum's name, so any character type
                // whose name includes "Jackal" matches.
                if (MasterControl.instance.charactersKilled[i].characterType.ToString().ToLower().Contains("jackal"))
                {
                    // Latched here in the check rather than in StartActivity, so the activity is
                    // requested only once.
                    hasBeenRun = true;
                    return true;
                }
            }
        }

        return false;
    }

    //====================
    // Running
    //====================

    public override IEnumerator StartActivity()
    {
        // Without a dialogue controller the coroutine ends at once and no conversation is shown.
        if (DialogueController2.instance)
        {
            bool dialogueComplete = false;

            System.Action dialogueCompleteDelegate = delegate ()
            {
                dialogueComplete = true;
            };

            DialogueController2.instance.LoadDialogue(conversationFileName, dialogueCompleteDelegate);
            while (!dialogueComplete) { yield return null; }

        }
    }
}
