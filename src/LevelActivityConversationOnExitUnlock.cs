/*
 * Plays a conversation once the level's first exit is unlocked. Init clears wasActivated.
 * CheckMidLevelActivation returns true only on the first call that finds that exit present and
 * unlocked, and then sets the flag so later calls return false.
 */
using System.Collections;
using UnityEngine;

public class LevelActivityConversationOnExitUnlock : LevelActivity
{
    bool wasActivated;

    public string conversationFile;
    public float delay;

    public override void Init()
    {
        base.Init();

        wasActivated = false;
    }

    public override bool CheckMidLevelActivation()
    {
        if(!wasActivated)
        {
            // Only the first exit reported by GameField is checked; a null result never triggers.
            ExitPoint exit = GameField.instance.GetFirstExitInLevel();
            if(exit != null && !exit.IsLocked())
            {
                wasActivated = true;
                return true;
            }
        }
        return false;
    }

    public override IEnumerator StartActivity()
    {
        if (DialogueController2.instance)
        {
            if (!string.IsNullOrEmpty(conversationFile))
            {
                bool dialogueComplete = false;
                System.Action dialogueEnd = delegate () { dialogueComplete = true; };
                // No background is passed, only the delay.
                DialogueController2.instance.LoadDialogue(conversationFile, dialogueEnd, null, delay);
                while (!dialogueComplete) { yield return null; }
            }
            else
            {
                Debug.LogWarning("Conversation Level Activity does not have a conversation file.");
            }
        }
    }
}
