/*
 * Implements a single-target power that turns an enemy for a number of turns. IsValidTarget
 * rejects targets immune to mind control. PowerAction turns the caster, plays the FX, then calls
 * FlipHostileLogic on the target with turns.
 */
using UnityEngine;
using System.Collections;

public class SpecialDomination : SpecialPowerSelectUnit
{
	/// <summary>
	/// Passed to FlipHostileLogic and shown through FormatDurationString.
	/// </summary>
	public int turns = 5;
	
	public override string GetPowerName()
	{
		return I2.Loc.ScriptLocalization.Power_Name.Domination;
	}
	
	public override string GetDescription()
	{
		return I2.Loc.ScriptLocalization.Power_Desc.Domination;
	}
	
	public override string GetRangeString()
	{
		return I2.Loc.ScriptLocalization.Power.UnlimitedRange;
	}
	
	public override string GetDurationString()
	{
		return SpecialPower.FormatDurationString(turns);
	}
	
	protected override bool IsValidTarget(CharacterStateControl characterState)
	{
		if(characterState.immuneToMindControl) {
			return false;
		}
		
		return base.IsValidTarget(characterState);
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
		
		// Only EnemyStateControl targets are affected; any other valid target gets the caster's FX
		// and the waits, but no change.
		if(targetCharacter is EnemyStateControl) {
			((EnemyStateControl)targetCharacter).FlipHostileLogic(turns);
		}
		
		yield return new WaitForSeconds(0.7f);
	}
	
}
