/*
 * After a third-second pause, plays the optional conversation if one is set, then waits for the
 * assigned gunner's Despawn coroutine to finish, with short pauses on either side.
 */
using System.Collections;
using UnityEngine;

public class LevelActivityGhostGunnerBossDespawns : LevelActivity
{
    public GhostGunnerStateControl gunner;
    public string conversation;

    public override IEnumerator StartActivity()
    {
        yield return new WaitForSeconds(.33f);

        if (!string.IsNullOrEmpty(conversation))
        {
            bool dialogueComplete = false;

            System.Action dialoguenEnd = () =>
            {
                dialogueComplete = true;
            };

            DialogueController2.instance.LoadDialogue(conversation, dialoguenEnd);
            while (!dialogueComplete)
            {
                yield return null;
            }
        }

        yield return new WaitForSeconds(.33f);
        // gunner must be assigned in the scene, because the despawn is awaited without a null
        // check.
        yield return StartCoroutine(gunner.Despawn());
        yield return new WaitForSeconds(.33f);
        yield return null;
    }
}
