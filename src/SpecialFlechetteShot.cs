/*
 * A special power aimed at one unit that fires a projectile carrying a bleed effect. Its damage is
 * one caster stat times a multiplier picked by the target's race. PowerAction runs in order: timed
 * waits, the caster's power FX, attack setup, the optional weapon FX, then registering the bleed
 * on the projectile and firing it. It then waits until the projectile is no longer active.
 * GetDamageAmount supplies both the real hit and the numbers in the detailed damage text.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;

public class SpecialFlechetteShot : SpecialPowerSelectUnit
{
	public Projectile projectile;
	public TriggerStandard weaponFX;
	public CharacterStat scaledByStat = CharacterStat.Strength;
	public float organicScale = 1.75f;
	public float cyberScale = 1.75f;
	public float mutantScale = 1.75f;
	/// <summary>
	/// Used only when the target's race is OBSTACLE, so the detailed damage text, which lists three
	/// races, never shows it.
	/// </summary>
	public float obstacleScale = 1.75f;

	
	public override string GetPowerName()
	{
		return I2.Loc.ScriptLocalization.Power_Name.FlechetteShot;
	}
	public override string GetDescription()
	{
		return I2.Loc.ScriptLocalization.Power_Desc.FlechetteShot;
	}
	public override string GetDamageString()
	{
		return I2.Loc.ScriptLocalization.Power_Damage.ScalesWithStrength;
	}
	public override string GetDetailedDamageString()
	{
		// Without a caster controller GetDamageAmount would return 0 for every race, so the
		// generic text is shown instead.
		if(characterStateController != null)
		{
			// OUTSIDER is the race whose value fills the <Mutant> placeholder.
			return I2.Loc.ScriptLocalization.Power_Damage.AttributeOnlyDetail.Replace("<Organic>", GetDamageAmount(CharacterRace.ORGANIC).ToString()).Replace("<Cyber>", GetDamageAmount(CharacterRace.CYBER).ToString()).Replace("<Mutant>", GetDamageAmount(CharacterRace.OUTSIDER).ToString());
		}
		else
		{
			return GetDamageString();
		}
	}
	public override string GetRangeString()
	{
		return I2.Loc.ScriptLocalization.Power.WeaponRange;
	}

	protected override IEnumerator PowerAction()
	{
		//wait a moment to show off the power fx
		yield return new WaitForSeconds(.25f);

		//activate the special power FX
		characterStateController.characterModelRef.ShowSpecialPowerFX(true, false);
		
		//wait a moment
		yield return new WaitForSeconds(.5f);

		//preparatory attack actions
		characterStateController.characterModelRef.AttackInit(targetCharacter.characterModelRef);

		//wait for the weapon delay so its synced
		yield return new WaitForSeconds(characterStateController.weapon.weaponImpactDelay);

		//activate the weapon attack fx
		if(weaponFX)
		{
			weaponFX.transform.position = characterStateController.characterModelRef.weaponAttachmentPoint.position;
			weaponFX.transform.LookAt(targetCharacter.characterModelRef.preferredAttackTransform.position);
			weaponFX.Activate();
		}

		int damageAmt = GetDamageAmount(targetCharacter.characterRace);

		// The bleed is registered before Activate fires the shot, following the "next hit"
		// contract that the registration call's name describes.
		projectile.RegisterPersistentEffectForNextHit(PersistentStateControl.PersistentEffectType.Bleed, 3);
		projectile.Activate(characterStateController.characterModelRef.weaponAttachmentPoint.position, characterStateController, targetCharacter, damageAmt, "");


		// Polls once per frame, so the power does not finish while its projectile is still in
		// flight.
		while(projectile.isActive)
		{
			yield return null;
		}

		//give a heavy delay to after the projectile call for the next
		yield return new WaitForSeconds(.5f);
	}

	/// <summary>
	/// Example: Strength 10 against a CYBER target gives 1.75 × 10 = 17.5, which Mathf.RoundToInt
	/// rounds to 18. Any race not listed here, or a missing controller, gives 0.
	/// </summary>
	public int GetDamageAmount(CharacterRace race)
	{
		if(characterStateController != null)
		{
			if(race == CharacterRace.CYBER)
			{
				return Mathf.RoundToInt(cyberScale * characterStateController.GetStat(scaledByStat));
			}
			else if(race == CharacterRace.ORGANIC)
			{
				return Mathf.RoundToInt(organicScale * characterStateController.GetStat(scaledByStat));
			}
			else if(race == CharacterRace.OUTSIDER)
			{
				return Mathf.RoundToInt(mutantScale * characterStateController.GetStat(scaledByStat));
			}
			else if(race == CharacterRace.OBSTACLE)
			{
				return Mathf.RoundToInt(obstacleScale * characterStateController.GetStat(scaledByStat));
			}
		}

		return 0;
	}

}
