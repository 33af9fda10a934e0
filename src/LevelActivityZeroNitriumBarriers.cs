/*
 * Plays a one-off conversation the first time Seven or Doc takes damage from an electrocution
 * field or a reactor pole while having no reflect or shield. CharacterDamaged only sets a pending
 * flag. CheckMidLevelActivation reports that flag, and StartActivity plays the matching
 * conversation, marks the character as hit and clears both pending flags.
 */
using System;
using System.Collections;
using UnityEngine;

public class LevelActivityZeroNitriumBarriers : LevelActivity
{
    /// <summary>
    /// Record which conversation has already played; a set flag stops that character from queuing
    /// it again.
    /// </summary>
    public bool sevenHit;
    public bool docHit;

    private bool activateDoc;
    private bool activateSeven;

    public string convoDoc;
    public string convoSeven;

    public override bool CheckMidLevelActivation()
    {
        return (activateDoc || activateSeven);
    }

    public override IEnumerator StartActivity()
    {
        if (activateDoc)
        {
            // Marked before the dialogue starts, so a further hit during the conversation cannot
            // queue it a second time.
            docHit = true;

            bool dialogueComplete = false;
            Action dialogueEnd = () => 
            { dialogueComplete = true; };

            DialogueController2.instance.LoadDialogue(convoDoc, dialogueEnd);

            while (!dialogueComplete)
            {
                yield return null;
            }
        }
        else if (activateSeven)
        {
            sevenHit = true;

            bool dialogueComplete = false;
            Action dialogueEnd = () =>
            { dialogueComplete = true; };

            DialogueController2.instance.LoadDialogue(convoSeven, dialogueEnd);

            while (!dialogueComplete)
            {
                yield return null;
            }
        }

        activateDoc = false;
        activateSeven = false;
    }

    public override void CharacterDamaged(CharacterStateControl characterStateControl, MonoBehaviour damageSource)
    {
        if (damageSource is FieldElementEffectorElectrocute || damageSource is ReactorPoleStateControl)
        {
            if (characterStateControl is PlayerStateControl)
            {
                PlayerStateControl playerStateControl = characterStateControl as PlayerStateControl;

                // Damage absorbed by a reflect or shield does not count as a hit.
                if (playerStateControl.persistentStateControl.HasReflectOrShield() == false)
                {
                    if (playerStateControl.playerType == PlayerType.Seven)
                    {
                        if (sevenHit == false)
                            activateSeven = true;
                    }
                    else if (playerStateControl.playerType == PlayerType.Doc)
                    {
                        if (docHit == false)
                            activateDoc = true;
                    }
                }
            }
        }
    }
}
