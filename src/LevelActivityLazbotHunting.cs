/*
 * Plays one conversation the first time any advanced ranged zombot on the turn list is hunting.
 * CheckMidLevelActivation sets wasActivated on its first match, so it returns true at most once
 * per instance. If the dialogue controller is missing, nothing plays; if no file is set, a warning
 * is logged instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelActivityLazbotHunting : LevelActivity 
{
	public string conversationFile;
	private bool wasActivated;

	public override IEnumerator StartActivity()
	{
		if ( DialogueController2.instance ) 
		{//== Plays Lazbot Conversation
			if ( !string.IsNullOrEmpty( conversationFile ))
			{
				bool dialogueComplete = false;
				System.Action dialogueEnd = () => { dialogueComplete = true; };

				DialogueController2.instance.LoadDialogue( conversationFile, dialogueEnd );

				while ( !dialogueComplete )
					yield return null;
			}
			else
				Debug.LogWarning( "Conversation Level Activity does not have a conversation file." );
		}
	}

	public override bool CheckMidLevelActivation()
	{
		if ( !wasActivated )
		{
			for ( int i = 0 ; i < MasterControl.instance.characterTurnList.Count ; i++ )
			{
				if ( MasterControl.instance.characterTurnList[i] is ZombotRangedAdvancedStateControl 
					&& ((ZombotRangedAdvancedStateControl)MasterControl.instance.characterTurnList[i]).isHunting )
				{
					// Set before returning, so later checks skip the scan entirely.
					wasActivated = true;
					return true;
				}
			}
		}
		return false;

	}
}
