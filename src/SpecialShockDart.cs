/*
 * Fires a stunning dart at a selected unit after a short wind-up. Damage is the caster's agility
 * scaled by the target's race, and the dart is told to apply a two-turn stun on its next hit
 * before it is launched.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpecialShockDart : SpecialPowerSelectUnit
{
	/// <summary>
	/// Per-race multipliers on agility; by default only the cyber one differs.
	/// </summary>
	public float cyberScale = 1.5f;
	public float organicScale = 1.0f;
	public float mutantScale = 1.0f;
	public float obstacleScale = 1.0f;
	public ProjectileObject projectileDart;

	public override string GetPowerName()
	{
		return I2.Loc.ScriptLocalization.Power_Name.ShockDart;
	}

	public override string GetDescription()
	{
		return I2.Loc.ScriptLocalization.Power_Desc.ShockDart;
	}

	public override string GetDamageString()
	{
		return I2.Loc.ScriptLocalization.Power_Damage.ScalesWithAgility;
	}

	public override string GetDetailedDamageString()
	{
		if( characterStateController != null )
        {
			return I2.Loc.ScriptLocalization.Power_Damage.AttributeOnlyDetail
				.Replace( "<Cyber>", GetDamageCyber().ToString() )
				.Replace( "<Organic>", GetDamageOrganic().ToString() )
				.Replace( "<Mutant>", GetDamageMutant().ToString() );
		}

		return GetDamageString();
	}

	public override string GetRangeString()
	{
		return I2.Loc.ScriptLocalization.Power.UnlimitedRange;
	}

	protected override System.Collections.IEnumerator PowerAction()
	{
		yield return new WaitForSeconds( 0.25f );

		characterStateController.characterModelRef.ShowSpecialPowerFX( true, false );

		yield return new WaitForSeconds( 0.5f );
		characterStateController.characterModelRef.AttackInit( targetCharacter.characterModelRef );

		yield return new WaitForSeconds( 0.4f );

		// get dart damage and call projectile dart
		int damage = 0;
		// Because && binds tighter than ||, this matches any CYBER target or an OBSTACLE that is a
		// DestructibleBeaterStateControl. Other obstacles fall to the later branch, and an
		// unlisted race leaves damage at 0.
		if( targetCharacter.characterRace == CharacterRace.CYBER ||
			targetCharacter.characterRace == CharacterRace.OBSTACLE && targetCharacter is DestructibleBeaterStateControl )
        {
			damage = GetDamageCyber();
		}
		else if( targetCharacter.characterRace == CharacterRace.ORGANIC )
        {
			damage = GetDamageOrganic();
		}
		else if( targetCharacter.characterRace == CharacterRace.OUTSIDER )
        {
			damage = GetDamageMutant();
		}
		else if( targetCharacter.characterRace == CharacterRace.OBSTACLE )
        {
			damage = GetDamageObstacle();
		}

		// Registered before Activate so the stun travels with this shot.
		projectileDart.RegisterPersistentEffectForNextHit( PersistentStateControl.PersistentEffectType.Stun, 2 );
		projectileDart.Activate( characterStateController.weapon.weaponRender.transform.position, characterStateController, targetCharacter, damage, "" );

		yield return new WaitForSeconds( 2 );
	}

	/// <summary>
	/// Agility times the race scale, rounded; with the default 1.5 an agility of 8 gives 12.
	/// </summary>
	protected int GetDamageCyber()
	{
		return Mathf.RoundToInt( characterStateController.GetAgility() * cyberScale );
	}

	protected int GetDamageOrganic()
	{
		return Mathf.RoundToInt( characterStateController.GetAgility() * organicScale );
	}

	protected int GetDamageMutant()
	{
		return Mathf.RoundToInt( characterStateController.GetAgility() * mutantScale );
	}

	protected int GetDamageObstacle()
    {
		return Mathf.RoundToInt( characterStateController.GetAgility() * obstacleScale );
    }
}
