/*
 * Runs a scripted sequence. It despawns the mad dog and Seven if they are present, plays a defeat
 * conversation, then sends the decorative Six and mutants, which Awake hid, walking to their
 * marker transforms while a second conversation plays. Each walk runs as its own coroutine and is
 * not awaited; the sequence just waits five seconds after the second dialogue. decorativeMutants
 * and mutantWalkTo are paired by index, so mutantWalkTo needs at least as many entries.
 */
using System.Collections;
using UnityEngine;

public class LevelActivityBeaconSevenOrKansaKilled : LevelActivity
{
    public string sevenKansaDefeatedConvo;
    public string sixAndMutantsSpawnedConvo;
    public DecorativeCharacter decorativeSix;
    public Transform decorativeSixWalkTo;
    public DecorativeCharacter[] decorativeMutants;
    public Transform[] mutantWalkTo;

    /// <summary>
    /// Hides the decorative characters at load; WalkCharacter makes each visible again when its
    /// walk starts.
    /// </summary>
    void Awake()
    {
        for(int i = 0; i < decorativeMutants.Length; i++)
        {
            decorativeMutants[i].gameObject.SetActive(false);
        }
        decorativeSix.gameObject.SetActive(false);
    }

    public override IEnumerator StartActivity()
    {
        yield return new WaitForSeconds(0.5f);

        // FindObjectOfType gives null when no such object is active, and that despawn and its
        // pause are then skipped.
        EnemyMadDogControl madDog = GameObject.FindObjectOfType<EnemyMadDogControl>() as EnemyMadDogControl;
        EnemySevenStateControl seven = GameObject.FindObjectOfType<EnemySevenStateControl>() as EnemySevenStateControl;

        if (madDog != null)
        {
            yield return StartCoroutine(madDog.Despawn());
            yield return new WaitForSeconds(0.25f);
        }
        if (seven != null)
        {
            yield return StartCoroutine(seven.Despawn());
            yield return new WaitForSeconds(1f);
        }
        yield return new WaitForSeconds(1f);

        // A null or empty conversation name skips that dialogue and its wait.
        if (!string.IsNullOrEmpty(sevenKansaDefeatedConvo))
        {
            bool dialogueComplete = false;
            System.Action dialogueEnd = delegate () { dialogueComplete = true; };
            DialogueController2.instance.LoadDialogue(sevenKansaDefeatedConvo, dialogueEnd);
            while (!dialogueComplete) { yield return null; }
        }

        StartCoroutine(WalkCharacter(decorativeSix, decorativeSixWalkTo));
        for(int i = 0; i < decorativeMutants.Length; i++)
        {
            StartCoroutine(WalkCharacter(decorativeMutants[i], mutantWalkTo[i]));
        }

        if (!string.IsNullOrEmpty(sixAndMutantsSpawnedConvo))
        {
            bool dialogueComplete = false;
            System.Action dialogueEnd = delegate () { dialogueComplete = true; };
            DialogueController2.instance.LoadDialogue(sixAndMutantsSpawnedConvo, dialogueEnd);
            while (!dialogueComplete) { yield return null; }
        }

        yield return new WaitForSeconds(5f);
        yield return null;
    }

    /// <summary>
    /// Activates, scales up and starts the walk animation, then each frame turns the character
    /// toward the target and snaps it onto the target once the squared horizontal distance is below
    /// 0.1, about 0.32 units. This loop changes the position only at that final snap.
    /// </summary>
    public IEnumerator WalkCharacter(DecorativeCharacter decorativeCharacter, Transform walkToThis)
    {
        bool atDestination = false;
        decorativeCharacter.gameObject.SetActive(true);
        decorativeCharacter.ScaleUp();
        decorativeCharacter.Walk();

        while (!atDestination)
        {
            Vector3 dirToHold = walkToThis.position - decorativeCharacter.transform.position;
            // Zeroing y keeps the look rotation upright and makes the arrival test ignore any
            // height difference.
            dirToHold.y = 0f;
            // The factor deltaTime * 5 eases the turn; at 60 fps each frame covers about 8% of the
            // remaining rotation.
            decorativeCharacter.transform.rotation = Quaternion.Lerp(decorativeCharacter.transform.rotation, Quaternion.LookRotation(dirToHold), Time.deltaTime * 5);
            if (dirToHold.sqrMagnitude < 0.1f)
            {
                atDestination = true;
                decorativeCharacter.transform.position = walkToThis.position;
            }
            yield return null;
        }
        decorativeCharacter.Idle();
    }
}
