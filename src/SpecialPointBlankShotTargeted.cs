/*
 * Delivers the point-blank bonus as an immediate shot at a unit chosen through
 * SpecialPowerSelectUnit. PowerAction turns the caster toward the target, adds a race-based
 * strength bonus to the caster's normal attack value and fires one projectile carrying the total.
 * GetDamageBonus supplies that bonus both for the shot and for the detailed damage text, where the
 * <Mutant> placeholder shows the OUTSIDER value.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;
using I2.Loc;

public class SpecialPointBlankShotTargeted : SpecialPowerSelectUnit {

    public float organicBonusScale = 2f;
    public float cyberBonusScale = 2f;
    public float mutantBonusScale = 1.5f;
    public float obstacleBonusScale = 2f;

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
        return ScriptLocalization.Power.InstantDuration;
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

    protected override IEnumerator PowerAction()
    {
        // A short pause before turning and firing once the target has been chosen.
        yield return new WaitForSeconds(0.25f);

        // rotate toward target
        if (targetCharacter != characterStateController)
        {
            // The vertical component is zeroed so the caster turns only around the vertical axis,
            // even when the target stands higher or lower.
            Vector3 lookDir = targetCharacter.characterModelRef.transform.position - characterStateController.characterModelRef.transform.position;
            lookDir.y = 0;
            characterStateController.characterModelRef.SetRotationSpeedMax();
            characterStateController.characterModelRef.SetRotationFromLookDirection(lookDir, false);
        }

        // get damage bonus
        int attackAddition = 0;
        int finalDamage = 0;

        // get attack bonus for strength amd damage
        if (targetCharacter.characterRace == CharacterRace.CYBER ||
            (targetCharacter.characterRace == CharacterRace.OBSTACLE
                && targetCharacter is DestructibleBeaterStateControl))
            attackAddition = GetDamageBonus(CharacterRace.CYBER);
        else if (targetCharacter.characterRace == CharacterRace.ORGANIC)
            attackAddition = GetDamageBonus(CharacterRace.ORGANIC);
        else if (targetCharacter.characterRace == CharacterRace.OUTSIDER)
            attackAddition = GetDamageBonus(CharacterRace.OUTSIDER);
        else if (targetCharacter.characterRace == CharacterRace.OBSTACLE)
            attackAddition = GetDamageBonus(CharacterRace.OBSTACLE);

        // The bonus is added on top of the caster's normal attack value against this target; for
        // example an attack of 10 and a strength of 4 against an ORGANIC target gives 10 + 8 = 18.
        finalDamage = characterStateController.CalculateFinalAttackValue(targetCharacter);
        int finalDamagePlusStrength = finalDamage + attackAddition;

        characterStateController.characterModelRef.ShowSpecialPowerFX(true, true);

        UIPowerInfoSwipe.instance.ActivateOnCharacter (
                        characterStateController.characterModelRef, GetPowerName().ToUpper (), false);

        // The projectile is launched only after the weapon's impact delay, so it lines up with the
        // attack animation started here.
        characterStateController.characterModelRef.AttackInit(targetCharacter.characterModelRef);
        yield return new WaitForSeconds(characterStateController.weapon.weaponImpactDelay);

        // attack
        (characterStateController.weapon as WeaponRanged).GetProjectile().Activate(characterStateController.weapon.weaponRender.transform.position,
         characterStateController, targetCharacter, finalDamagePlusStrength, "",
         0f, (int)AttackZoomType.Basic);

        // Resets the caster's round tile scores after the shot, then waits two seconds before the
        // action is allowed to finish.
        characterStateController.ResetRoundTileScores(true);
        yield return new WaitForSeconds(2.0f);
    }

    /// <summary>
    /// Same formula as the armed variant: scale times strength, rounded to the nearest integer,
    /// giving 0 without a controller or for an unlisted race.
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
