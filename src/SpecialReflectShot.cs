/*
 * A single-use reflect flag. Activation pays the cost, sets isActive and shows the shield FX. The
 * first ReflectProjectiles call while the flag is active clears it and returns true, and later
 * calls return false until the power is activated again. Its strings are hard-coded instead of
 * taken from the localization tables.
 */
using UnityEngine;
using System.Collections;

public class SpecialReflectShot : SpecialPower {

	public override bool ShouldShowPowerDisplay() {
		return (isActive);
	}

	public override string GetPowerName() {
		return "Reflect Shot";
	}
	public override string GetDescription() {
		return "Rose will bounce the next ranged attack back at the nearest enemy.";
	}
	public override string GetDurationString() {
		return "Next Ranged Attack";
	}
	
	//-------------------------------------------------------------------

	public override IEnumerator CharacterPowerActivated() {
		PayCost();

		isActive = true;

		characterStateController.characterModelRef.ShowShieldActivateFX("", false);


		yield break;
	}


	/// <summary>
	/// Consumes the flag on the first call, so only one projectile is reflected per activation.
	/// </summary>
	public override bool ReflectProjectiles(Projectile whichProjectile) {
		if(isActive) {
			isActive = false;
			return true;
		}
		return false;
	}

}
