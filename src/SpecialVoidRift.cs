/*
 * Void Rift lets the caster pick a tile anywhere and then places or refreshes a damaging void
 * effector on it. CharacterPowerActivated drives the whole flow as a coroutine. It hides the HUD,
 * suspends the element tracker, marks the caster's own tile as the first target and routes tile
 * picks to FieldElementClicked, which moves targetElement and clears waitingForInput. With a
 * gamepad the accepted pick counts as confirmation; with touch the player must press confirm or
 * cancel. The cost is paid and the void applied only after confirmation, and both outcomes restore
 * the UI and the tracker.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using I2.Loc;

public class SpecialVoidRift : SpecialPower
{
	/// <summary>
	/// The stat read by GetDamage and GetSplashDamage; the per-race scales below multiply it.
	/// </summary>
	public CharacterStat scaledByStat = CharacterStat.Vitality;
	public float damageScaleOrganic = 2.5f;
	public float damageScaleCyber = 2.5f;
	public float damageScaleMutant = 2.5f;
	public float damageScaleObstacle = 1f;

	/// <summary>
	/// The tile under the target indicator. Each activation starts it at the caster's own tile, and
	/// FieldElementClicked may replace it.
	/// </summary>
	private FieldElement targetElement;

	/// <summary>
	/// Cleared only by FieldElementClicked; it keeps the gamepad selection loop running.
	/// </summary>
	private bool waitingForInput;
	
	public override string GetPowerName()
	{
		return ScriptLocalization.Power_Name.VoidRift;
	}
	
	public override string GetDescription()
	{
		return ScriptLocalization.Power_Desc.VoidRift;
	}
	
	public override string GetDamageString()
	{
		return ScriptLocalization.Power_Damage.ScalesWithVitality;
	}

	public override string GetDetailedDamageString()
	{
		if (characterStateController != null) {
			// <Mutant> is filled with the OUTSIDER damage; the null check keeps GetDamage from
			// reading a missing controller.
			return ScriptLocalization.Power_Damage.AttributeOnlyDetail.Replace ("<Cyber>", GetDamage(CharacterRace.CYBER).ToString()).Replace("<Organic>", GetDamage(CharacterRace.ORGANIC).ToString()).Replace("<Mutant>", GetDamage(CharacterRace.OUTSIDER).ToString());
		}

		return GetDamageString ();
	}

	/// <summary>
	/// Example: stat 4 gives organic 4 × 2.5 = 10 and obstacle 4 × 1 = 4. A race outside the four
	/// branches gets the unscaled stat, rounded.
	/// </summary>
	protected int GetDamage(CharacterRace race)
	{
		float dmg = characterStateController.GetStat(scaledByStat);
		if (race == CharacterRace.ORGANIC) {
			dmg = dmg*damageScaleOrganic;
		} else if (race == CharacterRace.CYBER) {
			dmg = dmg*damageScaleCyber;
		} else if (race == CharacterRace.OUTSIDER) {
			dmg = dmg*damageScaleMutant;
		} else if (race == CharacterRace.OBSTACLE) {
			dmg = dmg*damageScaleObstacle;
		}
		return Mathf.RoundToInt (dmg);
	}

	/// <summary>
	/// The splash is half the stat whatever the race: stat 5 gives 2.5, which rounds to the even
	/// value 2.
	/// </summary>
	protected int GetSplashDamage()
	{
		return Mathf.RoundToInt (characterStateController.GetStat (scaledByStat) * 0.5f);
	}
	
	public override string GetRangeString()
	{
		return ScriptLocalization.Power.UnlimitedRange;
	}

	public override IEnumerator CharacterPowerActivated()
	{
		HideUI (true);
		ShowSpecialInfo ("Select a position, then touch OK", null, null, FlashFXControl.RenderBehaviour.LightmappedGeo);

		// The cancel delegate sets this captured local; the touch wait loop below reads it.
		bool cancelButtonClicked = false;

		if (!GamepadInputManager.instance.gamePadInputEnabled) {
			System.Action OnCancelClick = delegate() {
				cancelButtonClicked = true;
			};
			
			UITransitionSpecialCancel.instance.Activate (OnCancelClick);
		}

		// The tracker is suspended during selection and reactivated at the end on both the confirm
		// and the cancel path.
		FieldElementTracker elementTracker = characterStateController.GetComponent<FieldElementTracker> ();
		if (elementTracker) {
			elementTracker.DeactivateImmediately();
		}

		targetElement = characterStateController.characterFieldElement;
		targetElement.ShowTargetIndicator ();
		
		SelectionControl selectionControl = characterStateController.GetComponent<SelectionControl> ();
		
		// Touch picks and gamepad picks both arrive at FieldElementClicked; the selectionControl
		// subscription is removed in the shared cleanup.
		selectionControl.elementTouchedEvent += FieldElementClicked;
		if (GamepadInputManager.instance.gamePadInputEnabled) {
			UIGamePadCharacterPicker.instance.elementTouchedEvent += FieldElementClicked;
			UIGamePadCharacterPicker.instance.ActivateForPowerSelectLocation(this.characterStateController);
			waitingForInput = true;
			// This loop stays active until FieldElementClicked accepts a tile; a rejected pick has
			// closed the picker, so it is opened again for another choice.
			while (waitingForInput) {
				yield return new WaitForEndOfFrame();
				if (waitingForInput && !UIGamePadCharacterPicker.instance.isActivated) {
					UIGamePadCharacterPicker.instance.ActivateForPowerSelectLocation(this.characterStateController);
				}
			}
		} else {
			selectionControl.SetActive (SelectionControl.ActiveState.Clicking);
		}

		// A gamepad gets no confirm button, because the accepted pick in the loop above already
		// serves as confirmation.
		bool confirmClicked = false;
		if (!GamepadInputManager.instance.gamePadInputEnabled) {
			System.Action OnConfirmClick = delegate() {
				confirmClicked = true;
			};
			
			UITransitionSpecialConfirm.instance.Activate (OnConfirmClick);
			// The wait runs frame by frame. Selection stays in Clicking mode, so the target can
			// still change until a button is pressed.
			while((!confirmClicked)&&(!cancelButtonClicked)) {
				yield return null;
			}
		} else {
			confirmClicked = true;
		}

		// This cleanup runs for both confirm and cancel, before confirmClicked decides whether the
		// power fires.
		targetElement.HideTargetIndicator ();

		UITransitionSpecialConfirm.instance.Deactivate ();
		UITransitionSpecialCancel.instance.Deactivate ();
		HideSpecialInfo ();
		selectionControl.elementTouchedEvent -= FieldElementClicked;
		selectionControl.SetActive (SelectionControl.ActiveState.Disabled);

		if (confirmClicked) {
			// The cost is paid only on confirmation; a cancel returns without spending it.
			PayCost ();
			characterStateController.characterModelRef.PlaySpecialPowerAnim ();
			// The 0.6 s wait lets the cast animation play before the FX, and a further 0.5 s
			// passes before the void appears.
			yield return new WaitForSeconds (0.6f);
			characterStateController.characterModelRef.ShowSpecialPowerFX (true, true);
			yield return new WaitForSeconds (0.5f);

			bool foundVoid = false;
			// A void already on the tile is reset to its full duration and damages at once, rather
			// than a second void being added.
			for (int i = 0; i < targetElement.fieldElementEffectors.Count; i++) {
				if (targetElement.fieldElementEffectors [i] is FieldElementEffectorVoid) {
					foundVoid = true;
					FieldElementEffectorVoid voidEffector = targetElement.fieldElementEffectors[i] as FieldElementEffectorVoid;
					voidEffector.durationCounter = voidEffector.duration;
					StartCoroutine (voidEffector.DamageCharacterOnMe(true));
				}
			}

			if (!foundVoid) {
				//make new void effector
				FieldElementEffectorVoid voidEffector = FieldElementEffectorVoid.GetVoid();
				// A new void receives the organic-scaled value as its damage figure; e.g. vitality
				// 4 gives damage 10 and splash 2.
				voidEffector.damage = GetDamage(CharacterRace.ORGANIC);
				voidEffector.splashDamage = GetSplashDamage();
				voidEffector.transform.position = targetElement.GetLocator().position;
				voidEffector.Init (targetElement);
				targetElement.RegisterFieldElementEffector (voidEffector);
			}

			MasterAudio.PlaySound("Seven Void Rift");

			// A 1 s pause comes before the HUD returns.
			yield return new WaitForSeconds(1f);
		}
		ShowUI();

		if (elementTracker) {
			elementTracker.Activate(characterStateController);
		}
	}

	/// <summary>
	/// An empty virtual hook; nothing in this class calls it.
	/// </summary>
	protected virtual IEnumerator PowerAction()
	{
		yield break;
	}

	protected void FieldElementClicked(FieldElement element)
	{
		// Picking the tile that is already the target changes nothing and does not end the gamepad
		// wait.
		if (element == targetElement) {
			return;
		}
		
		// Only tiles holding the caster, a collectible or an unlocked exit move the target, and
		// only such a tile ends the gamepad wait.
		FieldElementObject feo = element.GetObject ();
		
		// A tile with no object is ignored entirely.
		if (feo) {
			if (feo == characterStateController.characterModelRef) {
				targetElement.HideTargetIndicator ();
				targetElement = element;
				targetElement.ShowTargetIndicator ();
			} else if (feo is Collectible) {
				targetElement.HideTargetIndicator ();
				targetElement = element;
				targetElement.ShowTargetIndicator ();
			} else if (feo is ExitPoint) {
				if (!(feo as ExitPoint).IsLocked ()) {
					targetElement.HideTargetIndicator ();
					targetElement = element;
					targetElement.ShowTargetIndicator ();
				}
			}
			
			if (element == targetElement) {
				waitingForInput = false;
			}
		}
	}
}
