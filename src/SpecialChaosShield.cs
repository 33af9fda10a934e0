/*
 * Makes a Malady character immune to powers until a hit with damage above zero lands. Init
 * subscribes CharacterDamaged to the owner's damage event for the life of the power. Activation
 * sets immuneToPowers and shows the nameplate and FX, and CharacterDamaged reverses both on the
 * first positive hit while the shield is active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

/***************************/
public class SpecialChaosShield : SpecialPower
/***************************/
{
	private Malady malady;
		
	//---------------------------------------------------------------------------------------
	public override void Init(CharacterStateControl characterStateController)
	{
		base.Init(characterStateController);
		characterStateController.receiveDamageEvents += CharacterDamaged;
		// The shield FX live on the Malady model. A model of any other type leaves malady null,
		// and the FX calls on it then throw.
		malady = characterStateController.characterModelRef as Malady;
		if (!malady)
		{
			Debug.LogError("This is expecting a malady character model ref.. stuff is going to break soon...");
		}
	}
	
	//---------------------------------------------------------------------------------------
	public override IEnumerator CharacterPowerActivated()
	{
		isActive = true;
		
		// We specifically DON'T call PayCost() here.

		characterStateController.immuneToPowers = true;
		
		// Show the nameplate.
		UIPowerInfoSwipe.instance.ActivateOnCharacter
			 	(characterStateController.characterModelRef,I2.Loc.ScriptLocalization.Power_Name.ChaosShield.ToUpper(),false);
		
		yield return new WaitForSeconds(0.25f);
		malady.ChaosShieldFXActivate();
		
		yield return new WaitForSeconds(0.75f);		
		characterStateController.characterModelRef.DisplayUIInfo("IMMUNE TO POWERS"); 
		
		yield return new WaitForSeconds(1.5f);
	}
	
	//---------------------------------------------------------------------------------------
	void CharacterDamaged(CharacterStateControl characterDamaged, MonoBehaviour damageSource, int damage)
	{
		// If this power is active, and a damage hit lands, the shield is brokden.
		if (isActive && damage > 0)
		{
			// A hit of zero damage leaves the shield up, because only a positive amount reaches
			// this point.
			malady.ChaosShieldFXDeactivate();
        	characterStateController.immuneToPowers = false;
        	isActive = false;
		}
	}
}
