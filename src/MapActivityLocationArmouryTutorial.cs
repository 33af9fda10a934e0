/*
 * A one-shot armoury tutorial that registers as an auto activity instead of claiming its location
 * and lines as the base location does. Launching opens the weapon shop in tutorial mode, waits for
 * it to be open, pauses, plays the tutorial conversation and ends the shop tutorial. Once the shop
 * closes, it unlocks the armoury, saves completion and evaluates the map again.
 */
using UnityEngine;
using System.Collections;

public class MapActivityLocationArmouryTutorial : MapActivityLocation 
{
	public string tutorialConvo;

	#region implemented abstract members of MapActivity

	public override ActivityIconType activityIconType {
		get {
			return ActivityIconType.MissionWolf;
		}
	}

	public override void EvaluateStatus ()
	{
		if (!IsCompleted ())
		{
			MapMasterControl.instance.chapterSequence.RegisterAutoActivity(this);
		}
		else
		{
			for (int i = 0; i < childActivities.Count; ++i)
			{
				childActivities[i].EvaluateStatus();
			}
		}
	}

	public override bool IsCompleted ()
	{
		return SaveControl.instance.GetMapActivityComplete (this);
	}

	public override void LaunchActivity ()
	{
		base.LaunchActivity ();
		StartCoroutine(RunTutorial());
	}

	private IEnumerator RunTutorial()
	{
		UIWeaponShop.instance.ActivateForTutorial();

		// wait for additional weapons to be unlocked
		while (!UIWeaponShop.instance.isActivated)
		{
			yield return null;
		}

		// A half-second pause after the shop opens and before the conversation loads.
		yield return new WaitForSeconds(0.5f);

		bool dialogueComplete = false;
		DialogueController2.instance.LoadDialogue(tutorialConvo, () => dialogueComplete = true);
		// wait for dialogue to be complete
		while (!dialogueComplete)
		{
			yield return null;
		}

		UITransitionCharacterSwitcher.instance.backButtonTransition.skipActivate = false;

		UIWeaponShop.instance.TutorialComplete();

		while (UIWeaponShop.instance.isActivated)
		{
			yield return null;
		}

		SaveControl.instance.UnlockShopLocation(ShopType.Armoury, true);
		SaveControl.instance.SetMapActivityComplete(this, true, true);
		MapMasterControl.instance.chapterSequence.EvaluateMap();
	}
	#endregion
}
