/*
 * Runs the reactor intro on a turn trigger. A first conversation plays, then the level render's
 * custom trigger fires and every reactor pole in the turn list switches its electric field on, and
 * a second conversation follows. One completion callback serves both conversations, with the flag
 * reset between them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelActivityReactorIntro : LevelActivityOnTurn
{

    public string conversationPreFX;
    public string conversationPostFX;

    public override IEnumerator StartActivity ()
    {
        bool dialogueComplete = false;
        // One delegate is shared by both conversations; it only sets the captured flag, which is
        // why the flag has to be cleared before the second LoadDialogue.
        System.Action dialogueEnd = delegate ()
        {
            dialogueComplete = true;
        };

        DialogueController2.instance.LoadDialogue(conversationPreFX, dialogueEnd);
        while (!dialogueComplete) { yield return null; }

        // A one-second pause after the first conversation, before the effects start.
        yield return new WaitForSeconds(1f);

        // Fires the level render's own custom trigger before the poles light up.
        EnvironmentControl.instance.levelRender.customTrigger.Activate();

        // Electrify all the pole FX.

        for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
        {
            // Only turn-list entries that are ReactorPoleStateControl are switched on; characters
            // are left alone.
            if (MasterControl.instance.characterTurnList[i] is ReactorPoleStateControl)
            {
                ((ReactorPoleStateControl)MasterControl.instance.characterTurnList[i]).ElectricFieldOn();
            }
        }

        yield return new WaitForSeconds(1f);

        // Without this reset, the loop below would end at once, because the first conversation
        // already set the flag.
        dialogueComplete = false;

        DialogueController2.instance.LoadDialogue(conversationPostFX, dialogueEnd);
        while (!dialogueComplete) { yield return null; }
    }
}
