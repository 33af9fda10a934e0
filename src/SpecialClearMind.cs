/*
 * Cleanses a selected unit at any range, removing Terror and Cursed, then grants it Strengthened
 * and Focus. PowerAction turns the user toward the target, plays the power FX, flashes the target
 * with the shared health flash effect and edits the target's persistent effects, over about 1.45
 * seconds in all.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class SpecialClearMind : SpecialPowerSelectUnit 
{
	//---------------------------------------------------------------------------------------
	public override string GetPowerName()
	{
		return I2.Loc.ScriptLocalization.Power_Name.ClearMind;
	}
	
	//---------------------------------------------------------------------------------------
	public override string GetDescription() 
	{
		return I2.Loc.ScriptLocalization.Power_Desc.ClearMind;
	}
	
	//---------------------------------------------------------------------------------------
	public override string GetRangeString()
	{
		return I2.Loc.ScriptLocalization.Power.UnlimitedRange;
	}
	
	//---------------------------------------------------------------------------------------
	protected override IEnumerator PowerAction()
	{
		yield return new WaitForSeconds(0.25f);

		// Rotate the character towards the target character 
		if (targetCharacter != characterStateController)
		{
			Vector3 lookDirection = targetCharacter.characterModelRef.transform.position - characterStateController.characterModelRef.transform.position;
			// Dropping the height keeps the turn to a change of heading about the vertical axis.
			lookDirection.y = 0;
			characterStateController.characterModelRef.SetRotationSpeedMax();
			characterStateController.characterModelRef.SetRotationFromLookDirection(lookDirection, false);
		}
		
		characterStateController.characterModelRef.ShowSpecialPowerFX(true, true);
		yield return new WaitForSeconds(0.5f);
		
		// Flash the target character white.
		TriggerStandard flashEffect = EnvironmentControl.instance.GetHealthFlashFX();
		flashEffect.transform.position = targetCharacter.characterModelRef.transform.position;
		flashEffect.Activate();
		
		// Remove terror and curse effects.
        targetCharacter.persistentStateControl.RemoveEffect(PersistentStateControl.PersistentEffectType.Terror);
        targetCharacter.persistentStateControl.RemoveEffect(PersistentStateControl.PersistentEffectType.Cursed);
		
		// Boost their attack and focus.
		targetCharacter.persistentStateControl.AddEffectToCharacter(PersistentStateControl.PersistentEffectType.Strengthened, true);
		targetCharacter.persistentStateControl.AddEffectToCharacter(PersistentStateControl.PersistentEffectType.Focus, true);
		
		// The last wait keeps the action open while the flash effect plays.
		yield return new WaitForSeconds(0.7f);
	}
}
