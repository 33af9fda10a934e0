/*
 * Gives the character a bonus action point for `duration` turn ends. Activation pays the cost and
 * plays the optional FX and "free action" swipe. If the power is not already active, it sets
 * isActive, grants the point and loads the counter. CharacterTurnEnds counts down and, at zero,
 * hides the power FX and takes the point back. Activating again while active pays again but
 * neither resets the counter nor adds a second point.
 */
using UnityEngine;
using System.Collections;

public class SpecialRampage : SpecialPower {

	public TriggerStandard activateFX;
	public int duration = 3;
	private int durationCounter;

	//--------------------------------------------------------

	public override bool ShouldShowPowerDisplay() {
		return (isActive);
	}

	public override string GetPowerName() {
		return I2.Loc.ScriptLocalization.Power_Name.Rampage;
	}
	public override string GetDescription() {
		return I2.Loc.ScriptLocalization.Power_Desc.Rampage;
	}
	public override string GetDurationString() {
		return FormatDurationString(duration);
	}

	//-------------------------------------------------------------------

	public override IEnumerator CharacterPowerActivated() {
		PayCost();

		if(activateFX) {
			activateFX.transform.position = characterStateController.characterFieldElement.GetLocator().transform.position;
			activateFX.Activate();
			yield return new WaitForSeconds(0.75f);
			UIPowerInfoSwipe.instance.ActivateOnCharacter(characterStateController.characterModelRef, I2.Loc.ScriptLocalization.Combat.FreeAction, false);
		}

		if(!isActive) {
			isActive = true;
			characterStateController.GiveBonusActionPoint();
			// With duration 3 the counter goes 3 → 2 → 1 → 0 over three turn ends, and the bonus
			// is removed at the third.
			durationCounter = duration;
		}
	}

	public override IEnumerator CharacterTurnEnds() {
		if(isActive) {
			durationCounter--;
			// `<=` also covers a duration of 0 or less, which removes the bonus at the first turn
			// end.
			if(durationCounter<=0) {
				characterStateController.characterModelRef.ShowSpecialPowerFX(true, false);
				characterStateController.RemoveBonusActionPoint();
				isActive = false;
			}
		}
		yield break;
	}
}
