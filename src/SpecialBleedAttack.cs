/*
 * Arms the owner's next attack with a flat damage bonus and a bleed effect. Activation pays the
 * cost, shows the weapon's power display and sets isActive. While the flag is set, the attack
 * hooks announce the power and add the stat-based bonus. Once the attack executes, they apply
 * bleed for a race-dependent duration, clear the flag and switch the display off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using DarkTonic.MasterAudio;
using I2.Loc;

public class SpecialBleedAttack : SpecialPower
{
	public CharacterStat scaledByStat =  CharacterStat.Vitality;
	/// <summary>
	/// Keeps values saved under the old field name when the asset is loaded.
	/// </summary>
	[FormerlySerializedAs("vitalityScale")]
	public float statScalar = 0.5f; 
	public int organicBleedDuration = 3;
	public int cyberBleedDuration = 0;
	public int mutantBleedDuration = 1;
	public int obstacleBleedDuration = 0;

	public override bool ShouldShowPowerDisplay()
	{
		if(isActive)
		{
			return true;
		}

		return false;
	}

	public override string GetPowerName()
	{
		return ScriptLocalization.Power_Name.RazorBlade;
	}

	public override string GetDescription()
	{
		return ScriptLocalization.Power_Desc.RazorBlade;
	}

	public override string GetDamageString()
	{
		return ScriptLocalization.Power_Damage.AttackPlusVitality;
	}

	public override string GetDetailedDamageString()
	{
		return ScriptLocalization.Power_Damage.AttackPlusBonusDetail.Replace("#", GetDamageBonus().ToString());
	}

	public override string GetDurationString()
	{
		return ScriptLocalization.Power.NextAttackDuration;
	}

	public override IEnumerator CharacterPowerActivated()
	{
		PayCost();

		characterStateController.weapon.PowerDisplayOn();

		isActive = true;

		yield break;
	}

	public override IEnumerator CharacterAttackInit(CharacterStateControl attackThisCharacter)
	{
		if(isActive)
		{
			UIPowerInfoSwipe.instance.ActivateOnCharacter(characterStateController.characterModelRef, GetPowerName().ToUpper(), false);
		}

		yield break;
	}

	public override void CharacterAttackStrengthAdjustments(CharacterStateControl attackThisCharacter, out float attackAddition, out float attackMultipler)
	{
		attackAddition = 0f;
		attackMultipler = 1f;

		if(isActive)
		{
			// The bonus is added, not multiplied: Vitality 10 × 0.5 gives +5 attack.
			attackAddition = GetDamageBonus();
		}
	}

	public override IEnumerator CharacterAttackExecuted(CharacterStateControl attackThisCharacter)
	{
		if(isActive)
		{
			int duration = 0;

			if(attackThisCharacter != null)
			{
				// Checked first, so a DestructibleBeaterStateControl of race OBSTACLE gets
				// cyberBleedDuration rather than obstacleBleedDuration.
				if(attackThisCharacter.characterRace == CharacterRace.CYBER || (attackThisCharacter.characterRace == CharacterRace.OBSTACLE && attackThisCharacter is DestructibleBeaterStateControl))
				{
					duration = cyberBleedDuration;
				}
				else 
					if(attackThisCharacter.characterRace == CharacterRace.ORGANIC)
				{
					duration = organicBleedDuration;
				}
				else if(attackThisCharacter.characterRace == CharacterRace.OUTSIDER)
				{
					duration = mutantBleedDuration;
				}
				else if(attackThisCharacter.characterRace == CharacterRace.OBSTACLE)
				{
					duration = obstacleBleedDuration;
				}

				// Bleed is applied even when the chosen duration is 0, e.g. against cyber targets
				// with the defaults.
				attackThisCharacter.persistentStateControl.AddEffectToCharacter(PersistentStateControl.PersistentEffectType.Bleed, duration, true);
			}

			// Reached even with a null target, so the charge is used up without any bleed being
			// added.
			isActive = false;

			characterStateController.weapon.PowerDisplayOff();
			characterStateController.characterModelRef.ShowSpecialPowerFX(true, false);
		}
		yield break;
	}

	protected int GetDamageBonus()
	{
		return Mathf.RoundToInt(statScalar * characterStateController.GetStat(scaledByStat));
	}
}
