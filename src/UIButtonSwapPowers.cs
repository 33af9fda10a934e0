using UnityEngine;

/// <summary>
/// Shows the swap-powers button only during a player's turn while that player holds a power swap
/// token; a click spends the token and opens power selection.
/// </summary>
public class UIButtonSwapPowers : UIButtonSimpleTintSwap
{
    public GameObject buttonRenderRoot;
    public TriggerStandard activeFX;
    private void Start()
    {
        // Sign ourselves up to listen to when the player's turn starts and ends.
        MasterControl.instance.turnStartedEvents += TurnStarted;
        MasterControl.instance.turnCompletedEvents += TurnEnded;
    }
    /// <summary>
    /// Every turn starts hidden, so a token left over from another character never shows the button
    /// on an enemy turn.
    /// </summary>
    private void TurnStarted(CharacterStateControl characterControl)
    {
        SetInactive();

        if (characterControl is PlayerStateControl)
        {
            PlayerStateControl pscRef = characterControl as PlayerStateControl;
            if ((characterControl as PlayerStateControl).hasPowerSwapToken)
            {
                // Activate at the start of the player's turn if they have a token.
                SetActive(false);
            }

            // Sign ourselves up to listen to when the player uses up a special power.
            pscRef.powerUsedEvents += PlayerPowerUsed;

            PickupControl.instance.pickupEvents += CharacterPickedUpSomething;
        }
    }

    /// <summary>
    /// Unsubscribing is done per turn; removing a handler that was never added is harmless for C#
    /// events.
    /// </summary>
    private void TurnEnded(CharacterStateControl characterControl)
    {
        SetInactive();

        if (characterControl is PlayerStateControl)
        {
            PickupControl.instance.pickupEvents -= CharacterPickedUpSomething;

            PlayerStateControl pscRef = (characterControl as PlayerStateControl);
            // Stop listening to when the player uses up a special power.
            pscRef.powerUsedEvents -= PlayerPowerUsed;
        }
    }

    // If character uses the Justice power, we deactivate the button.
    private void PlayerPowerUsed(PlayerStateControl playerStateControl, SpecialPower power)
    {
        if (power.GetPowerType() == SpecialPower.SpecialType.Justice)
        {
            SetInactive();
        }
    }

    // Add the swap power toen to the player if they get the pickup.
    private void CharacterPickedUpSomething(CharacterStateControl characterControl, Pickup pickup)
    {
        if (characterControl is PlayerStateControl)
        {
            PlayerStateControl pscRef = characterControl as PlayerStateControl;
            if (pickup.pickupType == PickupControl.PickupType.JusticeCoin)
            {
                if (!pscRef.hasPowerSwapToken)
                {
                    pscRef.hasPowerSwapToken = true;
                    SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// showFX is true only for a token gained mid-turn; the turn-start reveal stays quiet.
    /// </summary>
    public void SetActive(bool showFX = false)
    {
        buttonRenderRoot.SetActive(true);

        if (showFX)
        {
            activeFX.Activate();
        }
    }
    public void SetInactive()
    {
        buttonRenderRoot.SetActive(false);
    }

    // Override the parent class stuff to execute the button action.
    protected override void ButtonClicked()
    {
        base.ButtonClicked();

        // Only a player character can spend the token; on any other character the click does
        // nothing past the base handling.
        if (MasterControl.instance.currCharacter is PlayerStateControl)
        {
            PlayerStateControl pscRef = MasterControl.instance.currCharacter as PlayerStateControl;
            pscRef.selectionControlRef.ClearSelectionIfSafe();

            DarkTonic.MasterAudio.MasterAudio.PlaySound("UIAttractAttention");

            // The game is paused before the selection UI opens and only unpaused in
            // SelectionClosed, so the back button action must be set or the game stays paused.
            MasterControl.instance.Pause();
            UITransitionGame.instance.Deactivate();
            UITransitionCharacterSwitcher.instance.Activate(pscRef.playerType, true, UITransitionCharacterSwitcher.CharacterBackground.None, true);
            // Activate the attack selection menu and attach callback methods to the back and selection buttons.
            UISelectPowers.instance.Activate(SpecialPower.SpecialType.Melee);
            UITransitionCharacterSwitcher.instance.SetBackButtonAction(SelectionClosed);

            // Use up this character's swap power token & cost
            pscRef.hasPowerSwapToken = false;
            pscRef.specialPowerControl.PayHotswapCost();
            SetInactive();
        }
    }

    /// <summary>
    /// Undoes ButtonClicked in reverse: closes the switcher and menu, resumes play and restores the
    /// current character's UI before checking for swapped powers.
    /// </summary>
    private void SelectionClosed()
    {
        UITransitionCharacterSwitcher.instance.Deactivate();
        UISelectPowers.instance.Deactivate();
        MasterControl.instance.UnPause();
        UITransitionGame.instance.Activate();
        UITransitionGame.instance.ActivatePlayerCharacterUI(MasterControl.instance.currCharacter);

        if (MasterControl.instance.currCharacter is PlayerStateControl)
        {
            PlayerStateControl pscRef = MasterControl.instance.currCharacter as PlayerStateControl;
            pscRef.specialPowerControl.CheckForSwappedPowers(pscRef);
        }
    }
}
