/*
 * A one-shot power that pays its cost, clears negative mental effects from the caster, shows the
 * power name and a health flash at the caster, and then holds the coroutine for one second.
 */
using UnityEngine;
using System.Collections;

public class SpecialRally : SpecialPower {

	//--------------------------------------------------------

	public override bool ShouldShowPowerDisplay() {
		return (isActive);
	}

	public override string GetPowerName() {
		return I2.Loc.ScriptLocalization.Power_Name.Rally;
	}
	public override string GetDescription() {
		return I2.Loc.ScriptLocalization.Power_Desc.Rally;
	}

	//-------------------------------------------------------------------

	public override IEnumerator CharacterPowerActivated() {
		PayCost();
		
		characterStateController.persistentStateControl.RemoveNegativeMentalEffects();

		characterStateController.characterModelRef.DisplayUIInfo(GetPowerName().ToUpper(), false);
		TriggerStandard fx = EnvironmentControl.instance.GetHealthFlashFX();
		fx.transform.position = characterStateController.characterModelRef.transform.position;
		fx.Activate(1f);

		// Keeps the coroutine running while the flash plays, before control returns to the caller.
		yield return new WaitForSeconds(1f);
	}
}
