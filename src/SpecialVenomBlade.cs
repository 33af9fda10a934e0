/*
 * Venom Blade arms the caster's next attack. Activation pays the cost and sets isActive. The
 * attack-strength hook then adds a flat bonus based on the caster's vitality and the target's
 * race, and the executed-attack hook poisons the target and disarms the power. isActive is the
 * only state these hooks share, so the bonus and poison apply to the first attack executed after
 * activation. Both hooks branch on race the same way, and a destructible beater obstacle is
 * treated as cyber.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using I2.Loc;

public class SpecialVenomBlade : SpecialPower
{
	
	
	/// <summary>
	/// The power display appears only while the power is armed, from activation until the next
	/// executed attack clears isActive.
	/// </summary>
	public override bool ShouldShowPowerDisplay()
	{
		return isActive;
	}
	
	
	public override string GetPowerName()
	{
		return ScriptLocalization.Power_Name.VenomBlade;
	}

	public override string GetDescription()
	{
		return ScriptLocalization.Power_Desc.VenomBlade;
	}

	public override string GetDetailedDamageString()
	{
		if (characterStateController != null) {
			// Each placeholder is filled with the live bonus for that race; <Mutant> takes the
			// OUTSIDER value, and the obstacle bonus is not shown. Without a controller the
			// generic damage text is returned instead.
			return ScriptLocalization.Power_Damage.AttackPlusAttributeDetail.Replace ("<Organic>", GetDamageBonus (CharacterRace.ORGANIC).ToString ()).Replace("<Cyber>", GetDamageBonus (CharacterRace.CYBER).ToString ()).Replace ("<Mutant>", GetDamageBonus (CharacterRace.OUTSIDER).ToString ());
		}
		
		return GetDamageString ();
	}

	public override string GetDurationString()
	{
		return ScriptLocalization.Power.NextAttackDuration;
	}
	
	public override string GetDamageString()
	{
		return ScriptLocalization.Power_Damage.AttackPlusVitality;
	}
	
	/// <summary>
	/// Per-race multipliers on the caster's vitality, read by GetDamageBonus; the mutant scale
	/// serves the OUTSIDER race.
	/// </summary>
	public float organicBonusScale = 0.5f;
	public float cyberBonusScale = 0.5f;
	public float mutantBonusScale = 1f;
	public float obstacleBonusScale = 0.5f;
	/// <summary>
	/// Poison turns per race, read in CharacterAttackExecuted; fields without an initializer keep
	/// the int default of 0.
	/// </summary>
	public int organicPoisonDuration = 3;
	public int cyberPoisonDuration;
	public int mutantPoisonDuration = 2;
	public int obstaclePoisonDuration;

	public override IEnumerator CharacterPowerActivated()
	{
		// Paying and arming is all that happens here; the effect waits for the attack hooks.
		PayCost ();
		isActive = true;
		yield break;
	}
	
	public override IEnumerator CharacterAttackInit(CharacterStateControl attackThisCharacter)
	{
		// This announcement runs whether or not the power is armed.
		UIPowerInfoSwipe.instance.ActivateOnCharacter (characterStateController.characterModelRef, GetPowerName ().ToUpper (), false);

		yield break;
	}
	
	public override void CharacterAttackStrengthAdjustments(CharacterStateControl attackThisCharacter, out float attackAddition, out float attackMultipler)
	{
		// The out values start neutral (add 0, multiply 1), so an unarmed power or a null target
		// leaves the attack unchanged; only the addition is ever changed.
		attackAddition = 0f;
		attackMultipler = 1f;
		if (isActive && attackThisCharacter!=null)
		{
			// The destructible beater check comes first, so that obstacle gets the cyber bonus
			// rather than the obstacle bonus.
			if (attackThisCharacter.characterRace == CharacterRace.CYBER || (attackThisCharacter.characterRace==CharacterRace.OBSTACLE && attackThisCharacter is DestructibleBeaterStateControl))
			{
				attackAddition = GetDamageBonus (CharacterRace.CYBER);
			}
			else if (attackThisCharacter.characterRace == CharacterRace.ORGANIC)
			{
				attackAddition = GetDamageBonus (CharacterRace.ORGANIC);
			}
			else if (attackThisCharacter.characterRace == CharacterRace.OUTSIDER)
			{
				attackAddition = GetDamageBonus (CharacterRace.OUTSIDER);
			}
			else if (attackThisCharacter.characterRace == CharacterRace.OBSTACLE)
			{
				attackAddition = GetDamageBonus (CharacterRace.OBSTACLE);
			}
		}
	}
	
	public override IEnumerator CharacterAttackExecuted(CharacterStateControl attackThisCharacter)
	{
		if (isActive) {
			// The value 1 survives only when the target's race matches none of the four branches.
			int poisonTurns = 1;
			if (attackThisCharacter.characterRace == CharacterRace.CYBER || (attackThisCharacter.characterRace==CharacterRace.OBSTACLE && attackThisCharacter is DestructibleBeaterStateControl))
			{
				poisonTurns = cyberPoisonDuration;
			}
			else if (attackThisCharacter.characterRace == CharacterRace.ORGANIC)
			{
				poisonTurns = organicPoisonDuration;
			}
			else if (attackThisCharacter.characterRace == CharacterRace.OUTSIDER)
			{
				poisonTurns = mutantPoisonDuration;
			}
			else if (attackThisCharacter.characterRace == CharacterRace.OBSTACLE)
			{
				poisonTurns = obstaclePoisonDuration;
			}

			attackThisCharacter.persistentStateControl.AddEffectToCharacter (PersistentStateControl.PersistentEffectType.Poison, poisonTurns, true);

			//Achievement
			if (attackThisCharacter.characterRace == CharacterRace.OUTSIDER) {
				RCAchievements.instance.ActivateByID("poisonMutantRegen");
			}
			
			// Disarming after the poison is applied makes the following attack a normal one.
			isActive = false;
			characterStateController.characterModelRef.ShowSpecialPowerFX (true,false);
		}
		yield break;
	}
	
	/// <summary>
	/// Example: vitality 5 gives organic 0.5 × 5 = 2.5, which RoundToInt takes to the even value 2,
	/// and mutant 1 × 5 = 5. Without a controller, or for any other race, the result is 0.
	/// </summary>
	protected int GetDamageBonus(CharacterRace race)
	{
		if (characterStateController != null) {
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
