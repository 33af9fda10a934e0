/*
 * Counts destroyed logic gates, raising one bridge tile per gate and playing one conversation per
 * destruction in order. CharacterKilled raises bridge[count] while tiles remain, increments the
 * count, and flags activation while conversations remain. StartActivity then plays conversations
 * from convoIndex until it catches up with the count or runs out of conversations.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelActivityLogicGateDestroyed : LevelActivity
{
    public int numLogicGatesDestroyed;
    public JusticeInteriorBridgeTile[] bridge;

    public string[] convosOnDestruction;
    private int convoIndex;

    private bool activateForConvo;

    public override bool CheckMidLevelActivation()
    {
        return activateForConvo;
    }

    public override IEnumerator StartActivity()
    {
        if ( activateForConvo )
        {
            // Example: if two gates fell before the activity ran, convoIndex 0 and count 2 play
            // conversations 0 and 1 back to back.
            while (convoIndex < numLogicGatesDestroyed && convoIndex < convosOnDestruction.Length)
            {
                // A gate destroyed while a conversation plays raises the count, so this loop also
                // picks up that gate's conversation.
                activateForConvo = false;

                bool dialogueComplete = false;
                System.Action dialogueEnd = () => { dialogueComplete = true; };

                DialogueController2.instance.LoadDialogue(convosOnDestruction[convoIndex], dialogueEnd);
                while (!dialogueComplete)
                    yield return null;

                convoIndex++;
            }
        }
    }

    public override void CharacterKilled( CharacterStateControl characterStateControl )
	{
		if ( characterStateControl.characterType == CharacterType.Logic_Gate )
		{
			// Gates beyond the bridge length still count, but no tile is raised for them.
			if (bridge.Length > numLogicGatesDestroyed )
				StartCoroutine( bridge[ numLogicGatesDestroyed ].Raise() );

			numLogicGatesDestroyed++;

			if ( convoIndex < convosOnDestruction.Length )
				activateForConvo = true;
		}
	}
}
