/*
 * Plays a one-time conversation for each of two player types whose weapon hits the justice engine
 * generator. JusticEngineGeneratorAttacked only raises a pending flag. CheckMidLevelActivation
 * reports any pending flag. StartActivity then plays the matching conversation and clears both
 * flags.
 */
using System.Collections;
using UnityEngine;

public class LevelActivityJusticeTerminalAttacked : LevelActivity
{
	public string conversationFileRose;
	public string conversationFilePrime;
	/// <summary>
	/// These are public, so they can be preset to true in the scene to suppress a conversation.
	/// </summary>
	public bool roseConvoPlayed;
	public bool primeConvoPlayed;
	private bool doActivateRose;
	private bool doActivatePrime;
	
	public override bool CheckMidLevelActivation()
	{
		return doActivatePrime || doActivateRose;
	}

	public override IEnumerator StartActivity()
	{
		string convoToPlay = "";
		// When both are pending, only Rose's conversation plays; Prime's flag is cleared as well,
		// but because primeConvoPlayed stays false a later Prime attack can raise it again.
		if (doActivateRose)
		{
			roseConvoPlayed = true;
			convoToPlay = conversationFileRose;
		}
		else if (doActivatePrime)
		{
			primeConvoPlayed = true;
			convoToPlay = conversationFilePrime;
		}

		doActivatePrime = false;
		doActivateRose = false;

		// An empty conversation name means nothing was pending, so no dialogue loads.
		if (convoToPlay != "")
		{
			bool dialogueComplete = false;

			System.Action dialoguenEnd = () =>
			{
				dialogueComplete = true;
			};

			DialogueController2.instance.LoadDialogue(convoToPlay, dialoguenEnd);
			while (!dialogueComplete)
			{
				yield return null;
			}
		}
	}

	public void JusticEngineGeneratorAttacked(MonoBehaviour attackedBy)
	{
		// Only attacks made through a Weapon owned by a player count; any other attacker is
		// ignored.
		if (attackedBy is Weapon && (attackedBy as Weapon).characterControl is PlayerStateControl)
		{
			PlayerStateControl player = (attackedBy as Weapon).characterControl as PlayerStateControl;
			if (player.playerType == PlayerType.Rose)
			{
				if (!roseConvoPlayed)
				{
					doActivateRose = true;
				}
			}
			else if (player.playerType == PlayerType.Prime)
			{
				if (!primeConvoPlayed)
				{
					doActivatePrime = true;
				}
			}
		}
	}
}
