/*
 * Plays an optional conversation, then shows a new primary objective banner. Once the banner
 * finishes, the level's primary objective is swapped. Every locked exit point in the scene is then
 * unlocked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelActivityJailbreakWolfOutnumbered : LevelActivity
{
	public MissionObjective newPrimaryObjective;
	[Space(10)]
	[Header("optional")]
	public string conversationFile;
	
	public override IEnumerator StartActivity()
	{
		if (!string.IsNullOrEmpty(conversationFile))
		{
			if (DialogueController2.instance)
			{
				// Without a dialogue controller this short delay and the conversation are skipped,
				// but the half-second wait after them still runs whenever conversationFile is set.
				yield return new WaitForSeconds(0.25f);
            	
            	//dialogue
            	if (!string.IsNullOrEmpty(conversationFile))
            	{
            		bool dialogueComplete = false;

            		System.Action dialoguenEnd = () =>
            		{
            			dialogueComplete = true;
            		};

            		DialogueController2.instance.LoadDialogue(conversationFile, dialoguenEnd);
            		while (!dialogueComplete)
            		{
            			yield return null;
            		}
            	}
            	else
            	{
            		Debug.LogWarning("Conversation Level Activity does not have a conversation file.");
            	}
			}
			yield return new WaitForSeconds(0.5f);
		}
		
		
		//New Objective!
		UITransitionNewPrimary.instance.Activate(newPrimaryObjective.GetUIMissionName());
		// The loop polls each frame until the banner finishes, so the objective is swapped only
		// after it has been shown.
		while (UITransitionNewPrimary.instance.isActivated)
		{
			yield return null;
		}

		MasterControl.instance.currLevelControl.SwapPrimaryObjective(newPrimaryObjective);
		yield return new WaitForSeconds(0.5f);

		// Searches the whole scene, so every ExitPoint is considered; only locked ones are
		// unlocked and given the exit prompt.
		ExitPoint[] exits = FindObjectsOfType<ExitPoint>();
		for (int i = 0; i < exits.Length; i++)
		{
			if (exits[i].IsLocked())
			{
				exits[i].Unlock("Get to the exit");
			}
		}
	}
}
