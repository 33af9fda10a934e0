/*
 * Shows a localized game tip once, on a given round, and only when tips are enabled, the level is
 * not complete and it has been failed fewer than two times. It can also require that the next
 * character to act is a player. StartActivity waits an optional delay and then waits until the tip
 * is closed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelActivityShowGameTip : LevelActivity
{
    //===========================
    // Init.
    //===========================

    public float delay = 0f;
    /// <summary>
    /// A localization key; the shown text is looked up with ScriptLocalization.Get.
    /// </summary>
    public string messageKey;
    /// <summary>
    /// Compared for exact equality with roundCount, so the tip can only appear during that round.
    /// </summary>
    public int activateOnTurn;
    /// <summary>
    /// When true, the tip waits within that round until the next character is a PlayerStateControl.
    /// </summary>
    public bool mustBePlayersTurn;

    //===========================
    // Runtime
    //===========================

    public bool hasBeenRun;

    //===========================
    // Methods
    //===========================

    public override bool CheckMidLevelActivation()
    {
        // Only show once.
        if (hasBeenRun == false)
        {
            // Only show if game tips are enabled, the level is not yet complete and has been failed fewer than two times.
            if (SaveControl.instance.GetGameTipsDisabled() == false && SaveControl.instance.GetLevelComplete(MasterControl.instance.currLevelControl.name) == false
                && SaveControl.instance.GetNumTimesFailedLevel(MasterControl.instance.currLevelControl.name) < 2)
            {
                // The completion, failure and tip settings are checked first; if any of them
                // blocks, hasBeenRun stays false and later checks try again.
                if (activateOnTurn == MasterControl.instance.roundCount)
                {
                    if (mustBePlayersTurn)
                    {
                        // If it is not a player's turn, the flag stays false, so a later check in
                        // the same round can still fire.
                        if (MasterControl.instance.nextCharacter is PlayerStateControl)
                        {
                            hasBeenRun = true;
                            return true;
                        }
                    }
                    else
                    {
                        // Latched in the check, so the tip is requested at most once.
                        hasBeenRun = true;
                        return true;
                    }
                }
            }
        }

        return false;
    }

    public override IEnumerator StartActivity ()
    {
        // A delay of zero or less skips the wait entirely.
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }

        bool isComplete = false;

        System.Action gameTipClosed = delegate ()
        {
            isComplete = true;
        };

        // The close callback sets the flag that the loop below polls, so the activity lasts until
        // the player closes the tip.
        TutorialGameTip.instance.Activate(I2.Loc.ScriptLocalization.Get(messageKey), gameTipClosed);

        while (isComplete == false)
        {
            yield return null;
        }
    }
}
