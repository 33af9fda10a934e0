/*
 * Plays a shuttle take-off after the game-begins token transition closes. Zero and Malady are sent
 * walking to their destinations 0.2 s apart; once either one has been hidden on arrival, and after
 * a short pause, the idle loop fades and the take-off sound, effect and shuttle animation start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;

public class LevelActivityShuttleTakesOffWithZero : LevelActivity
{
    public DecorativeCharacter zero;
    public DecorativeCharacter malady;

    public Transform zeroDestination;
    public Transform maladyDestination;

    public Animator shuttleAnimator;
    public TriggerStandard shuttleLiftOffFX;

    public override IEnumerator StartActivity ()
    {
        yield return new WaitForSeconds(1f);

        // Polls only while the transition instance exists and is active; with no instance the loop
        // is skipped.
        while (UITransitionGameBeginsTokens.instance && UITransitionGameBeginsTokens.instance.isActivated)
        {
            yield return null;
        }

        // The walks are started but not awaited; the activeInHierarchy loop below is how their end
        // is detected.
        StartCoroutine(WalkCharacterOffScreen(zero, zeroDestination));
        yield return new WaitForSeconds(0.2f);
        StartCoroutine(WalkCharacterOffScreen(malady, maladyDestination));

        // The && means the loop ends as soon as either character is deactivated, not when both
        // are.
        while (zero.gameObject.activeInHierarchy && malady.gameObject.activeInHierarchy)
        {
            yield return null;
        }

        // A 1.75-second pause between the first arrival and the take-off.
        yield return new WaitForSeconds(1.75f);

        // The idle loop fades over 0.25 s while the take-off sound starts right away.
        MasterAudio.FadeOutAllOfSound("ShuttleIdleLoop", 0.25f);

        MasterAudio.PlaySoundAndForget("ShuttleTakesOff");
        shuttleLiftOffFX.Activate();
        // Plays the take-off clip from its start on layer 0.
        shuttleAnimator.Play("ShuttleTakesOffWithZero", 0, 0f);
    }

    /// <summary>
    /// Starts the character walking, turns it toward the target each frame until it is within
    /// reach, then sets it to Idle and hides it.
    /// </summary>
    public IEnumerator WalkCharacterOffScreen(DecorativeCharacter decorativeCharacter, Transform walkToThis)
    {
        bool atDestination = false;
        decorativeCharacter.Walk();

        while (atDestination == false)
        {
            // Height is ignored, so both the turn and the distance test only use the horizontal
            // plane.
            var heading = walkToThis.position - decorativeCharacter.transform.position;
            heading.y = 0f;

            // The loop only turns the character, easing its rotation toward the target by a factor
            // of Time.deltaTime * 5 each frame, about 0.083 at 60 fps; the movement itself does
            // not happen in this loop.
            decorativeCharacter.transform.rotation = Quaternion.Lerp(decorativeCharacter.transform.rotation, Quaternion.LookRotation(heading), Time.deltaTime * 5f);

            // A squared distance under 0.1 means within about 0.32 units horizontally.
            if (heading.sqrMagnitude < 0.1f)
            {
                atDestination = true;
            }

            yield return null;
        }

        decorativeCharacter.Idle();
        // Deactivating the character is the signal that the loop in StartActivity is waiting for.
        decorativeCharacter.gameObject.SetActive(false);
    }
}
