using System.Collections;
using UnityEngine;

/// <summary>
/// A conversation queued during play (LevelControl.ShowMidTurnConversation and
/// ShowEndTurnConversation). It plays once; a midLevel one also starts from the mid-level checks.
/// </summary>
public class LevelActivityMidLevelConversation : LevelActivity
{
    public string conversationFile;
    public bool midLevel;
    public float delay = 1f;

    bool hasBeenRun;

    public override bool CheckMidLevelActivation()
    {
        if (!midLevel || hasBeenRun)
        {
            return false;
        }
        hasBeenRun = true;
        return true;
    }

    public override IEnumerator StartActivity()
    {
        hasBeenRun = true;
        if (string.IsNullOrEmpty(conversationFile) || !DialogueController2.instance)
        {
            yield break;
        }
        bool dialogueComplete = false;
        System.Action dialogueEnd = delegate () { dialogueComplete = true; };
        DialogueController2.instance.LoadDialogue(conversationFile, dialogueEnd, null, delay);
        while (!dialogueComplete)
        {
            yield return null;
        }
    }
}
