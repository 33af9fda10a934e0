/*
 * Blinds and damages every hostile character except destructible barriers, centred on the owner
 * with no range limit. Targets are gathered once at activation. After the flash effect, each
 * target either shows an immune label or receives the blind effect and race-scaled damage. Damage
 * runs as a separate coroutine per target, so all hits land together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
using I2.Loc;

public class SpecialBlindingFlash : SpecialPower
{
	public CharacterStat scaledByStat = CharacterStat.Strength;
	public float damageScaleOrganic = 1f;
	public float damageScaleCyber = 1f;
	public float damageScaleMutant = 0.75f;
	/// <summary>
	/// With this default, obstacles that reach the target list take 0 damage but are still blinded.
	/// </summary>
	public float damageScaleObstacle = 0f;
	public int blindDuration = 1;
	public TriggerStandard activateFX;

	public override string GetPowerName()
	{
		return ScriptLocalization.Power_Name.BlindingFlash;
	}

	public override string GetDescription()
	{
		return ScriptLocalization.Power_Desc.BlindingFlash;
	}

	public override string GetRangeString()
	{
		return ScriptLocalization.Power.UnlimitedRange;
	}

	public override string GetDamageString()
	{
		return ScriptLocalization.Power_Damage.ScalesWithStrength;
	}

	public override string GetDetailedDamageString()
	{
		if(characterStateController != null)
		{
			return ScriptLocalization.Power_Damage.AttributeOnlyDetail.Replace("<Cyber>", GetDamage(CharacterRace.CYBER).ToString()).Replace("<Organic>", GetDamage(CharacterRace.ORGANIC).ToString()).Replace("<Mutant>", GetDamage(CharacterRace.OUTSIDER).ToString());
		}

		return GetDamageString();
	}

	/// <summary>
	/// Stat × race scale, rounded: Strength 12 gives 12 to organic and cyber targets, and 9 to
	/// mutant (OUTSIDER) targets at 0.75.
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

	public override IEnumerator CharacterPowerActivated()
	{
		PayCost();

		List<CharacterStateControl> targets = new List<CharacterStateControl>();
		// Reads the live turn list directly; the target list is fixed here, before the waits.
		List<CharacterStateControl> enemies = MasterControl.instance.characterTurnList;

		for(int i=0; i<enemies.Count; i++)
		{
			if(enemies[i].IsHostile(characterStateController) && !(enemies[i] is DestructibleBarrierStateControl))
			{
				targets.Add(enemies[i]);
			}
		}

		yield return new WaitForSeconds(0.4f);

		activateFX.transform.position = characterStateController.characterModelRef.transform.position;

		activateFX.Activate();

		yield return new WaitForSeconds(0.25f);

		for(int i=0; i<targets.Count; i++)
		{
			if(targets[i].immuneToPowers)
			{
				UIPowerInfoSwipe.instance.ActivateOnCharacter(targets[i].characterModelRef, ScriptLocalization.Combat.Immune, false);
			}

			else
			{
				// Blind is added before damage is started, for each non-immune target.
				targets[i].persistentStateControl.AddEffectToCharacter(PersistentStateControl.PersistentEffectType.Blind, blindDuration, true);

				StartCoroutine(targets[i].ReceiveDamage(this, characterStateController.characterModelRef.transform.position, GetDamage(targets[i].characterRace), "", false, false, true, true));
			}
		}

		// Fixed 2.5 s wait before the coroutine ends; the damage coroutines are not awaited.
		yield return new WaitForSeconds(2.5f);
	}
}
