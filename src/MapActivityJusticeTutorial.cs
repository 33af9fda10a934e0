/*
 * Runs a scripted power-selection tutorial in the justice terminal as a one-shot map step. Every
 * evaluation first grants four configured powers and puts a fixed power in slot 4. Once the
 * tutorial is saved complete, evaluation also refills any empty slot from 0 to 3 with its
 * configured power and passes to the children. Launching starts a coroutine that steps through
 * dialogues and tips, polling the power-selection UI each frame.
 */
using UnityEngine;
using System.Collections;

public class MapActivityJusticeTutorial : MapActivity
{
	public string roseInitialPower0;
	public string roseInitialPower1;
	public string roseInitialPower2;
	public string roseInitialPower3;

	#region implemented abstract members of MapActivity
	/// <summary>
	/// These grants and the slot 4 assignment run on every evaluation, whether or not the tutorial
	/// is complete.
	/// </summary>
	public override void EvaluateStatus ()
	{
		SaveControl.instance.PurchaseSpecialPower(PlayerType.Rose, roseInitialPower0);
		SaveControl.instance.PurchaseSpecialPower(PlayerType.Rose, roseInitialPower1);
		SaveControl.instance.PurchaseSpecialPower(PlayerType.Rose, roseInitialPower2);
		SaveControl.instance.PurchaseSpecialPower(PlayerType.Rose, roseInitialPower3);
        SaveControl.instance.SetPlayerSpecialPower(PlayerType.Rose, 4, "SpecialBladesOfJustice");
		if (!IsCompleted ())
		{
			MapMasterControl.instance.chapterSequence.RegisterAutoActivity(this);
		}
		else
		{
			// Only a slot whose stored power is an empty string is refilled, so powers the player
			// already chose are kept.
			if (SaveControl.instance.GetPlayerSpecialPower(PlayerType.Rose, 0) == "")
			{
				SaveControl.instance.SetPlayerSpecialPower(PlayerType.Rose, 0, roseInitialPower0);
			}
			if (SaveControl.instance.GetPlayerSpecialPower(PlayerType.Rose, 1) == "")
			{
				SaveControl.instance.SetPlayerSpecialPower(PlayerType.Rose, 1, roseInitialPower1);
			}
			if (SaveControl.instance.GetPlayerSpecialPower(PlayerType.Rose, 2) == "")
			{
				SaveControl.instance.SetPlayerSpecialPower(PlayerType.Rose, 2, roseInitialPower2);
			}
			if (SaveControl.instance.GetPlayerSpecialPower(PlayerType.Rose, 3) == "")
			{
				SaveControl.instance.SetPlayerSpecialPower(PlayerType.Rose, 3, roseInitialPower3);
			}
			for (int i = 0; i < childActivities.Count; ++i)
			{
				childActivities[i].EvaluateStatus();
			}
		}

	}

	public override bool IsCompleted ()
	{
		return SaveControl.instance.GetMapActivityComplete(this);
	}

	public override void LaunchActivity ()
	{
		base.LaunchActivity ();
		StartCoroutine(RunTutorial());
	}

	private IEnumerator RunTutorial()
	{
		UIJusticeTerminal.instance.ActivateForTutorial();
		MapMasterControl.instance.chapterSequence.SetLocationButtonsEnabled(false);

		// Waits for the power-selection screen to finish transitioning on before the first
		// dialogue starts.
		while (UISelectPowers.instance.currentState == UITransition.State.TransitionOn)
		{
			yield return null;
		}

		bool dialogueComplete = false;
		// Every dialogue below shares this one closure. The flag is reset to false before each
		// LoadDialogue, so each wait sees only the end of its own dialogue.
		System.Action dialogueCompleteAction = () => dialogueComplete = true;

		DialogueController2.instance.LoadDialogue("Comic/Ch1/1.03.C2", dialogueCompleteAction);

		
		// The half-second pause comes before polling, so at least that long passes after each
		// dialogue loads, even if the dialogue ends sooner.
		yield return new WaitForSeconds(0.5f);
		while (!dialogueComplete)
		{
			yield return null;
		}

		//melee
		UISelectPowers.instance.selectPowerTip.Activate(SpecialPower.SpecialType.Melee);

		while (UISelectPowers.instance.roseCurrentPowers.melee == "")
		{
			yield return null;
		}

		UISelectPowers.instance.selectPowerTip.Deactivate();



		dialogueComplete = false;
		DialogueController2.instance.LoadDialogue("Comic/Ch1/1.03.D", dialogueCompleteAction);
		yield return new WaitForSeconds(0.5f);
		while (!dialogueComplete)
		{		
			yield return null;
		}

		// selecting categories
		
		UISelectPowers.instance.selectCategoryTip.Activate();
		
		UISelectPowers.instance.SetCatergoriesEnabled(true);
		
		while (UISelectPowers.instance.currentPowerType == SpecialPower.SpecialType.Melee)
		{
			yield return null;
		}
		
		UISelectPowers.instance.selectCategoryTip.Deactivate();
		
		UISelectPowers.instance.selectPowerTip.Activate(UISelectPowers.instance.currentPowerType);


		bool complete = false;

		// Tracks the category last seen and the power it held when the player arrived there.
		// Because the UI has just left Melee, the first pass sees a change and reads the new
		// category's power.
		SpecialPower.SpecialType currentPowerType = SpecialPower.SpecialType.Melee;
		string currentSelectedPower = UISelectPowers.instance.roseCurrentPowers.melee;

		while (!complete)
		{
			// On each change of category, an empty category shows the power tip and a filled one
			// shows the category tip.
			if (currentPowerType != UISelectPowers.instance.currentPowerType)
			{
				currentPowerType = UISelectPowers.instance.currentPowerType;
				currentSelectedPower = UISelectPowers.instance.roseCurrentPowers.GetPower(currentPowerType);
				if (string.IsNullOrEmpty(currentSelectedPower))
				{
					UISelectPowers.instance.selectCategoryTip.Deactivate();
					UISelectPowers.instance.selectPowerTip.Activate(UISelectPowers.instance.currentPowerType);
				}
				else
				{					
					UISelectPowers.instance.selectCategoryTip.Activate();
					UISelectPowers.instance.selectPowerTip.Deactivate();
				}

			}

			
			
			string testCurrentPower = UISelectPowers.instance.roseCurrentPowers.GetPower(currentPowerType);

			// A category's dialogue plays only when its power goes from empty to chosen; replacing
			// a power that was already chosen plays nothing. For example, arriving at an empty
			// Ranged category and picking a ranged power makes the two values differ while the
			// tracked one is empty. The Ranged dialogue then runs, and the picked power becomes
			// the tracked one.
			if (testCurrentPower != currentSelectedPower && string.IsNullOrEmpty(currentSelectedPower))
			{
				UISelectPowers.instance.selectPowerTip.Deactivate();
				dialogueComplete = false;
				DialogueController2.instance.LoadDialogue(GetDialogueNameForPower(currentPowerType), dialogueCompleteAction);
				yield return new WaitForSeconds(0.5f);

				while (!dialogueComplete)
				{					
					yield return null;
				}

				UISelectPowers.instance.selectCategoryTip.Activate();
				currentSelectedPower = testCurrentPower;
				
			}
			
			// The exit check runs after any dialogue for this pass has finished, and the loop ends
			// only when every category is filled.
			complete = UISelectPowers.instance.roseCurrentPowers.allCategoriesFilled;

			yield return null;
		}

		UISelectPowers.instance.ShowTips(false);

		dialogueComplete = false;
		DialogueController2.instance.LoadDialogue("Comic/Ch1/1.03.H", dialogueCompleteAction);
		yield return new WaitForSeconds(0.5f);
		while (!dialogueComplete)
		{		
			yield return null;
		}


		UIJusticeTerminal.instance.TutorialComplete();

		// Completion is saved only after both the power-selection screen and the character
		// switcher have closed.
		while (UISelectPowers.instance.isActivated || UITransitionCharacterSwitcher.instance.isActivated)
		{
			yield return null;
		}
		SaveControl.instance.SetMapActivityComplete(this, true, true);
		MapMasterControl.instance.chapterSequence.EvaluateMap();
	}
	#endregion

	/// <summary>
	/// Any category outside the four listed maps to an empty dialogue name.
	/// </summary>
	private string GetDialogueNameForPower(SpecialPower.SpecialType powerType)
	{
		switch (powerType)
		{
		case SpecialPower.SpecialType.Melee:
			return "Chapter1-JusticeTutorialPowerMelee";
		case SpecialPower.SpecialType.Ranged:
			return "Comic/Ch1/1.03.E";			
		case SpecialPower.SpecialType.Health:
			return "Comic/Ch1/1.03.F";			
		case SpecialPower.SpecialType.Will:
			return "Comic/Ch1/1.03.G";			
		default:
			return "";
			
		}
	}
}
