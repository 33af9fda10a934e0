/*
 * Deals willpower-scaled damage to every hostile non-barrier character at once. GetDamage
 * multiplies the caster's scaledByStat value by a per-race factor and rounds it, and the same
 * method feeds both the tooltip and the actual hits. IsReady and GetReadyStatus look for a
 * hostile, non-immune, non-barrier character, and activation strikes each hostile one in turn
 * order with a 0.2 second stagger.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

public class SpecialMindStorm : SpecialPower
{
	public override string GetPowerName()
	{
		return ScriptLocalization.Power_Name.MindStorm;
	}

	public override string GetDescription()
	{
		return ScriptLocalization.Power_Desc.MindStorm;
	}

	public override string GetRangeString()
	{
		return ScriptLocalization.Power.UnlimitedRange;
	}

	public override string GetDurationString()
	{
		return ScriptLocalization.Power.InstantDuration;
	}

	public override string GetDamageString()
	{
		return ScriptLocalization.Power_Damage.ScalesWithWill;
	}

	/// <summary>
	/// Without a caster there is no stat to read, so the generic damage text is returned instead.
	/// Otherwise the three placeholders are filled with live values, with &lt;Mutant&gt; taking the
	/// OUTSIDER figure.
	/// </summary>
	public override string GetDetailedDamageString()
	{
		if (this.characterStateController != null)
		{
			return ScriptLocalization.Power_Damage.AttributeOnlyDetail.Replace("<Cyber>", this.GetDamage(CharacterRace.CYBER).ToString()).Replace("<Organic>", this.GetDamage(CharacterRace.ORGANIC).ToString()).Replace("<Mutant>", this.GetDamage(CharacterRace.OUTSIDER).ToString());
		}
		return this.GetDamageString();
	}

	/// <summary>
	/// Example with the default fields: a stat of 4 gives 8 against ORGANIC, 12 against CYBER and 8
	/// against OUTSIDER. A race not listed here takes the unscaled stat.
	/// </summary>
	protected int GetDamage(CharacterRace race)
	{
		float stat = this.characterStateController.GetStat(this.scaledByStat);
		if (race == CharacterRace.ORGANIC)
		{
			stat *= this.damageScaleOrganic;
		}
		else if (race == CharacterRace.CYBER)
		{
			stat *= this.damageScaleCyber;
		}
		else if (race == CharacterRace.OUTSIDER)
		{
			stat *= this.damageScaleMutant;
		}
		else if (race == CharacterRace.OBSTACLE)
		{
			stat *= this.damageScaleObstacle;
		}
		return Mathf.RoundToInt(stat);
	}

	public override bool IsReady()
	{
		if (base.IsReady())
		{
			List<CharacterStateControl> characterTurnList = MasterControl.instance.characterTurnList;
			for (int i = 0; i < characterTurnList.Count; i++)
			{
				if (!(characterTurnList[i] is DestructibleBarrierStateControl) && characterTurnList[i].IsHostile(this.characterStateController) && !characterTurnList[i].immuneToPowers)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Uses the same test as IsReady. It falls back to the base status when the base is not ready,
	/// and reports NoTarget when no character qualifies.
	/// </summary>
	public override void GetReadyStatus(out SpecialPower.ReadyStatusInfo statusInfo)
	{
		SpecialPower.ReadyStatusInfo readyStatusInfo = default(SpecialPower.ReadyStatusInfo);
		if (!base.IsReady())
		{
			base.GetReadyStatus(out readyStatusInfo);
			statusInfo = readyStatusInfo;
			return;
		}
		List<CharacterStateControl> characterTurnList = MasterControl.instance.characterTurnList;
		for (int i = 0; i < characterTurnList.Count; i++)
		{
			if (!(characterTurnList[i] is DestructibleBarrierStateControl) && characterTurnList[i].IsHostile(this.characterStateController) && !characterTurnList[i].immuneToPowers)
			{
				readyStatusInfo.status = SpecialPower.ReadyStatus.Ready;
				statusInfo = readyStatusInfo;
				return;
			}
		}
		readyStatusInfo.status = SpecialPower.ReadyStatus.NoTarget;
		statusInfo = readyStatusInfo;
	}

	public override IEnumerator CharacterPowerActivated()
	{
		this.PayCost();
		List<CharacterStateControl> enemyCharacters = new List<CharacterStateControl>();
		List<CharacterStateControl> characterTurnList = MasterControl.instance.characterTurnList;
		for (int i = 0; i < characterTurnList.Count; i++)
		{
			if (!(characterTurnList[i] is DestructibleBarrierStateControl) && characterTurnList[i].IsHostile(this.characterStateController))
			{
				enemyCharacters.Add(characterTurnList[i]);
			}
		}
		if (enemyCharacters.Count == 0)
		{
			yield break;
		}
		this.characterStateController.characterModelRef.ShowSpecialPowerFX(true, true);
		this.HideUI(true);
		yield return new WaitForSeconds(1f);
		for (int i = 0; i < enemyCharacters.Count; i++)
		{
			TriggerStandard trigger = this.electricalFX.GetTrigger();
			trigger.transform.position = enemyCharacters[i].characterModelRef.transform.position;
			trigger.Activate();
			DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Mind Storm Bolt", 1f, null, 0f, null, null);
			// The damage coroutine is started without being awaited, so hits overlap and only the
			// 0.2s wait below spaces the bolts apart.
			base.StartCoroutine(enemyCharacters[i].ReceiveDamage(this, this.characterStateController.characterModelRef.transform.position, this.GetDamage(enemyCharacters[i].characterRace), "", true, true, true, true, null, false));
			yield return new WaitForSeconds(0.2f);
		}
		// The one-second hold gives the last started damage coroutine time to play out before the
		// UI returns.
		yield return new WaitForSeconds(1f);
		this.ShowUI();
		yield break;
	}

	/// <summary>
	/// All four scale fields multiply the stat value read from this stat, so changing it changes
	/// the damage for every race.
	/// </summary>
	public CharacterStat scaledByStat = CharacterStat.Willpower;

	public float damageScaleOrganic = 2f;

	public float damageScaleCyber = 3f;

	public float damageScaleMutant = 2f;

	public float damageScaleObstacle = 1f;

	public TriggerPool electricalFX;
}
