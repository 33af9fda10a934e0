/*
 * Gives a character a one-shot shield against melee. Activation pays the cost and arms the shield,
 * and the next melee hit that is scored through GetDamageMultiplier is cancelled and disarms it.
 */
using System;
using System.Collections;
using I2.Loc;
using UnityEngine;

public class SpecialMeleeDodge : SpecialPower
{
	public override bool ShouldShowPowerDisplay()
	{
		return this.isActive;
	}

	public override string GetPowerName()
	{
		return ScriptLocalization.Power_Name.MeleeDodge;
	}

	public override string GetDescription()
	{
		return ScriptLocalization.Power_Desc.MeleeDodge;
	}

	public override string GetDurationString()
	{
		return ScriptLocalization.Power.NextAttackDuration;
	}

	public override IEnumerator CharacterPowerActivated()
	{
		this.PayCost();
		this.characterStateController.characterModelRef.ShowShieldActivateFX("", false);
		this.isActive = true;
		yield break;
	}

	/// <summary>
	/// Returns 0 only when the shield is armed and the damage dealer is a WeaponMelee. Ranged or
	/// null dealers get 1 and leave the shield armed for a later melee hit.
	/// </summary>
	public override float GetDamageMultiplier(MonoBehaviour damageDealer, int damage, out bool hideDamageUI)
	{
		hideDamageUI = false;
		if (this.isActive && damageDealer && damageDealer is WeaponMelee)
		{
			this.isActive = false;
			this.characterStateController.characterModelRef.ShowSpecialPowerFX(true, false);
			this.characterStateController.characterModelRef.ShowShieldHitFX("");
			UIPowerInfoSwipe.instance.ActivateOnCharacter(this.characterStateController.characterModelRef, this.GetPowerName().ToUpper(), false);
			return 0f;
		}
		return 1f;
	}
}
