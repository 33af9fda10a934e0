/*
 * Plays a one-off conversation when Seven or Doc appears in the level's kill list. The mid-level
 * check and StartActivity both scan MasterControl's charactersKilled through the same helper. The
 * two shown flags stop any conversation from repeating.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelActivityReactorDeathConvo : LevelActivity
{
    // Init.

    public string sevenIsDeadConvo;
    public string docIsDeadConvo;

    // Runtime.

    bool shownSeven;
    /// <summary>
    /// Both flags are set only inside StartActivity; the activation check treats either one being
    /// set as "done".
    /// </summary>
    bool shownDoc;

    public override bool CheckMidLevelActivation ()
    {
        // Once either conversation has played, this check never fires again, even if the other
        // character dies later.
        if (shownSeven || shownDoc) { return false; }

        bool sevenIsDead;
        bool docIsDead;

        // Reports true when Seven, Doc or both are in the kill list; which conversation plays is
        // decided in StartActivity.
        CheckForCharactersAlive(out sevenIsDead, out docIsDead);

        if (sevenIsDead || docIsDead)
        {
            return true;
        }

        return false;

    }

    public override IEnumerator StartActivity()
    {
        bool sevenIsDead;
        bool docIsDead;
        bool dialogueComplete;

        System.Action dialogueCompleteDelegate;

        CheckForCharactersAlive(out sevenIsDead, out docIsDead);

        // Seven's conversation wins when both are dead, because the else branch is only tried when
        // this one is skipped.
        if (sevenIsDead && shownSeven == false)
        {
            // The flag is set before the dialogue starts, so a check that runs during the
            // conversation already sees it.
            shownSeven = true;

            dialogueComplete = false;
            dialogueCompleteDelegate = delegate ()
            {
                dialogueComplete = true;
            };
            
            DialogueController2.instance.LoadDialogue(sevenIsDeadConvo, dialogueCompleteDelegate);
            while (!dialogueComplete) { yield return null; }
        }
        else if(docIsDead && shownDoc == false)
        {
            // Same pattern as Seven's branch: mark as shown first, then load the conversation and
            // poll until its callback fires.
            shownDoc = true;

            dialogueComplete = false;
            dialogueCompleteDelegate = delegate ()
            {
                dialogueComplete = true;
            };

            DialogueController2.instance.LoadDialogue(docIsDeadConvo, dialogueCompleteDelegate);
            while (!dialogueComplete) { yield return null; }
        }
    }
    
    /// <summary>
    /// The out names say "dead" despite the method name: each one is true when that player type
    /// appears in the kill list.
    /// </summary>
    private void CheckForCharactersAlive(out bool sevenDead, out bool docDead)
    {
        sevenDead = false;
        docDead = false;

        // Entries that are not PlayerStateControl are ignored; duplicates only set the same flag
        // again.
        for (int i = 0; i < MasterControl.instance.charactersKilled.Count; i++)
        {
            if (MasterControl.instance.charactersKilled[i] is PlayerStateControl)
            {
                PlayerStateControl playerKilled = MasterControl.instance.charactersKilled[i] as PlayerStateControl;

                if (playerKilled.playerType == PlayerType.Doc)
                {
                    docDead = true;
                }

                if (playerKilled.playerType == PlayerType.Seven)
                {
                    sevenDead = true;
                }
            }
        }
    }
}
