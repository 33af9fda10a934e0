/*
 * Unlocks the level's first exit and plays a conversation on each round listed in
 * activateOnRounds. The next mid-level check, or any character leaving, locks the exit again.
 * currentRound indexes both arrays together and goes up by one after each run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;

public class LevelActivityShipTeleport : LevelActivity
{
    //=========================================

    [Space(8)]
    public int[] activateOnRounds;
    /// <summary>
    /// Matched to activateOnRounds by index; a round whose index is past the end of this array
    /// unlocks the exit without a conversation.
    /// </summary>
    public string[] activateConvos;

    /// <summary>
    /// Index of the next entry in activateOnRounds to wait for; it only goes up, after
    /// StartActivity finishes.
    /// </summary>
    private int currentRound = 0;
    private bool exitUnlocked;

    /// <summary>
    /// Fetched once in Init; every lock and unlock goes through this one exit.
    /// </summary>
    private ExitPoint exitPoint;

    //=========================================

    public override void Init ()
    {
        base.Init();

        exitPoint = GameField.instance.GetFirstExitInLevel();
    }

    //=========================================

    public override bool CheckMidLevelActivation ()
    {
        // Once the exit has been unlocked, the next check locks it again so later rounds can run.
        if (exitUnlocked)
        {
            // A check that locks the exit returns false without testing the round, so the next
            // activation can happen at the earliest on the following check.
            exitPoint.Lock();
            exitUnlocked = false;
        }
        else if (currentRound < activateOnRounds.Length && MasterControl.instance.roundCount == activateOnRounds[currentRound])
        {
            // For example, with rounds {2, 5}: the check fires when roundCount is 2, and after the
            // run currentRound is 1, so it then waits for round 5.
            return true;
        }

        return false;
    }

    //=========================================

    public override IEnumerator StartActivity ()
    {
        // Show Conversation

        exitPoint.Unlock("");
        // Set as the exit unlocks; both the next check and CharacterExited read it to lock the
        // exit again.
        exitUnlocked = true;

        if (currentRound < activateConvos.Length)
        {
            bool dialogueComplete = false;
            System.Action dialogueCompleteDelegate = delegate ()
            {
                dialogueComplete = true;
            };

            DialogueController2.instance.LoadDialogue(activateConvos[currentRound], dialogueCompleteDelegate);
            while (!dialogueComplete) { yield return null; }
        }

        // Goes up even when no conversation was played, so the two arrays stay matched by index.
        currentRound++;
    }

    /// <summary>
    /// Locks the exit as a character leaves, but leaves exitUnlocked set, so the next check locks
    /// it again and then clears the flag.
    /// </summary>
    public override void CharacterExited(CharacterStateControl characterStateControl)
    {
        if (exitUnlocked)
        {
            exitPoint.Lock();
        }
    }
}
