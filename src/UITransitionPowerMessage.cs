/*
 * Shows a prompt while the current player character has any ready special power. It stops after
 * the power info panel reports a completion event while the prompt has been shown.
 * ActivateAsNeeded starts a per-frame coroutine that shows or hides the prompt. Start hooks
 * SpecialPowerInfoOpened into UITransitionPower's completion events, and that handler sets the
 * flag that ends the loop.
 */
using System.Collections;
using UnityEngine;

public class UITransitionPowerMessage : UITransition
{
    MasterControl masterControl;
    bool openedInfoBox;
    /// <summary>
    /// Set the first time the prompt shows and never reset here. Because openedInfoBox is reset at
    /// each routine start but this flag is not, any completion event during a later run ends that
    /// run too.
    /// </summary>
    bool wasActivated;

    void Start()
    {
        masterControl = MasterControl.instance;

        // Connect to completion event on other script
        UITransitionPower.instance.completeEvents += SpecialPowerInfoOpened;
    }

    public void ActivateAsNeeded()
    {
        StartCoroutine(ActivateAsNeededRoutine());
    }

    IEnumerator ActivateAsNeededRoutine()
    {
        openedInfoBox = false;

        while (!openedInfoBox)
        {
            // Check to see if powers are ready
            bool haveReadyPower = false;

            if (masterControl.currCharacter is PlayerStateControl)
            {
                // A power counts only during the player's EvaluateTurn state, with the game UI
                // active and no selection in progress. Null power slots are skipped.
                if (UITransitionGame.instance.isActivated &&
                    masterControl.currCharacter.state == CharacterStateControl.State.EvaluateTurn &&
                    !(masterControl.currCharacter as PlayerStateControl).selectionControlRef.selectionInProgress)
                {
                    for (int i = 0; i < masterControl.currCharacter.specialPowers.Length; i++)
                    {
                        if (masterControl.currCharacter.specialPowers[i] != null &&
                            masterControl.currCharacter.specialPowers[i].IsReady())
                        {
                            haveReadyPower = true;
                        }
                    }
                }
            }

            // Each frame, the prompt's visibility follows haveReadyPower, and the prompt is
            // toggled only when it differs.
            if (haveReadyPower && !isActivated)
            {
                wasActivated = true;
                Activate();
            }

            if (!haveReadyPower && isActivated)
            {
                Deactivate();
            }

            yield return null;
        }

        // When the loop ends, the prompt is hidden if it is still shown.
        if (isActivated)
            Deactivate();
    }

    void SpecialPowerInfoOpened(CompletionType type)
    {
        if (wasActivated)
            openedInfoBox = true;
    }
}
