/*
 * Deals stat-scaled damage at any range to a selected unit and applies Fire through the same
 * ReceiveDamage call. PowerAction turns the user toward the target, plays the power FX, then
 * starts the damage coroutine and places the energy blast effect on the target. It holds for two
 * more seconds while they play. GetDamage supplies both the hit and the numbers in the detailed
 * description.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpecialCombust : SpecialPowerSelectUnit 
{
	public CharacterStat scaledByStat = CharacterStat.Agility;
	public float damageScaleOrganic = 0.5f;
	public float damageScaleCyber = 0.5f;
	/// <summary>
	/// The defaults favour OUTSIDER targets: Agility 10 gives 15 against them and 5 against ORGANIC
	/// or CYBER.
	/// </summary>
	public float damageScaleMutant = 1.5f;
	/// <summary>
	/// Has no default, so obstacles take 0 damage unless a value is set on the component.
	/// </summary>
	public float damageScaleObstacle;
	public TriggerStandard pkEnergyBlastFX;
	
	//---------------------------------------------------------------------------------------
	public override string GetPowerName()
	{
		return I2.Loc.ScriptLocalization.Power_Name.Combust;
	}
		
	//---------------------------------------------------------------------------------------
	public override string GetDescription() 
	{
		return I2.Loc.ScriptLocalization.Power_Desc.Combust;
	}
			
	//---------------------------------------------------------------------------------------
	public override string GetRangeString()
	{
		return I2.Loc.ScriptLocalization.Power.UnlimitedRange;
	}
	
	//---------------------------------------------------------------------------------------
	public override string GetDamageString() 
	{
		return I2.Loc.ScriptLocalization.Power_Damage.ScalesWithAgility;
	}
	
	//---------------------------------------------------------------------------------------
	public override string GetDetailedDamageString()
	{
		if (characterStateController != null)
		{
			// The Mutant number is computed for CharacterRace.OUTSIDER. Without a controller the
			// generic text is returned instead.
			return I2.Loc.ScriptLocalization.Power_Damage.AttributeOnlyDetail.Replace("<Cyber>", GetDamage(CharacterRace.CYBER).ToString()).
					Replace("<Organic>", GetDamage(CharacterRace.ORGANIC).ToString()).
					Replace("<Mutant>", GetDamage(CharacterRace.OUTSIDER).ToString());
		}
		return GetDamageString();		
	}
	
	//---------------------------------------------------------------------------------------
	public override string GetDurationString()
	{
		return I2.Loc.ScriptLocalization.Power.InstantDuration;
	}
	
	//---------------------------------------------------------------------------------------
	protected int GetDamage(CharacterRace race)
	{
		float damage = characterStateController.GetStat(scaledByStat);
		if (race == CharacterRace.ORGANIC)
		{
			damage = damage * damageScaleOrganic;
		}
		else if (race == CharacterRace.CYBER)
		{
			damage = damage * damageScaleCyber;
		}
		else if (race == CharacterRace.OUTSIDER)
		{
			damage = damage * damageScaleMutant;
		}
		else if (race == CharacterRace.OBSTACLE)
		{
			damage = damage * damageScaleObstacle;
		}
		// Any race other than the four listed keeps the raw stat value.
		return Mathf.RoundToInt(damage);	
	}
	
	//---------------------------------------------------------------------------------------
	protected override IEnumerator PowerAction()
	{
		yield return new WaitForSeconds(0.25f);

		// Rotate the character towards the target character 
		if (targetCharacter != characterStateController)
		{
			Vector3 lookDirection = targetCharacter.characterModelRef.transform.position - characterStateController.characterModelRef.transform.position;
			lookDirection.y = 0;
			characterStateController.characterModelRef.SetRotationSpeedMax();
			characterStateController.characterModelRef.SetRotationFromLookDirection(lookDirection, false);
		}
		
		characterStateController.characterModelRef.ShowSpecialPowerFX(true, true);
		yield return new WaitForSeconds(0.5f);
		
		// The one-element terrorArray carries a Fire persistent effect that ReceiveDamage receives
		// along with the damage.
		PersistentEffectSetupData[] terrorArray = { new PersistentEffectSetupData(PersistentStateControl.PersistentEffectType.Fire, true, 0f) };
		// Not awaited, so the blast FX starts in the same frame as the damage, and the final wait
		// covers both.
		StartCoroutine(targetCharacter.ReceiveDamage(this, 
												characterStateController.characterModelRef.transform.position, 
												GetDamage(targetCharacter.characterRace), 
												"", 
												true, //shakeScreen 
												true, 
												true, 
												true,
												terrorArray));
		
		pkEnergyBlastFX.transform.position = targetCharacter.characterModelRef.transform.position;
		pkEnergyBlastFX.Activate();
		
		yield return new WaitForSeconds(2.0f);
	}
}
