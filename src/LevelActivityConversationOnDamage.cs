/*
 * Plays a conversation the first time any active player has lost at least minimumDamage health,
 * measured against the current maximum. The check sets hasBeenRun when it succeeds and
 * StartActivity sets it again, so the check fires only once.
 */
using System.Collections;
using UnityEngine;

public class LevelActivityConversationOnDamage : LevelActivity
{
    bool hasBeenRun;

    public string conversationFile;
    public Sprite optionalConversationBackground;
    public float delay;
    public bool dontDeactivateBackground;
    public int minimumDamage = 1;

    public override bool CheckMidLevelActivation()
    {
        if (!hasBeenRun)
        {
            System.Collections.Generic.List<PlayerStateControl> players = MasterControl.instance.GetActivePlayerControllers();
            for (int i = 0; i < players.Count; i++)
            {
                // For example, with currMaxHealth 10 and minimumDamage 1, health of 9 or less
                // triggers; a minimumDamage of 0 triggers even at full health.
                if (players[i].currHealth <= players[i].currMaxHealth - minimumDamage)
                {
                    hasBeenRun = true;
                    return true;
                }
            }
        }
        return false;
    }

    public override IEnumerator StartActivity()
    {
        hasBeenRun = true;
        if (DialogueController2.instance)
        {
            bool dialogueComplete = false;
            System.Action dialogueEnd = delegate () { dialogueComplete = true; };
            DialogueController2.instance.LoadDialogue(conversationFile, dialogueEnd, optionalConversationBackground, delay, dontDeactivateBackground);
            while (!dialogueComplete) { yield return null; }
        }
    }
}
