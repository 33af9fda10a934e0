/*
 * Catches the next projectile hit on the owner. Activation sets isActive and shows the shield
 * effect. GetDamageMultiplier then consumes the flag on the first Projectile damage dealer and
 * answers -1 for that hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
using I2.Loc;

public class SpecialBulletCatch : SpecialPower
{

	public override string GetPowerName()
	{
		return ScriptLocalization.Power_Name.BulletCatch;
	}

	public override string GetDescription()
	{
		return ScriptLocalization.Power_Desc.BulletCatch;
	}
	
	public override string GetDurationString()
	{
		return "Next Ranged Attack";
	}
	
	public override IEnumerator CharacterPowerActivated()
	{
		PayCost();

		isActive = true;

		characterStateController.characterModelRef.ShowShieldActivateFX("");


		yield break;
	}

	public override float GetDamageMultiplier(MonoBehaviour damageDealer, int damage, out bool hideDamageUI)
	{
		hideDamageUI = false;

		// Non-projectile damage, or any hit while inactive, gets the neutral multiplier 1 and
		// leaves the power armed.
		if(isActive && damageDealer && damageDealer is Projectile)
		{
			isActive = false;

			characterStateController.characterModelRef.ShowSpecialPowerFX(true, false);

			characterStateController.characterModelRef.ShowShieldHitFX("");

			UIPowerInfoSwipe.instance.ActivateOnCharacter(characterStateController.characterModelRef, GetPowerName().ToUpper(), false);

			return -1f;
		}

		return 1f;
	}
}
