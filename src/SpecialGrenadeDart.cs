/*
 * A power aimed at one unit that fires a dart carrying a TimeBomb persistent effect, with damage
 * from a caster stat (Agility by default) times a per-race scale. PowerAction plays the power FX,
 * starts the attack, waits a fixed 0.4 s, then registers the effect and launches the dart from the
 * weapon's render position. It waits a fixed 2 s rather than polling the projectile. GetDamage
 * supplies both the hit and the detailed damage text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpecialGrenadeDart : SpecialPowerSelectUnit
{

	public ProjectileObject projectileDart;
	/// <summary>
	/// Passed as the value of the TimeBomb effect when it is registered on the dart.
	/// </summary>
	public int explodeDuration = 2;
	public CharacterStat scaledByStat = CharacterStat.Agility;

	public float damageScaleOrganic = 1.0f;
	public float damageScaleCyber = 1.0f;
	public float damageScaleMutant = 1.0f;

	
	public override string GetPowerName()
	{
		return I2.Loc.ScriptLocalization.Power_Name.GrenadeDart;
	}
	public override string GetDescription()
	{
		return I2.Loc.ScriptLocalization.Power_Desc.GrenadeDart;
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
		yield return new WaitForSeconds(.4f);

		int damageAmt = GetDamage(targetCharacter.characterRace);

		// The effect is registered before Activate, so it is attached when this dart is launched.
		projectileDart.RegisterPersistentEffectForNextHit(PersistentStateControl.PersistentEffectType.TimeBomb, explodeDuration);
		// The dart starts at the weapon render's position, and the coroutine never checks the dart
		// again, only the fixed wait below.
		projectileDart.Activate(characterStateController.weapon.weaponRender.transform.position, characterStateController, targetCharacter, damageAmt, "");


		//give a heavy delay to after the projectile call for the next
		yield return new WaitForSeconds(2.0f);
	}

	public override string GetDamageString()
	{
		return I2.Loc.ScriptLocalization.Power_Damage.ScalesWithAgility;
	}
	public override string GetDetailedDamageString()
	{
		if(characterStateController != null)
		{
			return I2.Loc.ScriptLocalization.Power_Damage.AttributeOnlyDetail.Replace("<Cyber>", GetDamage(CharacterRace.CYBER).ToString()).Replace("<Organic>", GetDamage(CharacterRace.ORGANIC).ToString()).Replace("<Mutant>", GetDamage(CharacterRace.OUTSIDER).ToString());
		}
		else
		{
			return GetDamageString();
		}
	}
	/// <summary>
	/// Has no null check on the caster controller, which is why GetDetailedDamageString guards it.
	/// Example: Agility 7 against ORGANIC at 1.0 gives 7. Races other than the three listed, such
	/// as OBSTACLE, get the raw stat with no scaling, unlike FlechetteShot, which returns 0 for
	/// them.
	/// </summary>
	protected int GetDamage(CharacterRace race)
	{
		float baseDmg = characterStateController.GetStat(scaledByStat);
		if(race == CharacterRace.ORGANIC)
		{
			baseDmg *= damageScaleOrganic;
		}
		else if(race == CharacterRace.CYBER)
		{
			baseDmg *= damageScaleCyber;
		}
		else if(race == CharacterRace.OUTSIDER)
		{
			baseDmg *= damageScaleMutant;
		}

		return Mathf.RoundToInt(baseDmg);
	}
}
