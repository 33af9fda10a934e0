/*
 * Plays a conversation chosen for whichever player character gets the Cursed effect. EffectAdded
 * records that player and raises shouldActivate, and CheckMidLevelActivation reports true until
 * StartActivity runs. StartActivity sets alreadyDone, and from then on further curses are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelActivityLethalInjection : LevelActivity
{
	public string convoRose;
	public string convoWolf;
	public string convoDoc;
	public string convoSeven;

	private bool alreadyDone;
	private bool shouldActivate;
	private PlayerType player;

	public override IEnumerator StartActivity()
	{

		// Both flags change before any dialogue plays, so the check cannot fire again while this
		// conversation is still running.
		alreadyDone = true;
		shouldActivate = false;
		if ( DialogueController2.instance ) 
		{//== Plays a conversation on the player who was cursed and is now "guilty"

			string convoFile = "";

			// Selects the conversation for the cursed player; if none is set the file
			// stays empty and nothing plays.
			if ( player == PlayerType.Rose )
				convoFile = convoRose;
			else if ( player == PlayerType.Wolf )
				convoFile = convoWolf;
			else if ( player == PlayerType.Doc )
				convoFile = convoDoc;
			else if ( player == PlayerType.Seven )
				convoFile = convoSeven;

			// An unmatched player type, or a player whose conversation field is empty, plays
			// nothing.
			if ( !string.IsNullOrEmpty( convoFile ))
			{
				bool dialogueComplete = false;
				System.Action dialogueEnd = () => { dialogueComplete = true; };

				DialogueController2.instance.LoadDialogue( convoFile, dialogueEnd, null, 0.1f );
				while ( !dialogueComplete )
					yield return null;
			}
		}
		yield return null;
	}

	public override void EffectAdded(CharacterStateControl target, PersistentStateControl.PersistentEffectType effectType )
	{
		// If several players are cursed before activation, the last one recorded decides the
		// conversation.
		if ( target is PlayerStateControl && effectType == PersistentStateControl.PersistentEffectType.Cursed && !alreadyDone )
		{
			shouldActivate = true;
			PlayerStateControl sourceChar = (target as PlayerStateControl);
			player = sourceChar.playerType;
		}
	}

	public override bool CheckMidLevelActivation(  )
	{
		return ( !alreadyDone && shouldActivate );
	}
}
