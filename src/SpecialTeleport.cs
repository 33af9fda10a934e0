/*
 * Moves the character to a chosen tile: the player marks a target and confirms, then the character
 * leaves its own tile and is placed on the target. CharacterPowerActivated runs the flow as a
 * coroutine. FieldElementClicked moves targetElement and its indicator as tiles are picked, and it
 * accepts only the character's own tile, a tile holding a collectible, or an unlocked exit. On
 * touch input, Confirm and Cancel buttons end the wait; with a gamepad, the wait ends on the first
 * accepted pick and counts as confirmed. After the move, a collectible on the target is picked up,
 * collectibles respawn, and landing on an exit calls ExitLevelMoveOffScreen.
 */
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using DarkTonic.MasterAudio;
using I2.Loc;

public class SpecialTeleport : SpecialPower
{ 
    public TriggerStandard teleportFXOut;
    public TriggerStandard teleportFXIn;

    /// <summary>
    /// Currently marked tile. It starts as the character's own tile, so confirming without another
    /// pick places the character back where it stands.
    /// </summary>
    FieldElement targetElement;
    /// <summary>
    /// Gamepad-only wait flag, cleared by FieldElementClicked when a pick is accepted.
    /// </summary>
    bool waitingForInput;

    //--------------------------------------------------------------------
    public override string GetPowerName()
    {
        return ScriptLocalization.Power_Name.Teleport;
    }
    //--------------------------------------------------------------------
    public override string GetDescription()
    {
        return ScriptLocalization.Power_Desc.Teleport;
    }
    //--------------------------------------------------------------------
    public override string GetRangeString()
    {
        return ScriptLocalization.Power.UnlimitedRange;
    }
    //--------------------------------------------------------------------
    public override System.Collections.IEnumerator CharacterPowerActivated()
    {
        HideUI(true);
        ShowSpecialInfo("Select a position, then touch OK");

        bool cancelButtonClicked = false;
        // The Cancel button is offered only without a gamepad. With a gamepad this coroutine has
        // no cancel path and always goes on to the teleport.
        if (!GamepadInputManager.instance.gamePadInputEnabled)
        {
            System.Action cancelAction = () =>
            {
                cancelButtonClicked = true;
            };
            UITransitionSpecialCancel.instance.Activate(cancelAction);
        }

        FieldElementTracker elementTracker = characterStateController.GetComponent<FieldElementTracker>();
        if (elementTracker) elementTracker.DeactivateImmediately();

        // Starting on the character's own tile gives the indicator a valid tile to hide when the
        // first pick moves it.
        targetElement = characterStateController.characterFieldElement;
        targetElement.ShowTargetIndicator();

        SelectionControl selectionControl = characterStateController.GetComponent<SelectionControl>();
        selectionControl.elementTouchedEvent += FieldElementClicked;

        if (GamepadInputManager.instance.gamePadInputEnabled)
        {
            UIGamePadCharacterPicker.instance.elementTouchedEvent += FieldElementClicked;
            UIGamePadCharacterPicker.instance.ActivateForPowerSelectLocation(characterStateController);

            waitingForInput = true;
            // With a gamepad, this waits until a pick is accepted; a rejected pick has closed the
            // picker, so it is opened again for another choice.
            while (waitingForInput)
            {
                yield return new WaitForEndOfFrame();
                if (waitingForInput && !UIGamePadCharacterPicker.instance.isActivated)
                {
                    UIGamePadCharacterPicker.instance.ActivateForPowerSelectLocation(characterStateController);
                }
            }
        }
        else
        {
            selectionControl.SetActive(SelectionControl.ActiveState.Clicking);
        }

        bool confirmClicked = false;
        if (!GamepadInputManager.instance.gamePadInputEnabled)
        {
            System.Action confirmAction = () =>
            {
                confirmClicked = true;
            };
            UITransitionSpecialConfirm.instance.Activate(confirmAction);

            // Polls once per frame until either button's callback sets its flag.
            while (!confirmClicked && !cancelButtonClicked)
            {
                yield return null;
            }
        }
        else confirmClicked = true;

        targetElement.HideTargetIndicator();
        UITransitionSpecialConfirm.instance.Deactivate();
        UITransitionSpecialCancel.instance.Deactivate();
        HideSpecialInfo();

        selectionControl.elementTouchedEvent -= FieldElementClicked;
        if (GamepadInputManager.instance.gamePadInputEnabled)
        {
            UIGamePadCharacterPicker.instance.elementTouchedEvent -= FieldElementClicked;
        }
        selectionControl.SetActive(SelectionControl.ActiveState.Disabled);


        FieldElement exitPoint = null;

        // Runs on confirm only. A cancel skips straight to restoring the UI and leaves the
        // character where it was.
        if (confirmClicked)
        {
            PayCost();
            characterStateController.characterModelRef.PlaySpecialPowerAnim();
            // The 0.6 second pause lets the power animation play before the sound, and the out
            // effect is placed at the old position before the model moves.
            yield return new WaitForSeconds(0.6f);

            MasterAudio.PlaySound("Teleport");

            teleportFXOut.transform.position = characterStateController.characterModelRef.transform.position;
            teleportFXOut.Activate();
            yield return new WaitForSeconds(0.1f);

            // The collectible is read from targetElement and picked up before the tile is cleared.
            Collectible targetCollectible = targetElement.GetCollectible();
            if (targetCollectible)
            {
                targetCollectible.PickedUp();
            }

            // Read before RemoveObject runs on the tile. The result is held so the level exit
            // starts only after the UI and tracker are back.
            if (targetElement.GetObject() is ExitPoint) exitPoint = targetElement;

            targetElement.RemoveObject();
            // Clears the target tile, then the character's current tile. When the target is the
            // character's own tile, both calls act on the same tile.
            characterStateController.characterFieldElement.RemoveObject();

            teleportFXIn.transform.position = targetElement.GetLocator().position;
            teleportFXIn.Activate();
            // The controller's tile is updated before PlaceObject puts the model on it, and this
            // coroutine waits for the placement to finish.
            characterStateController.SetCharacterFieldElement(targetElement);

            yield return StartCoroutine(targetElement.PlaceObject(characterStateController.characterModelRef, true, true));

            EnvironmentControl.instance.activeObjectFX.transform.position = targetElement.GetLocator().position;

            CollectibleControl.instance.RespawnCollectibles();

            yield return new WaitForSeconds(1.0f);
        }

        ShowUI();
        if (elementTracker) elementTracker.Activate(characterStateController);

        if (exitPoint != null)
        {
            characterStateController.ExitLevelMoveOffScreen(exitPoint);
        }
    }

    //--------------------------------------------------------------------
    protected virtual System.Collections.IEnumerator PowerAction()
    {
        yield break;
    }
    //--------------------------------------------------------------------
    protected void FieldElementClicked(FieldElement element)
    {
        // A repeat pick of the marked tile returns here with waitingForInput still set, so the
        // gamepad wait goes on.
        if (element == targetElement) return;

        FieldElementObject elementObj = element.GetObject();

        // Tiles without an object are never accepted, and neither are tiles whose object is
        // something other than the character, a collectible or an unlocked exit.
        if (elementObj)
        {
            if (elementObj == characterStateController.characterModelRef)
            {
                //Show target indicator on the player model
                targetElement.HideTargetIndicator();
                targetElement = element;
                targetElement.ShowTargetIndicator();
            }
            else if (elementObj is Collectible)
            {                
                targetElement.HideTargetIndicator();
                targetElement = element;
                targetElement.ShowTargetIndicator();
            }
            else if (elementObj is ExitPoint && !(elementObj as ExitPoint).IsLocked())
            {                
                targetElement.HideTargetIndicator();
                targetElement = element;
                targetElement.ShowTargetIndicator();
            }

            // Set only when the tile was accepted as the new target, so the gamepad wait ends
            // only on a valid selection.
            if (element == targetElement) waitingForInput = false;
        }
    }
}
