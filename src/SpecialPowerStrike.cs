/*
 * Gives a one-attack damage bonus against targets of the power's own race, with name, texts and
 * effectiveness ratings switched on characterRace. Activation pays the cost, turns on the weapon's
 * power display and sets isActive. CharacterAttackStrengthAdjustments reads that flag to choose
 * the multiplier, and CharacterAttackExecuted clears it and turns the display off, so the bonus is
 * spent on the next attack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System.Xml.Serialization;

/// <summary>
/// SpecialPower that does more damage if the next attack.
/// Normally used for cyber character and bonus against cyber characters
/// Or used for organic character and bonus against organic characters
/// </summary>
public class SpecialPowerStrike : SpecialPower
{
    /// <summary>
    /// CYBER selects the Core texts; every other value selects the Vital ones.
    /// </summary>
    public CharacterRace characterRace;

    /// <summary>
    /// The display shows from activation until the next attack completes.
    /// </summary>
    public override bool ShouldShowPowerDisplay()
    {
        return this.isActive;
    }

    public override string GetPowerName()
    {
        if (this.characterRace == CharacterRace.CYBER)
        {
            return I2.Loc.ScriptLocalization.Power_Name.CoreStrike;
        }
        else
        {
            return I2.Loc.ScriptLocalization.Power_Name.VitalStrike;
        }
    }

    public override string GetDescription()
    {
        if (this.characterRace == CharacterRace.CYBER)
        {
	        return I2.Loc.ScriptLocalization.Power_Desc.CoreStrike;
        }
        else
        {
            return I2.Loc.ScriptLocalization.Power_Desc.VitalStrike;
        }
    }

    public override string GetDurationString()
    {
        return I2.Loc.ScriptLocalization.Power.NextAttackDuration;
    }

    public override string GetDamageString()
    {
        if (this.characterRace == CharacterRace.CYBER)
        {
            return I2.Loc.ScriptLocalization.Power_Damage.CoreStrike;
        }
        else
        {
            return I2.Loc.ScriptLocalization.Power_Damage.VitalStrike;
        }
    }

    /// <summary>
    /// Mirrors the damage rule: the cyber variant rates more effective only against cyber, any
    /// other variant only against organic, and neither against mutant.
    /// </summary>
    public override AttackEffectiveness GetEffectivenessOrganic()
    {
        if (this.characterRace == CharacterRace.CYBER)
        {
            return AttackEffectiveness.Normal;
        }
        else
        {
            return AttackEffectiveness.MoreEffective;
        }
    }

        public override AttackEffectiveness GetEffectivenessCyber()
    {
        if (this.characterRace == CharacterRace.CYBER)
        {
            return AttackEffectiveness.MoreEffective;
        }
        else
        {
            return AttackEffectiveness.Normal;
        }
    }

    public override AttackEffectiveness GetEffectivenessMutant()
    {
        return AttackEffectiveness.Normal;
    }
	
	public override IEnumerator CharacterPowerActivated()
	{
		PayCost();
		characterStateController.weapon.PowerDisplayOn();
		isActive = true;
		yield break;
	}
	
    /// <summary>
    /// The remaining hooks do nothing; each ends at once.
    /// </summary>
    public override IEnumerator CharacterTurnBegins()
	{
		yield break;
	}
	
    public override IEnumerator CharacterMovementInit()
	{
		yield break;
	}
	
    public override IEnumerator CharacterPointsCollected(CollectibleType type, int number = 1)
	{
		yield break;
	}
	
    public override IEnumerator CharacterMovement()
	{
		yield break;
	}
	
    public override IEnumerator CharacterMovementCompleted()
	{
		yield break;
	}
	
    public override IEnumerator CharacterAttackInit(CharacterStateControl attackThisCharacter)
	{
		yield break;
	}
	
	public override void CharacterAttackStrengthAdjustments(CharacterStateControl attackThisCharacter, out float attackAddition, out float attackMultipler)
	{
		// These defaults leave the attack unchanged unless a case below matches.
		attackAddition = 0;
		attackMultipler = 1.0f;
		
		if(isActive && attackThisCharacter != null)
		{
            // Example: an ORGANIC power against an ORGANIC target matches and gives 1.5; a CYBER
            // power against an ORGANIC target keeps 1.
            bool matchCorrectPowerTarget = (attackThisCharacter.characterRace == this.characterRace);

            // A cyber power also gets the bonus on an OBSTACLE target that is a
            // DestructibleBeaterStateControl.
            bool coreStrikeAgainstDestructible = (this.characterRace == CharacterRace.CYBER) &&
                    (attackThisCharacter.characterRace == CharacterRace.OBSTACLE) &&
                    (attackThisCharacter is DestructibleBeaterStateControl);

            if (matchCorrectPowerTarget || coreStrikeAgainstDestructible)
			{
				attackMultipler = 1.5f;
				UIPowerInfoSwipe.instance.ActivateOnCharacter(characterStateController.characterModelRef, GetPowerName().ToUpper(), false);
			}
		}
	}
	
	public override IEnumerator CharacterAttackExecuted(CharacterStateControl attackThisCharacter)
	{
		// Ends the power after any attack, matched or not, so a mismatched attack still uses it
		// up.
		if(isActive)
		{
			isActive = false;
			characterStateController.weapon.PowerDisplayOff();
		}
		
		yield break;
	}
	
    public override IEnumerator CharacterTurnEnds()
	{
		yield break;
	}
}
