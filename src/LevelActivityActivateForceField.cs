/*
 * Plays convoPre, then, for a locked-sphere level render, plays two sounds and waits for the
 * sphere's force-field routine plus two seconds, then plays convoPost. One completion delegate and
 * flag serve both conversations, so the flag is reset before the second LoadDialogue.
 */
using System.Collections;
using UnityEngine;
using DarkTonic.MasterAudio;

public class LevelActivityActivateForceField : LevelActivity
{
    public string convoPre;
    public string convoPost;

    public override IEnumerator StartActivity()
    {
        yield return new WaitForSeconds(0.5f);

        bool dialogueComplete = false;
        System.Action completeDelegate = delegate (){ dialogueComplete = true; };
        DialogueController2.instance.LoadDialogue(convoPre, completeDelegate);
        while (!dialogueComplete){ yield return null;}

        
        // The as-cast gives null for any other render type; that skips only the force-field step,
        // and convoPost still plays.
        LevelRenderLockedSphere lockedSphere = EnvironmentControl.instance.levelRender as LevelRenderLockedSphere;
        if (lockedSphere != null)
        {
            yield return new WaitForSeconds(0.75f);
            MasterAudio.PlaySoundAndForget("PowerCore_Exposed_Electricity");
            MasterAudio.PlaySoundAndForget("ShockPathActivate");
            yield return StartCoroutine(lockedSphere.ActivateForceFieldRoutine());
            yield return new WaitForSeconds(2f);
        }

        dialogueComplete = false;
        DialogueController2.instance.LoadDialogue(convoPost, completeDelegate);
        while (!dialogueComplete) { yield return null; }
        yield return new WaitForSeconds(0.5f);
    }

}
