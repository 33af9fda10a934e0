/*
 * Activates the level render's custom trigger, waits two seconds, then plays the
 * bridgeActivatedConvo dialogue. It returns only after the dialogue's end callback sets the flag,
 * which it checks once per frame.
 */
using System.Collections;
using UnityEngine;

public class LevelActivityActivateColonyBridge : LevelActivityOnTurn
{
    public string bridgeActivatedConvo;

    public override IEnumerator StartActivity()
    {
        EnvironmentControl.instance.levelRender.customTrigger.Activate();
        yield return new WaitForSeconds(2f);
        bool dialogueComplete = false;
        System.Action dialogueEnd = delegate () { dialogueComplete = true; };
        DialogueController2.instance.LoadDialogue(bridgeActivatedConvo, dialogueEnd);
        while (!dialogueComplete) { yield return null; }
    }
}
