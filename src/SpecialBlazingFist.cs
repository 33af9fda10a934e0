/*
 * Launches a single fireball at the selected unit, with direct and splash damage both scaled from
 * one stat by the target's race. PowerAction plays the charge effects and the attack animation,
 * then waits the weapon's impact delay. It sets the splash amount on the projectile and fires it.
 * It then waits until the projectile is no longer active, plus two more seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
using I2.Loc;

public class SpecialBlazingFist : SpecialPowerSelectUnit
{
	public CharacterStat scaledByStat = CharacterStat.Agility;
	public float damageScaleOrganic = 2f;
	public float damageScaleCyber = 1.5f;
	public float damageScaleMutant = 2.5f;
	public float splashDamageScaleOrganic = 1f;
	public float splashDamageScaleCyber = 1f;
	public float splashDamageScaleMutant = 1f;

	public float damageScaleObstacle = 1.5f;
	public float splashDamageScaleObstacle = 1f;

	public Projectile fireBallProjectile;

	public override string GetPowerName()
	{
		return ScriptLocalization.Power_Name.BlazingFist;
	}

	public override string GetDescription()
	{
		return ScriptLocalization.Power_Desc.BlazingFist;
	}

	public override string GetDamageString()
	{
		return ScriptLocalization.Power_Damage.ScalesWithAgilitySplash;
	}

	public override string GetDetailedDamageString()
	{
		if(characterStateController != null)
		{
			// The OUTSIDER race is shown under the <Mutant> placeholder; without an owner, only
			// the generic string can be returned.
			return ScriptLocalization.Power_Damage.AttributeSplashDetail.Replace("<Cyber>", GetDamage(CharacterRace.CYBER).ToString()).Replace("<Organic>", GetDamage(CharacterRace.ORGANIC).ToString()).Replace("<Mutant>", GetDamage(CharacterRace.OUTSIDER).ToString());
		}

		return GetDamageString();
	}

	public override string GetRangeString()
	{
		return ScriptLocalization.Power.UnlimitedRange;
	}

	/// <summary>
	/// Stat × race scale, rounded: with Agility 12, organic gives 24, cyber 18 and mutant
	/// (OUTSIDER) 30. A race matching none of the four branches gets the unscaled stat.
	/// </summary>
	protected int GetDamage(CharacterRace race)
	{
		float damage = characterStateController.GetStat(scaledByStat);

		if(race == CharacterRace.ORGANIC)
		{
			damage *= damageScaleOrganic;
		}
		else if(race == CharacterRace.CYBER)
		{
			damage *= damageScaleCyber;
		}
		else if(race == CharacterRace.OUTSIDER)
		{
			damage *= damageScaleMutant;
		}

		else if(race == CharacterRace.OBSTACLE)
		{
			damage *= damageScaleObstacle;
		}

		return Mathf.RoundToInt(damage);
	}

	/// <summary>
	/// Same shape as GetDamage but with the splash scales; at the defaults of 1, every race takes
	/// the stat itself, e.g. 12.
	/// </summary>
	protected int GetSplashDamage(CharacterRace race)
	{
		float splashDamage = characterStateController.GetStat(scaledByStat);

		if(race == CharacterRace.ORGANIC)
		{
			splashDamage *= splashDamageScaleOrganic;
		}
		else if(race == CharacterRace.CYBER)
		{
			splashDamage *= splashDamageScaleCyber;
		}
		else if(race == CharacterRace.OUTSIDER)
		{
			splashDamage *= splashDamageScaleMutant;
		}

		else if(race == CharacterRace.OBSTACLE)
		{
			splashDamage *= splashDamageScaleObstacle;
		}

		return Mathf.RoundToInt(splashDamage);
	}

	protected override IEnumerator PowerAction()
	{
		yield return new WaitForSeconds(0.25f);

		MasterAudio.PlaySoundAndForget("DocAttackChargeHeavy");

		characterStateController.characterModelRef.ShowSpecialPowerFX(true, false);

		yield return new WaitForSeconds(0.5f);

		characterStateController.characterModelRef.AttackInit(targetCharacter.characterModelRef);

		MasterAudio.StopAllOfSound("DocAttackCharge");

		yield return new WaitForSeconds(characterStateController.weapon.weaponImpactDelay);

		ProjectileFireBall fireBall = fireBallProjectile.GetComponent<ProjectileFireBall>();

		// Splash is only set when the projectile carries a ProjectileFireBall; otherwise only the
		// direct damage is passed to Activate.
		if(fireBall)
		{
			fireBall.SetSplashDamage(GetSplashDamage(targetCharacter.characterRace));
		}

		fireBallProjectile.Activate(characterStateController.weapon.weaponRender.transform.position, characterStateController, targetCharacter, GetDamage(targetCharacter.characterRace), "", 0f);

		// Blocks until the projectile reports inactive, so the power does not end while the
		// fireball is in flight.
		while(fireBallProjectile.isActive)
		{
			yield return null;
		}

		yield return new WaitForSeconds(2f);
	}
}
