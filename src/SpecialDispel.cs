/*
 * Implements a single-target power that strips every status effect from its target. The base class
 * handles selection, and PowerAction runs the sequence: turn toward the target unless self-cast,
 * special FX, a heal flash, then RemoveAllStatusEffects.
 */
using UnityEngine;
using System.Collections;

public class SpecialDispel : SpecialPowerSelectUnit
{	
	public override string GetPowerName()
	{
		return I2.Loc.ScriptLocalization.Power_Name.Dispel;
	}
	
	public override string GetDescription()
	{
		return I2.Loc.ScriptLocalization.Power_Desc.Dispel;
	}
	
	public override string GetRangeString()
	{
		return I2.Loc.ScriptLocalization.Power.UnlimitedRange;
	}

	protected override IEnumerator PowerAction()
	{
			
		yield return new WaitForSeconds(0.25f);
		
		if(targetCharacter != characterStateController) {
			Vector3 lookDir = targetCharacter.characterModelRef.transform.position - characterStateController.characterModelRef.transform.position;
			lookDir.y = 0;
			characterStateController.characterModelRef.SetRotationSpeedMax();
			characterStateController.characterModelRef.SetRotationFromLookDirection(lookDir);
		}
		
		characterStateController.characterModelRef.ShowSpecialPowerFX();
		
		yield return new WaitForSeconds(0.5f);
		
		// flash fx on victim
		TriggerStandard healFX = EnvironmentControl.instance.GetHealthFlashFX();
		healFX.transform.position = targetCharacter.characterModelRef.transform.position;
		healFX.Activate();

		// cure effects
		targetCharacter.persistentStateControl.RemoveAllStatusEffects();
		
		// With the two earlier waits, the action takes about 1.45 s: 0.25, 0.5 and this 0.7.
		yield return new WaitForSeconds(0.7f);
	}
	
}
