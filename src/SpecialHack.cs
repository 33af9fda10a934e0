/*
 * A power valid only against Justice Engine generator targets. It kills the target outright, then
 * plays the next of four conversations in order, waiting for each dialogue to finish, and marks a
 * tutorial flag complete in the save data. Init builds the conversation array from the four string
 * fields and resets the index, so the sequence starts over whenever Init runs again.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;

public class SpecialHack : SpecialPowerSelectUnit
{
	public string convoHack1;
	public string convoHack2;
	public string convoHack3;
	public string convoHack4;

	/// <summary>
	/// Counts the conversations already played; it advances only after a dialogue completes, and
	/// once it reaches 4 no more dialogue plays.
	/// </summary>
	public int convoIndex;
	string[] convos;
	
	public override string GetPowerName()
	{
		return I2.Loc.ScriptLocalization.Power_Name.Hack;
	}
	public override string GetDescription()
	{
		return I2.Loc.ScriptLocalization.Power_Desc.Hack;
	}
	
	protected override bool IsValidTarget(CharacterStateControl characterState)
	{
		// Replaces the base check entirely: only the type test decides, so none of the base rules
		// apply.
		return characterState is JusticeEngineGeneratorStateControl;
	}

	public override void Init (CharacterStateControl characterStateController)
	{
		base.Init (characterStateController);
		// Built from the field values at Init time; reassigning a convoHack field later does not
		// change the array.
		convos = new string[] { convoHack1, convoHack2, convoHack3, convoHack4 };
		convoIndex = 0;
	}

	protected override IEnumerator PowerAction()
	{
		//wait a moment to show off the power fx
		yield return new WaitForSeconds(.25f);
		
		if(targetCharacter != characterStateController)
		{
			Vector3 targetLookPos = targetCharacter.characterModelRef.transform.position - characterStateController.characterModelRef.transform.position;
			targetLookPos.y = 0;
			
			characterStateController.characterModelRef.SetRotationSpeedMax();
			characterStateController.characterModelRef.SetRotationFromLookDirection(targetLookPos, false);
		}
		
		//activate the special power FX
		characterStateController.characterModelRef.ShowSpecialPowerFX(true, true);
		
		//wait a moment
		yield return new WaitForSeconds(.5f);

		if(targetCharacter is JusticeEngineGeneratorStateControl)
		{
			JusticeEngineGeneratorStateControl jegate = targetCharacter as JusticeEngineGeneratorStateControl;
			// Health is set to 0 before KillCharacter is called.
			jegate.SetHealth(0);
			jegate.KillCharacter(characterStateController, characterStateController.characterModelRef.transform.position, SpecialDeathType.None);
			
			// Example: with convoIndex 3, convos[3] plays and the index becomes 4, so later hacks
			// skip the dialogue.
			if(convoIndex < convos.Length)
			{
				yield return new WaitForSeconds(2.0f);
				string convoID = convos[convoIndex];
				bool dialogueComplete = false;
				System.Action dialogueCompletedDelegate = ()=>{dialogueComplete = true;};
				
				DialogueController2.instance.LoadDialogue(convoID, dialogueCompletedDelegate );
				
				// Polls once per frame until the dialogue's completion callback sets the flag.
				while(!dialogueComplete)
				{
					yield return 0;
				}
				
				convoIndex += 1;
			}

			// Called on every hack of a generator, whether or not a dialogue played.
			SaveControl.instance.SetJusticeTerminalTutorialComplete();
		}


		WaitForSeconds waitableFlashHappensConvoResumes = new WaitForSeconds(.7f);
		yield return waitableFlashHappensConvoResumes;
		
		//wait a moment
		yield return new WaitForSeconds(1.0f);
	}
	
}
