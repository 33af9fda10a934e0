/*
 * Plays a conversation after a player of one of the listed types kills any character.
 * PlayerKilledCharacter only raises shouldActivate; CheckMidLevelActivation then reports true
 * until StartActivity sets wasActivated.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class LevelActivityConversationOnKilledByPlayer : LevelActivity
{
    public List<PlayerType> playerTypes;
    public string conversationFile;
    public Sprite optionalConversationBackground;
    public float delay;
    public bool dontDeactivateBackground;
    bool wasActivated;
    bool shouldActivate;

    public override bool CheckMidLevelActivation()
    {
        return !wasActivated && shouldActivate;
    }

    public override IEnumerator StartActivity()
    {
        wasActivated = true;
        if (DialogueController2.instance)
        {
            bool dialogueComplete = false;
            System.Action dialogueEnd = delegate () { dialogueComplete = true; };
            DialogueController2.instance.LoadDialogue(conversationFile, dialogueEnd, optionalConversationBackground, delay, dontDeactivateBackground);
            while (!dialogueComplete) { yield return null; }
        }
    }

    public override void PlayerKilledCharacter(PlayerStateControl killer, CharacterStateControl victim)
    {
        // Any victim counts; only the killer's player type is checked against playerTypes.
        if(playerTypes.Contains(killer.playerType))
        {
            if (!wasActivated)
            {
                shouldActivate = true;
            }
        }
    }
}
