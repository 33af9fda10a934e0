/*
 * Sets the health of every active player of the chosen type, either to a fixed value or to a
 * fraction of current max health. For each match it also starts a separate coroutine that waits
 * for the spawn animations, shows an "Injured" swipe and plays the damage animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelActivitySetHealth : LevelActivity
{
    //====================
    // Init
    //====================

    public PlayerType player;
    /// <summary>
    /// Used only when setAtPercentage is false.
    /// </summary>
    public int setToHealth;

    /// <summary>
    /// When true, percentage (0 to 1) replaces setToHealth.
    /// </summary>
    public bool setAtPercentage;
    [Range(0f, 1f)]
    public float percentage;

    //--------------------------------------------------

    public override IEnumerator StartActivity()
    {
        // Set Health.

        List<PlayerStateControl> allPlayers = MasterControl.instance.GetActivePlayerControllers();

        for(int i = 0; i < allPlayers.Count; i ++)
        {
            if (allPlayers[i].playerType == player)
            {
                // The feedback coroutine is started before health changes and runs on its own;
                // StartActivity does not wait for it.
                StartCoroutine(ShowInjuredFeedback(allPlayers[i]));

                if (setAtPercentage == false)
                {
                    allPlayers[i].SetHealth(setToHealth);
                }
                else
                {
                    // For example, max 12 with 0.25 gives 3; max 10 with 0.25 gives 2.5, which
                    // Mathf.RoundToInt rounds to the even 2.
                    allPlayers[i].SetHealth(Mathf.RoundToInt(allPlayers[i].currMaxHealth * percentage));
                }
            }
        }

        yield return null;
    }

    /// <summary>
    /// Delays the feedback until the character has finished spawning, so it also works when this
    /// runs at level start.
    /// </summary>
    private IEnumerator ShowInjuredFeedback(CharacterStateControl injuredCharacter)
    {
        while (injuredCharacter.characterModelRef.hasAlreadyPlayedSpawnAnims == false)
        {
            yield return null;
        }

        yield return new WaitForSeconds(1f);

        UIPowerInfoSwipe.instance.ActivateOnCharacter(injuredCharacter.characterModelRef, I2.Loc.ScriptLocalization.UI.Injured.ToUpper());

        yield return new WaitForSeconds(0.25f);

        // The damage animation blends in after the label, once the quarter-second pause has
        // passed.
        injuredCharacter.characterModelRef.animator.CrossFade("Damage", 0.1f);

        yield return null;
    }
}
