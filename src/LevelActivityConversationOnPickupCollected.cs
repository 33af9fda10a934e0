/*
 * Plays a conversation once after a pickup of the configured type is collected. Init subscribes a
 * handler to PickupControl.instance.pickupEvents. The handler sets shouldActivate when the pickup
 * type matches and, if mustBePickedUpByPlayer is set, the collector is a PlayerStateControl.
 * CheckMidLevelActivation reports true from then until StartActivity sets didActivate, so Init
 * must run before the pickup happens for it to be seen.
 */
using System;
using UnityEngine;
using System.Collections;

public class LevelActivityConversationOnPickupCollected : LevelActivity
{
    public PickupControl.PickupType pickupType;
    public bool mustBePickedUpByPlayer;
	public string conversation;
    public float preDelay;
    public float postDelay = 1.5f;

    bool shouldActivate;
    bool didActivate;

    public override void Init()
    {
        base.Init();

        shouldActivate = false;

        // Each Init call adds another handler, and all of them write the same shouldActivate
        // field.
        PickupControl.instance.pickupEvents += delegate (CharacterStateControl characterStateControl, Pickup pickup)
        {
            if (pickup.pickupType == pickupType)
            {
                if (mustBePickedUpByPlayer)
                {
                    if (characterStateControl is PlayerStateControl)
                    {
                        shouldActivate = true;
                    }
                }
                else
                {
                    shouldActivate = true;
                }
            }
        };
    }

    public override bool CheckMidLevelActivation()
    {
        // shouldActivate is cleared only in Init, so once a pickup matches, didActivate is what
        // keeps the conversation to a single run.
        return !didActivate && shouldActivate;
    }

    public override IEnumerator StartActivity()
    {
        // Set before the first yield so any CheckMidLevelActivation during the delays already
        // returns false.
        didActivate = true;
        yield return new WaitForSeconds(preDelay);

        if(!string.IsNullOrEmpty(conversation))
        {
            bool dialogueComplete = false;
            Action dialogueEnd = delegate ()
            {
                dialogueComplete = true;
            };

            if(!string.IsNullOrEmpty(conversation))
            {
                DialogueController2.instance.LoadDialogue(conversation, dialogueEnd, null, 0f, false, false, true, "");
                while (!dialogueComplete)
                {
                    yield return null;
                }
            }

            // postDelay applies only when a conversation was played; with an empty name the
            // coroutine ends right after preDelay.
            yield return new WaitForSeconds(postDelay);
        }
        

        yield return null;
    }
}
