/*
 * Arms a one-shot bonus for the character's next attack. Activating pays the cost, turns on the
 * weapon's power display and sets isActive, which adds a race-dependent, vitality-scaled flat
 * bonus to attacks. When the attack starts with a ranged weapon, a Sleep effect of tranqDuration
 * is registered on its projectile for the next hit. Once the attack has executed, isActive is
 * cleared and the display is turned off. GetDamageBonus holds the formula used both for the real
 * bonus and for the detailed damage text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using I2.Loc;

public class SpecialTranquiliserDart : SpecialPower
{
    public CharacterStat scaledByStat = CharacterStat.Vitality;
    public float organicBonusScale = 1;
    public float cyberBonusScale = 1;
    public float mutantBonusScale = 1;
    public float obstacleBonusScale = 1;
    public int tranqDuration = 6;

    //--------------------------------------------------------------------
    public override bool ShouldShowPowerDisplay()
    {
        // The power display shows only while the bonus is armed.
        return isActive;
    }
    //--------------------------------------------------------------------
    public override string GetPowerName()
    {
        return ScriptLocalization.Power_Name.TranquiliserDart;
    }
    //--------------------------------------------------------------------
    public override string GetDamageString()
    {
        return ScriptLocalization.Power_Damage.AttackPlusVitality;
    }
    //--------------------------------------------------------------------
    public override string GetDetailedDamageString()
    {
        // Without a controller there is no vitality to scale, so the generic damage text is
        // returned instead.
        if (characterStateController != null)
        {
            return ScriptLocalization.Power_Damage.AttackPlusAttributeDetail.Replace("<Organic>", GetDamageBonus(CharacterRace.ORGANIC).ToString()).Replace("<Cyber>", 
                GetDamageBonus(CharacterRace.CYBER).ToString()).Replace("<Mutant>", GetDamageBonus(CharacterRace.OUTSIDER).ToString());
        }
        return GetDamageString();
    }
    //--------------------------------------------------------------------
    public override string GetDescription()
    {
        return ScriptLocalization.Power_Desc.TranquiliserDart;
    }
    //--------------------------------------------------------------------
    public override string GetDurationString()
    {
        return ScriptLocalization.Power.NextAttackDuration;
    }
    //--------------------------------------------------------------------
    public override System.Collections.IEnumerator CharacterPowerActivated()
    {
        PayCost();

        characterStateController.weapon.PowerDisplayOn();

        isActive = true;

        yield break;
    }

    //--------------------------------------------------------------------
    public override void CharacterAttackStrengthAdjustments(CharacterStateControl attackThisCharacter, out float attackAddition, out float attackMultipler)
    {
        // These defaults leave the attack unchanged; the power only adds a flat amount and never
        // changes the multiplier.
        attackAddition = 0;
        attackMultipler = 1;

        if (isActive && attackThisCharacter != null)
        {
            // A DestructibleBeaterStateControl obstacle gets the CYBER bonus, every other OBSTACLE
            // gets the obstacle bonus, and races not listed here get nothing. Order matters:
            // placing the OBSTACLE branch above this one would give beater obstacles the obstacle
            // bonus.
            if (attackThisCharacter.characterRace == CharacterRace.CYBER || (attackThisCharacter.characterRace == CharacterRace.OBSTACLE && attackThisCharacter is DestructibleBeaterStateControl))
            {
                attackAddition = GetDamageBonus(CharacterRace.CYBER);
            }
            else if (attackThisCharacter.characterRace == CharacterRace.ORGANIC)
            {
                attackAddition = GetDamageBonus(CharacterRace.ORGANIC);
            }
            else if (attackThisCharacter.characterRace == CharacterRace.OUTSIDER)
            {
                attackAddition = GetDamageBonus(CharacterRace.OUTSIDER);
            }
            else if (attackThisCharacter.characterRace == CharacterRace.OBSTACLE)
            {
                attackAddition = GetDamageBonus(CharacterRace.OBSTACLE);
            }
        }
    }
    //--------------------------------------------------------------------
    public override System.Collections.IEnumerator CharacterAttackInit(CharacterStateControl attackThisCharacter)
    {
        // Only ranged weapons carry the Sleep effect. With any other weapon the damage bonus still
        // applies, but no effect is registered.
        if (isActive && characterStateController.weapon is WeaponRanged)
        {
            (characterStateController.weapon as WeaponRanged).GetProjectile().RegisterPersistentEffectForNextHit(PersistentStateControl.PersistentEffectType.Sleep, tranqDuration);
        }

        yield break;
    }
    //--------------------------------------------------------------------
    public override System.Collections.IEnumerator CharacterAttackExecuted(CharacterStateControl attackThisCharacter)
    {
        if (isActive)
        {
            // Clearing isActive here limits the bonus and the Sleep effect to a single attack.
            isActive = false;
            characterStateController.weapon.PowerDisplayOff();

            characterStateController.characterModelRef.ShowSpecialPowerFX(true, false);
        }

        yield break;
    }
    //--------------------------------------------------------------------
    protected int GetDamageBonus(CharacterRace race)
    {
        // Returns RoundToInt(scale × vitality) for the race's scale; vitality 7 with a scale of
        // 1.2 gives 8.4, rounded to 8. No controller or an unlisted race gives 0.
        if (characterStateController != null)
        {
            if (race == CharacterRace.CYBER)
            {
                return Mathf.RoundToInt(cyberBonusScale * characterStateController.GetVitality());
            }
            else if (race == CharacterRace.ORGANIC)
            {
                return Mathf.RoundToInt(organicBonusScale * characterStateController.GetVitality());
            }
            else if (race == CharacterRace.OUTSIDER)
            {
                return Mathf.RoundToInt(mutantBonusScale * characterStateController.GetVitality());
            }
            else if (race == CharacterRace.OBSTACLE)
            {
                return Mathf.RoundToInt(obstacleBonusScale * characterStateController.GetVitality());
            }
        }

        return 0; 
    }
}
