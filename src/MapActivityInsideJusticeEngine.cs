/*
 * A one-shot step that plays a conversation over a background sprite and then a white flash. It
 * saves completion and evaluates the map again only after both have finished. Until it is
 * completed it registers as an auto activity; after that, evaluation passes to its children.
 */
using UnityEngine;
using System.Collections;

public class MapActivityInsideJusticeEngine : MapActivity
{
	public string conversationName;

	public Sprite conversationBackground;

	#region implemented abstract members of MapActivity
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

	public override void LaunchActivity ()
	{
		base.LaunchActivity ();

		StartCoroutine(JusticeTutorial());
	}

	private IEnumerator JusticeTutorial()
	{
		bool dialogueComplete = false;
		DialogueController2.instance.LoadDialogue(conversationName, () => dialogueComplete = true, conversationBackground, 0, false, true, no_end_flash_move_on_ever: true);

		while (!dialogueComplete)
		{
			yield return null;
		}

		bool flashComplete = false;
		UITransition.UITransitionComplete flashCompleteEvent = (UITransition.CompletionType completeType) => flashComplete = true;
		// Assigning with = replaces any completion delegates the flash already held, so only this
		// routine's flag is set when the flash ends.
		UITransitionWhiteFlash.instance.completeEvents = flashCompleteEvent;
		UITransitionWhiteFlash.instance.Activate();

		while (!flashComplete)
		{
			yield return null;
		}

		

		// The flash is switched off explicitly once its completion fires, before the activity is
		// saved complete.
		UITransitionWhiteFlash.instance.Deactivate();

		TutorialComplete();
	}

	void TutorialComplete()
	{
		SaveControl.instance.SetMapActivityComplete(this, true, true);
		
		MapMasterControl.instance.chapterSequence.EvaluateMap();
	}

	public override bool IsCompleted ()
	{
		return SaveControl.instance.GetMapActivityComplete(this);
	}
	#endregion
	
}
