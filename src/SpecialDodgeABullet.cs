/*
 * Implements a one-shot shield against projectiles. Activation pays and sets isActive, and
 * GetDamageMultiplier returns 0 for the first hit dealt by a Projectile, then clears it. The power
 * display shows only while the shield is set.
 */
using UnityEngine;
using System.Collections;

public class SpecialDodgeABullet : SpecialPower
{
	public override bool ShouldShowPowerDisplay()
	{
		return isActive;
	}
	
	// buff name
	public override string GetPowerName()
	{
		return I2.Loc.ScriptLocalization.Power_Name.DodgeABullet;
	}
	
	// buff description
	public override string GetDescription()
	{
		return I2.Loc.ScriptLocalization.Power_Desc.DodgeABullet;
	}
	
	public override string GetDurationString()
	{
		return "Next Ranged Attack";
	}
	
	public override IEnumerator CharacterPowerActivated()
	{
		// deduct power points
		PayCost();
		
		characterStateController.characterModelRef.ShowShieldActivateFX();
		
		isActive = true;
		yield break;
	}
	
	// if in effect and being attacked by a projectile, negate damage and
	// show shield effect
	public override float GetDamageMultiplier(MonoBehaviour damageDealer, int damage, out bool hideDamageUI)
	{
		hideDamageUI = false;
		
		// Non-projectile damage and a null dealer pass at multiplier 1 and leave the shield set;
		// hideDamageUI is false on every path.
		if(isActive && damageDealer && damageDealer is Projectile) {
			isActive = false;
			
			characterStateController.characterModelRef.ShowSpecialPowerFX(true, false);
			characterStateController.characterModelRef.ShowShieldHitFX();
			
			UIPowerInfoSwipe.instance.ActivateOnCharacter(characterStateController.characterModelRef, GetPowerName().ToUpper());
			return 0f;
		}
			
		return 1f;
	}
	
}
