/*
 * Runs a cone-shaped shotgun power with its own targeting loop. CharacterPowerActivated collects
 * valid in-range units, shows indicators and waits for a click or gamepad pick. Each new pick goes
 * through ClickedFieldElement and FaceTargetThenGetShotgunTargets, which aim coneFX, rebuild
 * attackTargets from hostiles within attackConeAngle of the pick and place damage indicators. The
 * first pick also shows a confirm button, and the loop ends on confirm or cancel. On confirm,
 * PowerAction clears the indicators and rolls separate random damage between the scaled minimum
 * and maximum for each living unit in attackTargets, after which the UI, input hooks and field
 * element tracker are restored.
 */
using DarkTonic.MasterAudio;
using I2.Loc;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpecialScatterShot : SpecialPowerSelectUnit
{
    public TriggerStandard vfx;
    public TriggerStandard coneFX;
    public CharacterStat scaledByStat = CharacterStat.Agility;
    /// <summary>
    /// Half-angle in degrees: GetTargets accepts a hostile whose direction is within this many
    /// degrees of the main target's direction, so 30 gives a 60-degree-wide cone.
    /// </summary>
    public float attackConeAngle = 30;
    /// <summary>
    /// Multipliers on the scaledByStat value that set the damage roll's bounds; for example, a stat
    /// of 6 gives a range of 3 to 12.
    /// </summary>
    public float damageScaleAllMax = 2;
    public float damageScaleAllMin = 0.5f;

    /// <summary>
    /// Set by the confirm button or by gamepad submit and polled by CharacterPowerActivated; it is
    /// reset to false at the start of each activation.
    /// </summary>
    private bool confirmButtonClicked = false;
    /// <summary>
    /// Filled for the current pick by FaceTargetThenGetShotgunTargets and then consumed and cleared
    /// by PowerAction.
    /// </summary>
    private List<CharacterStateControl> attackTargets;

    /// <summary>
    /// Indicator effects placed over the units about to be hit; they are deactivated on every
    /// re-pick, before firing and when the activation ends.
    /// </summary>
    private List<TriggerStandard> damageTriggers;

    public override string GetPowerName()
    {
        return ScriptLocalization.Power_Name.ScatterShot;
    }

    public override string GetDescription()
    {
        return ScriptLocalization.Power_Desc.ScatterShot;
    }

    public override string GetDamageString()
    {
        return ScriptLocalization.Power_Damage.ScalesWithStrength;
    }

    public override string GetRangeString()
    {
        return ScriptLocalization.Power.WeaponRange;
    }

    /// <summary>
    /// Reports the same bounds that PowerAction rolls between.
    /// </summary>
    public override string GetDetailedDamageString()
    {
        int max = GetDamageMax();
        int min = GetDamageMin();
        return ScriptLocalization.Power_Damage.RandomBetweenMinAndMax.Replace("<MIN>", min.ToString()).Replace("<MAX>", max.ToString());
    }

    private int GetDamageMax()
    {
        return Mathf.RoundToInt(characterStateController.GetStat(scaledByStat) * damageScaleAllMax);
    }

    private int GetDamageMin()
    {
        return Mathf.RoundToInt(characterStateController.GetStat(scaledByStat) * damageScaleAllMin);
    }

    /// <summary>
    /// Returns the angle in degrees, 0 to 180, between the model's facing and the direction from
    /// this character's locator to the target's locator.
    /// </summary>
    public float GetAngleToTarget(CharacterStateControl target)
    {
        Vector3 diff = target.characterFieldElement.GetLocator().position - characterStateController.characterFieldElement.GetLocator().position;
        return Vector3.Angle(characterStateController.characterModelRef.transform.forward, diff);
    }

    /// <summary>
    /// Directions are measured between model positions from this character. The main target is kept
    /// only if it appears among the hostiles, where its angle is 0.
    /// </summary>
    private List<CharacterStateControl> GetTargets(CharacterStateControl mainTarget)
    {
        List<CharacterStateControl> attackTargets = new List<CharacterStateControl>();

        // add all hostile characters withing X cone of the main target (who should already be within range if this is being called here)
        List<CharacterStateControl> hostileCharacters = MasterControl.instance.GetActiveHostileCharacters(characterStateController, true);
        Vector3 characterDir = (mainTarget.characterModelRef.transform.position - characterStateController.characterModelRef.transform.position).normalized;

        for (int i = 0; i < hostileCharacters.Count; i++)
        {
            Vector3 otherTargetDir = (hostileCharacters[i].characterModelRef.transform.position - characterStateController.characterModelRef.transform.position).normalized;
            // Vector3.Angle is unsigned, so the cone extends attackConeAngle to either side; for
            // example, a unit 20 degrees off the main target's direction is included when the
            // angle is 30.
            if (Mathf.Abs(Vector3.Angle(characterDir, otherTargetDir)) <= attackConeAngle)
            {
                attackTargets.Add(hostileCharacters[i]);
            }
        }

        return attackTargets;
    }

    /// <summary>
    /// The previous pick's indicators are deactivated before new ones are placed, so switching
    /// targets leaves no stale markers; on the first call the list is only created.
    /// </summary>
    private IEnumerator FaceTargetThenGetShotgunTargets(CharacterStateControl target)
    {
        // Clear out any extra damage triggers if the player changed their mind after selecting another target
        if (damageTriggers != null && damageTriggers.Count > 0)
        {
            for (int i = 0; i < damageTriggers.Count; i++)
            {
                damageTriggers[i].Deactivate();
            }

            damageTriggers.Clear();
        }
        else
        {
            damageTriggers = new List<TriggerStandard>();
        }

        coneFX.transform.position = characterStateController.characterFieldElement.GetLocator().position;
        coneFX.transform.LookAt(target.characterFieldElement.GetLocator().transform.position);
        coneFX.Activate();

        attackTargets = new List<CharacterStateControl>();
        attackTargets = GetTargets(target);

        for (int i = 0; i < attackTargets.Count; i++)
        {
            // An indicator is added only when the pool returns one, and a unit without an
            // indicator is still attacked.
            TriggerStandard damageInidicatorFX = EnvironmentControl.instance.GetDamageIndicatorFX();
            if (damageInidicatorFX)
            {
                damageInidicatorFX.transform.position = attackTargets[i].characterFieldElement.GetLocator().transform.position;
                damageTriggers.Add(damageInidicatorFX);
                damageInidicatorFX.Activate();
            }
        }

        Vector3 midPosition = target.characterModelRef.transform.position;
        // Waits for the model to finish turning toward the main target before the coroutine ends.
        yield return StartCoroutine(characterStateController.characterModelRef.FacePosition(midPosition));
        yield return null;
    }

    /// <summary>
    /// Delegates the selection to FieldElementClicked, then compares the target before and after.
    /// Re-aiming runs only when the pick changed, and the confirm button is shown only when going
    /// from no target to a target, so it is activated once per activation.
    /// </summary>
    private void ClickedFieldElement(FieldElement fe)
    {
        CharacterStateControl targetCharPrev = targetCharacter;

        FieldElementClicked(fe);

        if (targetCharacter != null && targetCharacter != targetCharPrev)
        {
            StartCoroutine(FaceTargetThenGetShotgunTargets(targetCharacter));
        }

        // Picked the first target
        if (targetCharPrev == null && targetCharacter != null)
        {
            UITransitionSpecialConfirm.instance.Activate(() =>
            {
                confirmButtonClicked = true;
            });
        }
    }

    protected override IEnumerator PowerAction()
    {
        // Turn off the special predict fx
        if (damageTriggers != null && damageTriggers.Count > 0)
        {
            for (int i = 0; i < damageTriggers.Count; i++)
            {
                damageTriggers[i].Deactivate();
            }

            damageTriggers.Clear();
        }

        characterStateController.characterModelRef.ShowSpecialPowerFX(true, false);
        // Wind-up delay between the power effect and the attack animation.
        yield return new WaitForSeconds(0.5f);
        characterStateController.characterModelRef.AttackInit(targetCharacter.characterModelRef);

        yield return new WaitForSeconds(0.4f);

        if (vfx)
        {
            vfx.transform.position = characterStateController.characterModelRef.weaponAttachmentPoint.position;
            vfx.transform.LookAt(targetCharacter.characterModelRef.preferredAttackTransform.position);
            vfx.Activate();
        }

        yield return new WaitForSeconds(0.15f);

        // Apply shotgun style damage to all hit targets
        for (int i = 0; i < attackTargets.Count; i++)
        {
            if (attackTargets[i].IsAlive())
            {
                // The int overload of Random.Range excludes its upper bound, hence the +1; with a
                // minimum of 3 and a maximum of 12, results run from 3 to 12.
                int damage = UnityEngine.Random.Range(GetDamageMin(), GetDamageMax() + 1);
                TriggerStandard impactFX = EnvironmentControl.instance.GetLaserImpactFX();
                if (impactFX)
                {
                    impactFX.transform.position = attackTargets[i].characterModelRef.preferredAttackTransform.position;
                    impactFX.Activate();
                }

                // Damage is attributed to the weapon, and each hit is started without waiting, so
                // all of them begin in the same frame.
                StartCoroutine(attackTargets[i].ReceiveDamage(characterStateController.weapon, characterStateController.characterModelRef.transform.position, damage, "", true, true, true, true, null));
            }
        }
        // Emptied so a later activation cannot hit units from this pick.
        attackTargets.Clear();

        yield return new WaitForSeconds(3f);
        yield return null;
    }

    /// <summary>
    /// Runs the whole select, confirm and fire cycle for this power and undoes every UI and input
    /// hook it sets before ending.
    /// </summary>
    public override IEnumerator CharacterPowerActivated()
    {
        bool cancelButtonClicked;
        inRangeCharacters.Clear();

        List<CharacterStateControl> potentialTargets = MasterControl.instance.characterTurnList;
        List<GameObject> objectsToIgnore = new List<GameObject>();

        // Builds inRangeCharacters using either weapon vision range or powerRange. Every other
        // unit is added to objectsToIgnore for ShowSpecialInfo, except the user itself when
        // excludeSelf is set, which is skipped entirely.
        for (int i = 0; i < potentialTargets.Count; i++)
        {
            bool validTarget = false;
            if (excludeSelf == false || potentialTargets[i] != characterStateController)
            {
                if (IsValidTarget(potentialTargets[i]))
                {
                    if (useWeaponRange)
                    {
                        if (characterStateController.characterVision.ObjectInRange(potentialTargets[i].characterFieldElement))
                        {
                            inRangeCharacters.Add(potentialTargets[i]);
                            validTarget = true;
                        }
                    }
                    else
                    {
                        if (FieldElementInRange(potentialTargets[i].characterFieldElement, characterStateController.characterFieldElement, powerRange))
                        {
                            inRangeCharacters.Add(potentialTargets[i]);
                            validTarget = true;
                        }
                    }
                }

                if (validTarget == false)
                {
                    objectsToIgnore.Add(potentialTargets[i].characterModelRef.gameObject);
                }
            }
        }

        // With nothing in range the coroutine ends before any UI or input hook is set, so there is
        // nothing to undo.
        if (inRangeCharacters.Count == 0)
        {
            yield break;
        }

        HideUI(false);
        ShowSpecialInfo(ScriptLocalization.Power.SelectATarget, objectsToIgnore, null, FlashFXControl.RenderBehaviour.LightmappedGeo);

        cancelButtonClicked = false;
        // The cancel button and gamepad cancel both set the same local flag that the wait loops
        // poll.
        System.Action cancelAction = () =>
        {
            cancelButtonClicked = true;
        };

        UITransitionSpecialCancel.instance.Activate(cancelAction);

        GamePadInput gpCancelInput = new GamePadInput(() =>
        {
            cancelButtonClicked = true;
        });

        GamepadInputManagerMap.instance.cancelEvent += gpCancelInput;

        confirmButtonClicked = false;

        // Gamepad submit confirms only once a target exists, matching the confirm button, which
        // appears only after the first pick.
        GamePadInput gpSubmitInput = new GamePadInput(() =>
        {
            if (targetCharacter != null)
            {
                confirmButtonClicked = true;
            }
        });

        GamepadInputManagerMap.instance.submitEvent += gpSubmitInput;

        // Need to disable the normal field element tracker to prevent another instance from being on the scene
        FieldElementTracker fieldElementTracker = characterStateController.GetComponent<FieldElementTracker>();
        if (fieldElementTracker)
        {
            fieldElementTracker.DeactivateImmediately();
        }

        // Show target indicators over the in range characters
        for (int i = 0; i < inRangeCharacters.Count; i++)
        {
            inRangeCharacters[i].characterFieldElement.ShowTargetIndicator();
        }

        // Cleared so the pick loop and ClickedFieldElement's first-pick check both start from no
        // target.
        targetCharacter = null;

        SelectionControl selectionControl = characterStateController.GetComponent<SelectionControl>();
        selectionControl.elementClickedEvent += ClickedFieldElement;

        if (GamepadInputManager.instance.gamePadInputEnabled)
        {
            UIGamePadCharacterPicker.instance.ActivateForPowerSelectUnit(this, characterStateController, inRangeCharacters);
            UIGamePadCharacterPicker.instance.pickerArrivedEvent += ClickedFieldElement;
        }
        else
        {
            // Change the character selector to click MODE!
            selectionControl.SetActive(SelectionControl.ActiveState.Clicking);
        }

        // First wait: runs until a target is picked, cancel is pressed or confirm is set.
        while (targetCharacter == null && !cancelButtonClicked)
        {
            if (confirmButtonClicked)
            {
                break;
            }
            yield return null;
        }

        // Second wait: after a pick, keeps running so the player can still switch targets through
        // ClickedFieldElement until confirming or cancelling.
        while (!confirmButtonClicked && !cancelButtonClicked)
        {
            yield return null;
        }

        if (GamepadInputManager.instance.gamePadInputEnabled)
        {
            UIGamePadCharacterPicker.instance.pickerArrivedEvent -= ClickedFieldElement;
        }

        // Also runs when cancel was pressed after a target was picked, since only targetCharacter
        // is checked.
        if (targetCharacter != null)
        {
            // First record what the target is so it can be end-turn saved to a file if necessary
            MasterControl.instance.currLevelControl.SpecialPowerUsedOnTarget(this, targetCharacter);
        }

        // Teardown runs whether the power was confirmed or cancelled, and it undoes the setup:
        // indicators, click handler, info panel, both buttons, cone and gamepad handlers.
        for (int i = 0; i < inRangeCharacters.Count; i++)
        {
            inRangeCharacters[i].characterFieldElement.HideTargetIndicator();
        }

        selectionControl.elementClickedEvent -= ClickedFieldElement;
        HideSpecialInfo();
        UITransitionSpecialCancel.instance.Deactivate();
        UITransitionSpecialConfirm.instance.Deactivate();

        if (coneFX)
        {
            coneFX.Deactivate();
        }

        GamepadInputManagerMap.instance.cancelEvent -= gpCancelInput;
        GamepadInputManagerMap.instance.submitEvent -= gpSubmitInput;

        // Cost is paid and the power fires only when a target exists and cancel was not pressed.
        if (targetCharacter != null && !cancelButtonClicked)
        {
            PayCost();

            if (!string.IsNullOrEmpty(this.sfxDoEffect))
            {
                MasterAudio.PlaySound(this.sfxDoEffect, 1f, null, this.sfxDoEffectDelay);
            }
            yield return StartCoroutine(PowerAction());
        }

        // Reactivate the normal field element tracker if need be
        ShowUI();
        if (fieldElementTracker)
        {
            fieldElementTracker.Activate(characterStateController);
        }

        // Clear out any extra damage triggers if the player cancelled their power
        if (damageTriggers != null && damageTriggers.Count > 0)
        {
            for (int i = 0; i < damageTriggers.Count; i++)
            {
                damageTriggers[i].Deactivate();
            }

            damageTriggers.Clear();
        }
    }
}
