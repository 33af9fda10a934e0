/*
 * Plays a conversation, then runs a level-load fade whose action puts out the rose garden fire
 * while the screen is covered, waits a fixed time and plays a second conversation. The same
 * completion flag and delegate serve both conversations.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelActivityReturnToGardenWrapUp : LevelActivity
{
    public string preCleanupConversation;
    public string postCleanupConversation;

    public override IEnumerator StartActivity ()
    {
        bool dialogueComplete = false;
        System.Action dialogueCompleteDelegate = delegate ()
        {
            dialogueComplete = true;
        };

        DialogueController2.instance.LoadDialogue(preCleanupConversation, dialogueCompleteDelegate);
        while (!dialogueComplete) { yield return null; }

        // The fade is started but not awaited; the fixed wait below is what keeps the second
        // conversation from beginning during it.
        StartCoroutine(UITransitionLevelLoad.instance.FadeInThenOutWithAction(SwitchLevelToBurntNotBurning, 1f, 0.3f, 1f));

        // A fixed 3.3-second wait, used in place of a signal from the fade.
        yield return new WaitForSeconds(3.3f);

        dialogueComplete = false;

        DialogueController2.instance.LoadDialogue(postCleanupConversation, dialogueCompleteDelegate);
        while (!dialogueComplete) { yield return null; }
    }

    /// <summary>
    /// Passed into the fade as its action; the cast assumes the current level render is a
    /// LevelRenderRoseGardenFire.
    /// </summary>
    private void SwitchLevelToBurntNotBurning ()
    {
        ((EnvironmentControl.instance.levelRender as LevelRenderRoseGardenFire)).ExtinguishFlames();
    }
}
