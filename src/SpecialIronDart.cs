/*
 * A targeted dart whose damage and bleed duration depend on the target's race. Damage is agility
 * times a per-race scale, rounded to the nearest integer. PowerAction plays the power effect and
 * attack animation, registers bleed on the projectile, and then launches it with the computed
 * damage. The detail text fills in the cyber, organic and mutant figures when an owner is set.
 */
using System.Collections;
using I2.Loc;
using UnityEngine;

public class SpecialIronDart : SpecialPowerSelectUnit
{
	public float cyberScale = 1f;

	public float organicScale = 1f;

	public float mutantScale = 0.8f;

	public float obstacleScale = 1f;

	public int organicBleedDuration = 3;

	public int mutantBleedDuration = 1;

	public int cyberBleedDuration;

	public int obstacleBleedDuration;

	public ProjectileObject projectileDart;

	public override string GetPowerName()
	{
		return ScriptLocalization.Power_Name.RazorDart;
	}

	public override string GetDescription()
	{
		return ScriptLocalization.Power_Desc.RazorDart;
	}

	public override string GetDamageString()
	{
		return ScriptLocalization.Power_Damage.ScalesWithAgility;
	}

	public override string GetDetailedDamageString()
	{
		if (characterStateController != null)
		{
			return ScriptLocalization.Power_Damage.AttributeOnlyDetail.Replace("<Cyber>", GetDamageCyber().ToString()).Replace("<Organic>", GetDamageOrganic().ToString()).Replace("<Mutant>", GetDamageMutant().ToString());
		}
		return GetDamageString();
	}

	public override string GetRangeString()
	{
		return ScriptLocalization.Power.UnlimitedRange;
	}

	protected override IEnumerator PowerAction()
	{
		yield return new WaitForSeconds(0.25f);
		characterStateController.characterModelRef.ShowSpecialPowerFX(true, false);
		yield return new WaitForSeconds(0.5f);
		characterStateController.characterModelRef.AttackInit(targetCharacter.characterModelRef);
		yield return new WaitForSeconds(0.4f);
		int attackDamageAmount = 0;
		// Obstacles that are DestructibleBeaterStateControl take the cyber damage and bleed; other
		// obstacles reach the last branch. Outsiders use the mutant values. A race matching no
		// branch registers no bleed and launches with 0 damage.
		if (targetCharacter.characterRace == CharacterRace.CYBER || (targetCharacter.characterRace == CharacterRace.OBSTACLE && targetCharacter is DestructibleBeaterStateControl))
		{
			// Bleed is registered before Activate, so it is in place when this dart is launched.
			projectileDart.RegisterPersistentEffectForNextHit(PersistentStateControl.PersistentEffectType.Bleed, cyberBleedDuration);
			attackDamageAmount = GetDamageCyber();
		}
		else if (targetCharacter.characterRace == CharacterRace.ORGANIC)
		{
			projectileDart.RegisterPersistentEffectForNextHit(PersistentStateControl.PersistentEffectType.Bleed, organicBleedDuration);
			attackDamageAmount = GetDamageOrganic();
		}
		else if (targetCharacter.characterRace == CharacterRace.OUTSIDER)
		{
			projectileDart.RegisterPersistentEffectForNextHit(PersistentStateControl.PersistentEffectType.Bleed, mutantBleedDuration);
			attackDamageAmount = GetDamageMutant();
		}
		else if (targetCharacter.characterRace == CharacterRace.OBSTACLE)
		{
			projectileDart.RegisterPersistentEffectForNextHit(PersistentStateControl.PersistentEffectType.Bleed, obstacleBleedDuration);
			attackDamageAmount = GetDamageObstacle();
		}
		projectileDart.Activate(characterStateController.weapon.weaponRender.transform.position, characterStateController, targetCharacter, attackDamageAmount);
		// The routine does not wait on the projectile itself; a fixed 2 seconds follows the
		// launch.
		yield return new WaitForSeconds(2f);
	}

	protected int GetDamageCyber()
	{
		return Mathf.RoundToInt((float)characterStateController.GetAgility() * cyberScale);
	}

	protected int GetDamageOrganic()
	{
		return Mathf.RoundToInt((float)characterStateController.GetAgility() * organicScale);
	}

	protected int GetDamageMutant()
	{
		// With agility 12 and the default 0.8 scale, 9.6 rounds to 10.
		return Mathf.RoundToInt((float)characterStateController.GetAgility() * mutantScale);
	}

	protected int GetDamageObstacle()
	{
		return Mathf.RoundToInt((float)characterStateController.GetAgility() * obstacleScale);
	}
}
