/*
 * Lets the character choose a field cell holding a collectible, then removes that collectible and
 * spawns a ward prefab on the cell. CharacterPowerActivated hides the normal UI, turns on confirm
 * and cancel buttons and click selection, and then polls every frame until one of the buttons
 * fires. While it waits, FieldElementClicked is subscribed to the selection event and moves
 * targetElement and its indicator. Confirm only counts once targetElement has left the character's
 * own cell. Whichever button ends the wait, the buttons, selection handler, UI and field element
 * tracker are all put back afterwards.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SpecialPsychicWard : SpecialPower {

	public TriggerStandard teleportFXIn;
	public string wardResourcePath;

	/// <summary>
	/// Reset to the character's own cell at each activation. The coroutine and the click handler
	/// both read and write it.
	/// </summary>
	private FieldElement targetElement;

	//-----------------------------------------------------------

	public override string GetPowerName() {
		return I2.Loc.ScriptLocalization.Power_Name.PsychicWard;
	}
	public override string GetDescription() {
		return I2.Loc.ScriptLocalization.Power_Desc.PsychicWard;
	}
	public override string GetRangeString() {
		return I2.Loc.ScriptLocalization.Power.UnlimitedRange;
	}

	//-------------------------------------------------------------------

	public override IEnumerator CharacterPowerActivated() {
		HideUI(true);

		List<GameObject> prefabsToShow = new List<GameObject>();
		prefabsToShow.Add(EnvironmentControl.instance.collectibleStaticMesh.gameObject);

		ShowSpecialInfo(I2.Loc.ScriptLocalization.Power_Instruction.SelectALocation, null, prefabsToShow, FlashFXControl.RenderBehaviour.LightmappedGeo);

		bool cancelButtonClicked = false;
		Action cancelButtonAction = delegate {
			cancelButtonClicked = true;
		};
		UITransitionSpecialCancel.instance.Activate(cancelButtonAction);

		// The tracker is suspended while a cell is being picked and reactivated at the end. The
		// null check guards both steps.
		FieldElementTracker elementTracker = characterStateController.GetComponent<FieldElementTracker>();
		if(elementTracker) {
			elementTracker.DeactivateImmediately();
		}

		targetElement = characterStateController.characterFieldElement;
		targetElement.ShowTargetIndicator();

		SelectionControl selectionControl = characterStateController.GetComponent<SelectionControl>();
		selectionControl.elementTouchedEvent += new ElementClicked(FieldElementClicked);
		selectionControl.SetActive(SelectionControl.ActiveState.Clicking);


		bool confirmClicked = false;
		Action confirmButtonAction = delegate {
			// Confirming while the target is still the starting cell does nothing, so the loop
			// keeps waiting.
			if(targetElement!=characterStateController.characterFieldElement) {
				confirmClicked = true;
			}
		};
		UITransitionSpecialConfirm.instance.Activate(confirmButtonAction);

		while(!confirmClicked && !cancelButtonClicked) {
			yield return null;
		}

		targetElement.HideTargetIndicator();

		UITransitionSpecialConfirm.instance.Deactivate();
		UITransitionSpecialCancel.instance.Deactivate();

		HideSpecialInfo();

		// Removing a freshly built delegate works because delegate equality compares the target
		// and method, not the instance.
		selectionControl.elementTouchedEvent -= new ElementClicked(FieldElementClicked);
		selectionControl.SetActive(SelectionControl.ActiveState.Disabled);



		if(confirmClicked) {
			// The cost is paid only on confirm, so cancelling is free.
			PayCost();

			yield return new WaitForSeconds(0.1f);

			// The collectible is picked up and the cell is cleared before the ward is created, so
			// the cell is empty when Init receives it.
			Collectible c = targetElement.GetCollectible();
			if(c) {
				c.PickedUp();
			}
			targetElement.RemoveObject();

			PsychicWardStateControl spawned = InstantiateWard();
			if(spawned) {
				spawned.Init(targetElement);
			}

			yield return new WaitForSeconds(1f);
		}

		ShowUI();
		if(elementTracker) {
			elementTracker.Activate(characterStateController);
		}
	}

	public PsychicWardStateControl InstantiateWard() {
		GameObject newHoldableObj = null;

		// If the loaded asset does not instantiate as a GameObject, the cast gives null and the
		// method returns null, which the caller checks.
		newHoldableObj = Instantiate(Resources.Load(wardResourcePath)) as GameObject;


		if(newHoldableObj) {
			return newHoldableObj.GetComponent<PsychicWardStateControl>();
		} else {
			return null;
		}
	}

	protected virtual IEnumerator PowerAction() {
		yield break;
	}

	/// <summary>
	/// Clicks on the current target or on the character's own cell are ignored. A new cell becomes
	/// the target only if its object is this character's model or a Collectible.
	/// </summary>
	protected void FieldElementClicked(FieldElement element) {
		if(element==targetElement) {
			return;
		}
		if(element==characterStateController.characterFieldElement) {
			return;
		}

		FieldElementObject fieldObj = element.GetObject();
		if(fieldObj) {

			if(fieldObj==characterStateController.characterModelRef) {
				targetElement.HideTargetIndicator();
				targetElement = element;
				targetElement.ShowTargetIndicator();
			}
			if(fieldObj is Collectible) {
				targetElement.HideTargetIndicator();
				targetElement = element;
				targetElement.ShowTargetIndicator();
			}
		}
	}
}
