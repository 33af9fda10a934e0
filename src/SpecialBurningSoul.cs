/*
 * Gives the character a one-round retaliation state: while it is active, each hit whose source is
 * a WeaponMelee sets that weapon's wielder on fire. Activation pays the cost, subscribes
 * ReceiveDamage to the character's damage event, and plays the vision, special power, shield and
 * aura effects over about 1.75 seconds. Deactivate clears isActive, stops the aura and
 * unsubscribes the handler. It runs when the owner's next turn begins or when the owner is killed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpecialBurningSoul : SpecialPower
{
	//---------------------------------------------------------------------------------------
	public TriggerStandard onHitTrigger;
	public TriggerStandard auraFX;
	public TriggerStandard activateFX;
	public bool useStandardShieldActivateFX = true;
	
	//---------------------------------------------------------------------------------------
	public override string GetPowerName()
	{
		return I2.Loc.ScriptLocalization.Power_Name.BurningSoul;
	}
	
	//---------------------------------------------------------------------------------------
	public override string GetDescription() 
	{
		return I2.Loc.ScriptLocalization.Power_Desc.BurningSoul;
	}
	
	//---------------------------------------------------------------------------------------
	public override string GetDurationString()
	{
		// One round, which matches CharacterTurnBegins ending the power on the owner's next turn.
		return FormatRoundDurationString(1);
	}
	
	//---------------------------------------------------------------------------------------
	public override IEnumerator CharacterTurnBegins()
	{
		if (isActive)
		{
			isActive = false;
			Deactivate();
		}
		yield return null;
	}
	
	//---------------------------------------------------------------------------------------
	public override IEnumerator CharacterKilled(CharacterStateControl killedCharacter)
	{
		// Runs on the owner's own death whether or not the power is active, so the handler is
		// taken off a dead character's damage event.
		if (killedCharacter == characterStateController)
		{
			Deactivate();
		}
		yield return null;
	}
	
	//---------------------------------------------------------------------------------------
	void ReceiveDamage(CharacterStateControl characterDamaged, MonoBehaviour damageSource, int damage)
	{
		// Only melee weapons trigger the burn. Other damage sources, and melee weapons without a
		// characterControl, are ignored.
		if (damageSource is WeaponMelee)
		{
			CharacterStateControl damageCharacter = (damageSource as WeaponMelee).characterControl;
			if (damageCharacter)
			{
				// The Fire effect goes to the attacker holding the weapon, not to
				// characterDamaged.
				damageCharacter.persistentStateControl.AddEffectToCharacter(PersistentStateControl.PersistentEffectType.Fire, 3, true);
			}
		}
	}
	
	//---------------------------------------------------------------------------------------
	public override IEnumerator CharacterPowerActivated()
	{
		PayCost();
		isActive = true;
        // Each activation adds one subscription and Deactivate removes one, so activations and
        // deactivations must stay paired.
        characterStateController.receiveDamageEvents += ReceiveDamage;
		characterStateController.characterVision.Deactivate(0.10f);
		yield return new WaitForSeconds(0.25f);
		
		// Activate the special power FX and audio
		characterStateController.characterModelRef.ShowSpecialPowerFX(true, true);
		yield return new WaitForSeconds(0.5f);
		
		// Activate the shield activate FX.
		if (useStandardShieldActivateFX)
		{
			characterStateController.characterModelRef.ShowShieldActivateFX();
		}
		
		// Activate shields activate fx.
		if (activateFX)
		{
			activateFX.transform.position = characterStateController.characterFieldElement.GetLocator().transform.position;
			activateFX.Activate();
		}
		
		// Activate the aura fx
		if (auraFX)
		{
			Vector3 scale = auraFX.transform.localScale;
			// Parenting to the model makes the aura follow the character. The scale is saved
			// before SetParent and restored after it, because SetParent keeps world scale and so
			// changes localScale under a scaled parent.
			auraFX.transform.SetParent(characterStateController.characterModelRef.transform);
			auraFX.transform.localPosition = Vector3.zero;
			auraFX.transform.localRotation = Quaternion.identity;
			auraFX.transform.localScale = scale;
			auraFX.Activate();
		}
		
		yield return new WaitForSeconds(1.0f);
	}
	
	//---------------------------------------------------------------------------------------
	//Virtual function to be overridden by powers that modify the attack score.
	public override int GetAttackScoreModificationOnDamage(int damage)
	{
		if (onHitTrigger)
		{
			// Used only for its side effect: it plays onHitTrigger at the character's model and
			// leaves the attack score unchanged by returning 0.
			onHitTrigger.transform.position = characterStateController.characterModelRef.transform.position;
			onHitTrigger.Activate();
		}
		return 0;
	}
	
	//---------------------------------------------------------------------------------------
	public void Deactivate()
	{
		isActive = false;
		if (auraFX)
		{
			auraFX.Deactivate();
		}
		characterStateController.receiveDamageEvents -= ReceiveDamage;
	}
}
