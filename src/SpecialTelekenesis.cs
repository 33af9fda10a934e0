/*
 * Lets the player pick any field tile that holds a pickup, then flies an effect out to it and
 * carries that tile's first pickup back along an arc to the character, who then collects it.
 * CharacterPowerActivated runs the whole sequence as a coroutine. It marks each tile that has
 * pickups, hooks FieldElementClicked to the touch and gamepad pickers, and polls every frame until
 * FieldElementClicked sets targetElement or the cancel button fires. It then unhooks input and
 * clears the markers, and unless the power was cancelled it pays the cost and runs the flight. The
 * UI and the element tracker are restored on both paths.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using I2.Loc;

public class SpecialTelekenesis : SpecialPower
{ 
    public TriggerStandard telekenesisFX;
    public TriggerStandard pickupGrabbedFX;
    public float fxMovementSpeedScalar = 1;

    /// <summary>
    /// Chosen tile. It is null while waiting for a pick and is set only by FieldElementClicked.
    /// </summary>
    FieldElement targetElement;

    //--------------------------------------------------------------------
    public override string GetPowerName()
    {
        return ScriptLocalization.Power_Name.Telekenesis;
    }
    //--------------------------------------------------------------------
    public override string GetDescription()
    {
        return ScriptLocalization.Power_Desc.Telekenesis;
    }
    //--------------------------------------------------------------------
    public override string GetRangeString()
    {
        return ScriptLocalization.Power.UnlimitedRange;
    }
    //--------------------------------------------------------------------
    public override System.Collections.IEnumerator CharacterPowerActivated()
    {
        // Cleared first so the wait loop below cannot end at once on a tile left over from an
        // earlier use.
        targetElement = null;
        HideUI(true);
        ShowSpecialInfo("Select a pickup");

        bool cancelButtonClicked = false;
        System.Action cancelAction = () =>
        {
            cancelButtonClicked = true;
        };
        UITransitionSpecialCancel.instance.Activate(cancelAction);

        FieldElementTracker elementTracker = characterStateController.GetComponent<FieldElementTracker>();
        // The tracker is off during selection and is switched back on at the end of this
        // coroutine.
        if (elementTracker) elementTracker.DeactivateImmediately();

        //Highlight field elements with pickups
        List<FieldElement> fieldElementsWithPickups = new List<FieldElement>();

        int numCols = GameField.instance.GameFieldCols;
        int numRows = GameField.instance.GameFieldRows;
        // Scans the whole grid and marks only tiles with at least one pickup. The same list later
        // feeds the gamepad picker and the marker cleanup.
        for (int j = 0; j < numRows; j++)
        {
            for (int i = 0; i < numCols; i++)
            {
                FieldElement element = GameField.instance.fieldElements[i, j];
                if (element == null) continue;

                if (element.pickups != null && element.pickups.Count > 0)
                {
                    fieldElementsWithPickups.Add(element);
                    element.ShowTargetIndicator();
                }
            }
        }

        SelectionControl selectionControl = characterStateController.GetComponent<SelectionControl>();
        selectionControl.elementTouchedEvent += FieldElementClicked;
        selectionControl.SetActive(SelectionControl.ActiveState.Clicking);

        if (GamepadInputManager.instance.gamePadInputEnabled)
        {
            UIGamePadCharacterPicker.instance.elementTouchedEvent += FieldElementClicked;
            UIGamePadCharacterPicker.instance.ActivateForPowerSelectLocationFromList(characterStateController, fieldElementsWithPickups);
        }

        // Exits when a pickup tile is chosen or cancel is pressed. If both happen before the
        // check, the cancel flag still wins at the branch below.
        while (targetElement == null)
        {
            if (cancelButtonClicked)
            { 
                break;
            }

            yield return null;
        }

        UITransitionSpecialCancel.instance.Deactivate();
        HideSpecialInfo();

        selectionControl.elementTouchedEvent -= FieldElementClicked;
        // Unsubscribed even without a gamepad, because removing a handler that was never added
        // does nothing on a C# event.
        UIGamePadCharacterPicker.instance.elementTouchedEvent -= FieldElementClicked;
        selectionControl.SetActive(SelectionControl.ActiveState.Disabled);

        for (int i = 0; i < fieldElementsWithPickups.Count; i++)
        {
            fieldElementsWithPickups[i].HideTargetIndicator();
        }

        if (!cancelButtonClicked)
        {
            PayCost();
            yield return new WaitForSeconds(0.5f);
            Vector3 originalPosition = characterStateController.characterModelRef.preferredAttackTransform.position;
            Vector3 targetPosition = targetElement.GetLocator().transform.position;
            float arcHeight = 1;

            float distance = (originalPosition - targetPosition).magnitude;
            float lerp = 0;
            // Speed is in lerp units per second and shrinks with distance, so each leg takes
            // distance × 0.1 / fxMovementSpeedScalar seconds. At distance 20 and scalar 1 the rate
            // is 1 / 2 = 0.5, about two seconds per leg.
            float movementSpeed = (1 / (distance * 0.1f)) * fxMovementSpeedScalar;

            // Without telekenesisFX the outbound flight is skipped and only the return leg below
            // plays.
            if (telekenesisFX != null)
            {
                telekenesisFX.transform.position = originalPosition;
                telekenesisFX.Activate();
                while (lerp < 1)
                {
                    lerp += Time.deltaTime * movementSpeed;
                    // Clamping stops lerp at exactly 1, so the loop ends on the final sample
                    // instead of overshooting it.
                    lerp = Mathf.Clamp01(lerp);
                    float animLerp = EaseHelper.GetTweenValue(0, 1, lerp, EaseHelper.EaseType.easeInCirc);
                    Vector3 position = Utilities.SampleParabola(originalPosition, targetPosition, arcHeight, animLerp);
                    telekenesisFX.transform.position = position;
                    yield return null;
                }
            }

            if (pickupGrabbedFX != null)
            {
                pickupGrabbedFX.transform.position = targetElement.GetLocator().transform.position;    
                pickupGrabbedFX.Activate();
            }

            // Only the first pickup on the tile is carried. FieldElementClicked accepted the tile
            // only while its list was non-empty.
            Pickup targetPickup = targetElement.pickups[0];

            lerp = 0;
            while (lerp < 1)
            {
                lerp += Time.deltaTime * movementSpeed;
                lerp = Mathf.Clamp01(lerp);
                float animLerp = EaseHelper.GetTweenValue(0, 1, lerp, EaseHelper.EaseType.easeInCirc);
                // Start and end are swapped, so the pickup rides the same arc back with the same
                // timing.
                Vector3 position = Utilities.SampleParabola(targetPosition, originalPosition, arcHeight, animLerp);
                // Moves telekenesisFX only when it is set, like the outbound flight above.
                if (telekenesisFX != null) telekenesisFX.transform.position = position;
                targetPickup.transform.position = position;
                yield return null;
            }

            targetPickup.PickedUp(characterStateController);

            if (telekenesisFX != null) telekenesisFX.Deactivate();

            yield return new WaitForSeconds(1.0f);
        }

        ShowUI();
        if (elementTracker) elementTracker.Activate(characterStateController);

        yield return null;
    }

    //--------------------------------------------------------------------
    protected virtual System.Collections.IEnumerator PowerAction()
    {
        yield break;
    }
    //--------------------------------------------------------------------
    protected void FieldElementClicked(FieldElement element)
    {
        // Repeat clicks on the current target and clicks on tiles without pickups are ignored, so
        // targetElement only ever becomes a tile that had pickups when it was clicked.
        if (element == targetElement) return;

        if (element.pickups != null && element.pickups.Count > 0)
        {              
            targetElement = element;
        }
    }
}
