/*
 * Gives the caster one round of protection. Activation pays the cost, turns off the character's
 * vision, plays effects and sound, and adds the Invulnerable effect and a temporary NitriumPoison
 * immunity, each with a value of 1. It then sets the round counter to 1. On the next
 * CharacterTurnBegins the counter drops from 1 to 0, which clears isActive.
 */
using DarkTonic.MasterAudio;
using System.Collections;
using UnityEngine;
using I2.Loc;

public class SpecialBarrier : SpecialPower
{
	const int numberOfRounds = 1;
	
	int roundsCounter = 0;
	
	public override string GetPowerName ()
	{
		return ScriptLocalization.Power_Name.Barrier;
	}

	public override string GetDescription ()
	{
		return ScriptLocalization.Power_Desc.Barrier;
	}

	public override string GetDurationString(){
		return FormatRoundDurationString(numberOfRounds);
	}
	
	public override IEnumerator CharacterTurnBegins()
	{	
		yield return new WaitForSeconds (0.75f);
		
		// The shield effect plays at every turn start, even when the power is inactive.
		characterStateController.characterModelRef.ShowShieldActivateFX();
		
		if(isActive)
		{
			// Decremented only while active; reaching zero or below ends the power.
			roundsCounter -= 1;
			
			if(roundsCounter<=0)
			{
				isActive = false;
			}
		}
	}

	public override IEnumerator CharacterPowerActivated()
	{
		PayCost();
		
		isActive = true;
		
		characterStateController.characterVision.Deactivate(0.1f, false);
		
		yield return new WaitForSeconds (0.25f);
		characterStateController.characterModelRef.ShowSpecialPowerFX(true, true);
		yield return new WaitForSeconds (0.5f);
		
		characterStateController.characterModelRef.ShowShieldActivateFX();
		
		MasterAudio.PlaySoundAndForget("Shield");
		
		characterStateController.persistentStateControl.AddEffectToCharacter (PersistentStateControl.PersistentEffectType.Invulnerable,1, true);
		characterStateController.persistentStateControl.AddTemporaryImmunity(PersistentStateControl.PersistentEffectType.NitriumPoison, 1);
		
		roundsCounter = numberOfRounds;
		
		yield return new WaitForSeconds (1.0f);
	}
}
