/*
 * Opens the MadDog level once every character on the turn list is spawned. It plays a
 * conversation, then fires the interior reveal on the Justice Engine boss render for 4.5 seconds.
 * A second conversation follows, and the linked numbers activity advances the board. A third
 * conversation ends the sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelActivityMadDogIntro : LevelActivity
{
    public string dialoguePreInteriorReveal;
    public string dialoguePostInteriorReveal;
    public string dialoguePostCounterReveal;

    public LevelActivityMadDogNumbers levelActivityMadDogNumbers;

	public bool debugSkip;

    private bool wasActivated;

    public override bool CheckMidLevelActivation()
	{
		if ( !wasActivated )
		{
			bool allCharactersSpawned = true;
			// An empty turn list counts as all spawned and passes.
			for ( int i = 0 ; i < MasterControl.instance.characterTurnList.Count ; i++ )
			{
				if ( !MasterControl.instance.characterTurnList[i].isSpawned )
				{
					allCharactersSpawned = false;
				}
			}

			return allCharactersSpawned;
		}
		return false;
	}

	public override IEnumerator StartActivity()
    {
        // The flag is set here rather than in the check, so the check keeps returning true until
        // the activity actually starts.
        wasActivated = true;
        bool dialogueComplete = false;
        System.Action dialogueEnd = () => { dialogueComplete = true; };

        //=============== Dr Mia Schneider talking before reveal
        DialogueController2.instance.LoadDialogue(dialoguePreInteriorReveal, dialogueEnd);
        while (!dialogueComplete)
            yield return null;


        //=============== Leave Interior Reveal On for a few seconds

        LevelRenderJusticeEngineBoss justiceRender = ((LevelRenderJusticeEngineBoss)EnvironmentControl.instance.levelRender);
        justiceRender.revealInteriorTrigger.Activate();
        yield return new WaitForSeconds(4.5f);


        //============ Dr Mia Schneider Talking after reveal =======
        dialogueComplete = false;
        DialogueController2.instance.LoadDialogue(dialoguePostInteriorReveal, dialogueEnd);
        while (!dialogueComplete)
            yield return null;

        //============ Update the Numbers on the Board ===========
        levelActivityMadDogNumbers.UpdateBoardWithRoundNumber();

        yield return new WaitForSeconds(1.0f);

        //============ Dr Mia Schneider Talking after counter reveal =======
        dialogueComplete = false;
        DialogueController2.instance.LoadDialogue(dialoguePostCounterReveal, dialogueEnd);
        while (!dialogueComplete)
            yield return null;
    }
}
