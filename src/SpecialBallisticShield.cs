/*
 * Reduces projectile damage for a limited number of hits. After activation, each hit from a
 * Projectile source while active uses one charge, shows the shield-hit effect and returns
 * damageMultiplier. Any other source returns 1. With the defaults 3 and 0.5, three projectile hits
 * take half damage and the third switches the shield off.
 */
using UnityEngine;
using System.Collections;
using I2.Loc;

public class SpecialBallisticShield : SpecialPower
{
	public int numberOfRounds = 3;
	[Range(0,1)]
	public float damageMultiplier = 0.5f;
	
	/// <summary>
	/// Remaining projectile hits. It is reset to numberOfRounds on each activation.
	/// </summary>
	int roundCounter= 0;
	
	public override bool ShouldShowPowerDisplay()
	{
		return this.isActive;
	}

	
	public override string GetPowerName()
	{
		return ScriptLocalization.Power_Name.BallisticShield;
	}

	public override string GetDescription()
	{
		return ScriptLocalization.Power_Desc.BallisticShield;
	}

	public override string GetDurationString(){
		return FormatDurationString(numberOfRounds);
	}
	
	public override float GetDamageMultiplier(MonoBehaviour damageDealer, int damage, out bool hideDamageUI)
	{
		hideDamageUI = false;
		if(isActive)
		{
			if(damageDealer is Projectile)
			{
				roundCounter--;
				// Checked after the decrement, so the hit that uses the last charge is still
				// reduced.
				if(roundCounter<=0)
				{
					isActive = false;
				}
				characterStateController.characterModelRef.ShowShieldHitFX();
				
				return damageMultiplier;
			}
		}
		
		return 1.0f;
	}

	public override IEnumerator CharacterPowerActivated()
	{
		PayCost();
		
		isActive = true;
		
		characterStateController.characterModelRef.ShowShieldActivateFX();
		
		roundCounter = numberOfRounds;
		yield break;		
	}


}
