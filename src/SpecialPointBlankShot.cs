/*
 * Arms a bonus for the caster's next attack: activation pays the cost at once, turns on the
 * weapon's power display and sets isActive. While the power is armed,
 * CharacterAttackStrengthAdjustments adds a strength-based bonus chosen by the target's race, but
 * only when the target's model is among the elements GameField returns around the caster for the
 * argument 1. CharacterAttackExecuted then disarms the power after the attack, whether or not the
 * bonus applied.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;
using I2.Loc;
using System.Collections.Generic;

public class SpecialPointBlankShot : SpecialPower {

    public float organicBonusScale = 2f;
    public float cyberBonusScale = 2f;
    public float mutantBonusScale = 1.5f;
    public float obstacleBonusScale = 2f;

    /// <summary>
    /// The power display stays visible only between activation and the next executed attack.
    /// </summary>
    public override bool ShouldShowPowerDisplay()
    {
        return isActive;
    }

    public override string GetPowerName()
    {
        return ScriptLocalization.Power_Name.PointBlankShot;
    }

    public override string GetDescription()
    {
        return ScriptLocalization.Power_Desc.PointBlankShot;
    }

    public override string GetDurationString()
    {
        return ScriptLocalization.Power.NextAttackDuration;
    }

    public override string GetDamageString()
    {
        return ScriptLocalization.Power_Damage.AttackPlusStrength;
    }

    public override string GetDetailedDamageString()
    {
        if (characterStateController != null)
            return ScriptLocalization.Power_Damage.AttackPlusAttributeDetail
                .Replace("<Organic>", GetDamageBonus(CharacterRace.ORGANIC).ToString())
                .Replace("<Cyber>", GetDamageBonus(CharacterRace.CYBER).ToString())
                .Replace("<Mutant>", GetDamageBonus(CharacterRace.OUTSIDER).ToString());
        else
            return GetDamageString();
    }

    /// <summary>
    /// No targeting happens here: the cost is paid and the bonus armed immediately, and the actual
    /// bonus is applied later through the attack hooks.
    /// </summary>
    public override IEnumerator CharacterPowerActivated ()
    {
        PayCost();

        characterStateController.weapon.PowerDisplayOn();

        isActive = true;

        yield break;
    }

    /// <summary>
    /// The multiplier always stays 1; only the addition changes, and only when the power is armed,
    /// a target exists and the target's model is in the grid around the caster. In every other case
    /// the attack is unchanged.
    /// </summary>
    public override void CharacterAttackStrengthAdjustments (CharacterStateControl attackThisCharacter, 
                                                            out float attackAddition, out float attackMultiplier)
    {
        attackAddition = 0;
        attackMultiplier = 1;

        if (isActive && attackThisCharacter)
        {
            // Grid entries may be null, so each one is tested before its object is read.
            List<FieldElement> fieldElements = GameField.instance.GetCustomGridAsList(
                    characterStateController.characterFieldElement, 1, null);
            for (int i = 0; i < fieldElements.Count; i++)
            {
                if (fieldElements[i])
                {
                    FieldElementObject fieldElementObject = fieldElements[i].GetObject();
                    if (fieldElementObject && (fieldElementObject == attackThisCharacter.characterModelRef))
                    {
                        // An OBSTACLE target that is a DestructibleBeaterStateControl gets the
                        // cyber bonus rather than the obstacle one; with a strength of 6 and
                        // default scales, that is 12.
                        if(attackThisCharacter.characterRace == CharacterRace.CYBER ||
                            (attackThisCharacter.characterRace == CharacterRace.OBSTACLE 
                                && attackThisCharacter is DestructibleBeaterStateControl))
                            attackAddition = GetDamageBonus(CharacterRace.CYBER);
                        else if (attackThisCharacter.characterRace == CharacterRace.ORGANIC)
                            attackAddition = GetDamageBonus(CharacterRace.ORGANIC);
                        else if (attackThisCharacter.characterRace == CharacterRace.OUTSIDER)
                            attackAddition = GetDamageBonus(CharacterRace.OUTSIDER);
                        else if (attackThisCharacter.characterRace == CharacterRace.OBSTACLE)
                            attackAddition = GetDamageBonus(CharacterRace.OBSTACLE);

                        UIPowerInfoSwipe.instance.ActivateOnCharacter (
                            characterStateController.characterModelRef, GetPowerName().ToUpper (), false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clears the armed state after any attack, even one where the target was outside the grid and
    /// got no bonus, so the power always lasts exactly one attack.
    /// </summary>
    public override IEnumerator CharacterAttackExecuted (CharacterStateControl attackThisCharacter)
    {
        if (isActive)
        {
            isActive = false;

            characterStateController.weapon.PowerDisplayOff();
        }

        yield break;
    }

    /// <summary>
    /// Scale times strength, rounded; with a strength of 6 and default scales this gives 12 for
    /// CYBER, ORGANIC and OBSTACLE and 9 for OUTSIDER. It returns 0 without a controller or for any
    /// other race.
    /// </summary>
    protected int GetDamageBonus(CharacterRace race)
    {
        if (characterStateController != null)
        {
            if (race == CharacterRace.CYBER)
                return Mathf.RoundToInt(cyberBonusScale * characterStateController.GetStrength());
            else if (race == CharacterRace.ORGANIC)
                return Mathf.RoundToInt(organicBonusScale * characterStateController.GetStrength());
            else if (race == CharacterRace.OUTSIDER)
                return Mathf.RoundToInt(mutantBonusScale * characterStateController.GetStrength());
            else if (race == CharacterRace.OBSTACLE)
                return Mathf.RoundToInt(obstacleBonusScale * characterStateController.GetStrength());
        }
        return 0;
    }
}
