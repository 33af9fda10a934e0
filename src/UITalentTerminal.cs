/*
 * Runs the talent terminal menu, from which the player opens the perks screen or the mission
 * replay screen. It routes the shared character switcher's back button between them. Activate
 * stores a close callback, shows the crystal character on the switcher and points its back button
 * at Closed. Leaving for perks or replay redirects the back button to a return handler that hides
 * that screen and reactivates the terminal with the same stored callback.
 */
using UnityEngine;
using System;

public class UITalentTerminal : UITransition {

	static UITalentTerminal pInstance;
	public static UITalentTerminal instance{
		get{
			if(pInstance == null){
				pInstance = FindObjectOfType<UITalentTerminal>();
			}
			return pInstance;
		}
	}

	void OnDisable(){
		pInstance = null;
	}

	public UIButtonSimple perksButton, replayButton;

	protected override void Awake(){
		base.Awake ();
		perksButton.clickEvents += ClickedPerks;
		replayButton.clickEvents += ClickedReplay;
	}

	/// <summary>
	/// The parameterless activation opens without a close callback.
	/// </summary>
	internal override void Activate(){
		Activate (null);
	}

	Action closedCallback;

	public void Activate(Action closedCallback){
		UITransitionCharacterSwitcher.instance.ActivateSpecialCase (UITransitionCharacterSwitcher.SpecialCaseCharacter.Crystal, UITransitionCharacterSwitcher.CharacterBackground.Solar, PlayerType.Undefined);
		this.closedCallback = closedCallback;
		UITransitionCharacterSwitcher.instance.SetBackButtonAction (Closed);
		base.Activate ();
	}

	public void ActivateForTutorial(){
		UITransitionCharacterSwitcher.instance.ActivateSpecialCase (UITransitionCharacterSwitcher.SpecialCaseCharacter.TalentTutorial, UITransitionCharacterSwitcher.CharacterBackground.Solar, PlayerType.Undefined);
		UITransitionPerks.instance.ActivateForTutorial ();
	}

	public void ReactivateFromReplayMissionCancelled(){
		UITransitionCharacterSwitcher.instance.ActivateSpecialCase (UITransitionCharacterSwitcher.SpecialCaseCharacter.Crystal, UITransitionCharacterSwitcher.CharacterBackground.Solar, PlayerType.Undefined);
		ClickedReplay ();
	}

	void ClickedPerks(){
		Deactivate ();
		// Switches to the regular character view with Rose when the switcher is hidden or showing
		// a special case.
		if (UITransitionCharacterSwitcher.instance.inSpecialCaseMode || !UITransitionCharacterSwitcher.instance.isActivated) {
			UITransitionCharacterSwitcher.instance.Activate (PlayerType.Rose, false, UITransitionCharacterSwitcher.CharacterBackground.Solar, false);
		}
		UITransitionCharacterSwitcher.instance.SetBackButtonAction (ReturnedFromPerks);
		UITransitionPerks.instance.Activate ();
		if (isActivated) {
			Deactivate ();
		}
	}

	void ClickedReplay(){
		// On the first visit, by the saved flag, the replay tutorial is shown instead of the
		// normal list.
		if (SaveControl.instance.GetDisplayedReplayTutorial () == false) {
			UITransitionCharacterSwitcher.instance.ActivateSpecialCase (UITransitionCharacterSwitcher.SpecialCaseCharacter.ReplayTutorial, UITransitionCharacterSwitcher.CharacterBackground.Solar, PlayerType.Undefined);
			UIReplayMissions.instance.ActivateForTutorial ();
		} else {
			// Reapplies the crystal special case unless the switcher is already active in
			// special-case mode.
			if (!UITransitionCharacterSwitcher.instance.inSpecialCaseMode || !UITransitionCharacterSwitcher.instance.isActivated) {
				UITransitionCharacterSwitcher.instance.ActivateSpecialCase (UITransitionCharacterSwitcher.SpecialCaseCharacter.Crystal, UITransitionCharacterSwitcher.CharacterBackground.Solar, PlayerType.Undefined);
			}
			UIReplayMissions.instance.Activate ();
		}
		UITransitionCharacterSwitcher.instance.SetBackButtonAction (ReturnedFromReplay);
		if (isActivated) {
			Deactivate ();
		}
	}

	void ReturnedFromReplay(){
		if (!UITransitionCharacterSwitcher.instance.inSpecialCaseMode || !UITransitionCharacterSwitcher.instance.isActivated) {
			UITransitionCharacterSwitcher.instance.ActivateSpecialCase (UITransitionCharacterSwitcher.SpecialCaseCharacter.Crystal, UITransitionCharacterSwitcher.CharacterBackground.Solar, PlayerType.Undefined);
		}
		UIReplayMissions.instance.Deactivate ();
		// Reactivating with the stored callback keeps the original close behaviour after a round
		// trip.
		Activate (closedCallback);
	}

	void ReturnedFromPerks(){
		if (!UITransitionCharacterSwitcher.instance.inSpecialCaseMode || !UITransitionCharacterSwitcher.instance.isActivated) {
			UITransitionCharacterSwitcher.instance.ActivateSpecialCase (UITransitionCharacterSwitcher.SpecialCaseCharacter.Crystal, UITransitionCharacterSwitcher.CharacterBackground.Solar, PlayerType.Undefined);
		}
		UITransitionPerks.instance.Deactivate ();
		Activate (closedCallback);
	}

	/// <summary>
	/// Invokes the stored callback, if any, before hiding the switcher and the terminal.
	/// </summary>
	public void Closed(){
		if (closedCallback != null) {
			closedCallback ();
		}
		UITransitionCharacterSwitcher.instance.Deactivate ();
		Deactivate ();
	}
}
