/*
 * A self-heal power that uses the character setting to pick its localized name and description. It
 * heals by the owner's vitality. IsReady adds a full-health check to the base readiness, and
 * GetReadyStatus reports that case as MaxHealth. Activation pays the cost, plays an optional
 * sound, shows the power effect, trims the heal so health stops at max health plus bonus, and ends
 * with a health flash at the model.
 */
using System.Collections;
using DarkTonic.MasterAudio;
using I2.Loc;
using UnityEngine;

public class SpecialHealMyself : SpecialPower
{
	[Range(0f, 1f)]
	public float percentToHeal;

	public PlayerType character;

	public string sfxDoEffect;

	public float sfxDoEffectDelay;

	public override string GetPowerName()
	{
		if (character == PlayerType.Servitor)
		{
			return ScriptLocalization.Power_Name.ServitorRepair;
		}
		return ScriptLocalization.Power_Name.HealMyself;
	}

	public override string GetDescription()
	{
		switch (character)
		{
		case PlayerType.Rose:
			return ScriptLocalization.Power_Desc.HealMyselfRose;
		case PlayerType.Wolf:
			return ScriptLocalization.Power_Desc.HealMyselfWolf;
		case PlayerType.Seven:
			return ScriptLocalization.Power_Desc.HealMyselfSeven;
		case PlayerType.Servitor:
			return ScriptLocalization.Power_Desc.ServitorRepair;
		default:
			return ScriptLocalization.Power_Desc.HealMyself;
		}
	}

	public override string GetDamageString()
	{
		return ScriptLocalization.Power_Damage.HealMyself;
	}

	public override string GetDetailedDamageString()
	{
		return ScriptLocalization.Power_Damage.HealMyselfDetail.Replace("#", GetHealingAmount().ToString());
	}

	public override string GetRangeString()
	{
		return ScriptLocalization.Power.NotApplicable;
	}

	public override bool IsReady()
	{
		if (base.IsReady())
		{
			// Full health means current health is at or above the base maximum plus the bonus. In
			// that case the power cannot be used, so it is never spent on a heal that restores
			// nothing.
			if (characterStateController.currHealth >= characterStateController.maxHealth + characterStateController.maxHealthBonus)
			{
				return false;
			}
			return true;
		}
		return false;
	}

	public override void GetReadyStatus(out ReadyStatusInfo statusInfo)
	{
		base.GetReadyStatus(out statusInfo);
		// Only a status the base reported as Ready is replaced, so cooldown or cost reasons from
		// the base take precedence over MaxHealth.
		if (!IsReady() && statusInfo.status == ReadyStatus.Ready)
		{
			statusInfo.status = ReadyStatus.MaxHealth;
		}
	}

	public override IEnumerator CharacterPowerActivated()
	{
		PayCost();
		if (!string.IsNullOrEmpty(sfxDoEffect))
		{
			MasterAudio.PlaySound(sfxDoEffect, 1f, null, sfxDoEffectDelay);
		}
		yield return new WaitForSeconds(0.25f);
		characterStateController.characterModelRef.ShowSpecialPowerFX(true, true);
		yield return new WaitForSeconds(0.5f);
		int healingAmount = GetHealingAmount();
		// With current health 18, heal 5, max 20 and bonus 0, overflow is 3 and the heal drops to
		// 2, so health lands on 20. Zero or negative overflow leaves the heal as it is.
		int overflow = characterStateController.currHealth + healingAmount - (characterStateController.maxHealth + characterStateController.maxHealthBonus);
		if (overflow > 0)
		{
			healingAmount -= overflow;
		}
		// The trimmed amount both changes health and is shown in the UI, so the displayed number
		// matches the real gain.
		characterStateController.ModifyHealth(healingAmount, updateUI: true);
		characterStateController.ShowHealthUIInfo(healingAmount);
		yield return new WaitForSeconds(0.7f);
		TriggerStandard healthFlashFX = EnvironmentControl.instance.GetHealthFlashFX();
		healthFlashFX.transform.position = characterStateController.characterModelRef.transform.position;
		healthFlashFX.Activate();
		yield return new WaitForSeconds(1f);
	}

	protected int GetHealingAmount()
	{
		return characterStateController.GetVitality();
	}
}
