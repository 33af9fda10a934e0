/*
 * Plays a conversation after characters of a given type have been killed. CheckMidLevelActivation
 * rereads MasterControl's charactersKilled list on every call. With doCountKillsBeforeActivate it
 * needs killCountRequired matches; otherwise one match is enough. wasActivated is set only in
 * StartActivity, so checks keep returning true until the activity starts.
 */
using System;
using System.Collections;

using UnityEngine;

public class LevelActivityConversationOnTypeKilled : LevelActivity
{

	public CharacterType characterType;
    public string conversationFile;
    public Sprite optionalConversationBackground;
    public float delay;
    public bool dontDeactivateBackground;

    private bool wasActivated;
    public int killCountRequired;
    public bool doCountKillsBeforeActivate;

    public override bool CheckMidLevelActivation ()
	{
        if (!wasActivated)
        {
            if (doCountKillsBeforeActivate)
            {
                // The count is rebuilt from the full list on each call. Example: killCountRequired
                // 2 with one matching kill and one of another type gives 1 and returns false. A
                // killCountRequired of 0 or less returns true even with no kills.
                int killedCount = 0;

                for (int i = 0; i < MasterControl.instance.charactersKilled.Count; i++)
                {
                    if (MasterControl.instance.charactersKilled[i].characterType == characterType)
                    {
                        killedCount++;
                    }
                }

                if (killedCount >= killCountRequired)
                {
                    return true;
                }
            }
            else
            {
                for (int i = 0; i < MasterControl.instance.charactersKilled.Count; i++)
                {
                    if (MasterControl.instance.charactersKilled[i].characterType == characterType)
                    {
                        return true;
                    }
                }
            }
				
		}


        return false;
	}

	public override IEnumerator StartActivity ()
	{
        // Set first so later checks return false while the dialogue is still running.
        wasActivated = true;

        if (DialogueController2.instance)
        {
            bool dialogueComplete = false;
            Action dialogueEnd = delegate () {
                dialogueComplete = true;
            };

            DialogueController2.instance.LoadDialogue(conversationFile, dialogueEnd, optionalConversationBackground, delay, dontDeactivateBackground, false, true, "");
            while (!dialogueComplete)
            {
                yield return null;
            }
        }
    }
}
