/*
 * Sonic barrage power for a chosen unit. Its damage is the user's vitality times a per-race scale,
 * and a sonic projectile delivers it. PowerAction plays the power effect and starts the attack
 * animation, then waits out the weapon's impact delay. It then computes damage for the target's
 * race, fires projectileSonic, and waits until the projectile is no longer active. GetDamageAmount
 * serves both the coroutine and GetDetailedDamageString, so the tooltip numbers come from the same
 * formula as the damage dealt.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpecialSonicBarrage : SpecialPowerSelectUnit
{
    public ProjectileSonicRound projectileSonic;

    /// <summary>
    /// Multipliers on GetVitality per target race. For example, vitality 10 gives 15 against
    /// organic and 10 against cyber.
    /// </summary>
    public float organicVitalityScale = 1.5f;
    public float cyberVitalityScale = 1f;
    public float mutantVitalityScale = 1.5f;
    public float obstacleVitalityScale = 1f;


    public override string GetPowerName()
    {
        return global::I2.Loc.ScriptLocalization.Power_Name.SonicBarrage;
    }

    public override string GetDescription()
    {
        return global::I2.Loc.ScriptLocalization.Power_Desc.SonicBarrage;
    }
    public override string GetDamageString()
    {
        return global::I2.Loc.ScriptLocalization.Power_Damage.ScalesWithVitalityMultiple;
    }

    public override string GetDetailedDamageString()
    {
        // Without a user there is no vitality to read, so the generic scaling text is shown
        // instead of numbers.
        if (characterStateController != null)
        {
            // The OUTSIDER race fills the <Mutant> placeholder, and obstacle damage is not part of
            // this text.
            return global::I2.Loc.ScriptLocalization.Power_Damage.AttributeOnlyDetail.Replace("<Organic>", GetDamageAmount(CharacterRace.ORGANIC).ToString()).Replace("<Cyber>", GetDamageAmount(CharacterRace.CYBER).ToString()).Replace("<Mutant>", GetDamageAmount(CharacterRace.OUTSIDER).ToString());
        }
        else
        {
            return GetDamageString();
        }

    }

    public override string GetRangeString()
    {
        return global::I2.Loc.ScriptLocalization.Power.WeaponRange;
    }

    protected override IEnumerator PowerAction()
    {
        yield return new WaitForSeconds(0.25f);


        characterStateController.characterModelRef.ShowSpecialPowerFX(true, false);
        yield return new WaitForSeconds(0.5f);


        characterStateController.characterModelRef.AttackInit(targetCharacter.characterModelRef);
        yield return new WaitForSeconds(characterStateController.weapon.weaponImpactDelay);


        int damageAmount = GetDamageAmount(targetCharacter.characterRace);

        // Gives the projectile its back reference to this power before launch.
        projectileSonic.sonicBarrageRef = this;

        projectileSonic.Activate(characterStateController.characterModelRef.weaponAttachmentPoint.transform.position, characterStateController, targetCharacter, damageAmount, "", 0, 6);

        // Polls once per frame until the projectile finishes, so the action does not end before
        // the hit resolves.
        while (projectileSonic.isActive) { yield return null; }

        yield return new WaitForSeconds(0.5f);




    }

    /// <summary>
    /// Scales vitality by the race's multiplier and rounds with Mathf.RoundToInt, which rounds
    /// halves to even. For example, vitality 3 at 1.5 gives 4.5, which becomes 4. Returns 0 when no
    /// user is set or the race matches none of the four branches.
    /// </summary>
    public int GetDamageAmount(CharacterRace race)
    {
        if (characterStateController != null)
        {
            if (race == CharacterRace.CYBER) // vs cyber
            {
                return Mathf.RoundToInt(cyberVitalityScale * characterStateController.GetVitality());
            }
            else if (race == CharacterRace.ORGANIC) // vs organic
            {
                return Mathf.RoundToInt(organicVitalityScale * characterStateController.GetVitality());
            }
            else if (race == CharacterRace.OUTSIDER) // vs mutant
            {
                return Mathf.RoundToInt(mutantVitalityScale * characterStateController.GetVitality());
            }
            else if (race == CharacterRace.OBSTACLE) // vs obstacle
            {
                return Mathf.RoundToInt(obstacleVitalityScale * characterStateController.GetVitality());
            }
        }

        return 0;
    }

}
