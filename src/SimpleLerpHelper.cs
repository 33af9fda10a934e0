/*
 * Moves its transform between two positions with eased interpolation, running one coroutine at a
 * time, and can glide back to the position recorded at Start. DoLerp stops any running coroutine
 * before starting a new one; StopLerp halts in place and ResetAndStopLerp glides back. Each
 * routine sets the DialogueController2 singleton's isAnimating flag while it runs and clears it
 * when it ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SimpleLerpHelper : MonoBehaviour
{
    public bool useLocalPos = true;

    /// <summary>
    /// Recorded once at Start, in the space chosen by useLocalPos. Later changes to the object's
    /// position don't update it.
    /// </summary>
    Vector3 originalPosition;

    /// <summary>
    /// True while DoLerpRoutine runs; ResetAndStopLerp resets only when it is set.
    /// </summary>
    bool isLerping;

    void Start()
    {
        if (useLocalPos)
        {
            originalPosition = transform.localPosition;
        }
        else
        {
            originalPosition = transform.position;
        }
    }

    public void StopLerp()
    {
        DialogueController2.instance.isAnimating = false;
        // Leaves the transform where it is, unlike ResetAndStopLerp.
        StopAllCoroutines();
    }

    public void ResetAndStopLerp()
    {
        if (isLerping)
        {
            isLerping = false;
            StopAllCoroutines();
            // Started after StopAllCoroutines, so the reset is not stopped along with the rest.
            StartCoroutine(ResetAndStopRoutine());
        }
        DialogueController2.instance.isAnimating = false;
    }

    IEnumerator ResetAndStopRoutine()
    {
        float t = 0;
        float timer = 0;
        float interval = 0.2f;
        Vector3 lerpFrom = useLocalPos ? transform.localPosition : transform.position;
        DialogueController2.instance.isAnimating = true;

        // Linear return over 0.2 seconds. At 60 frames per second, t rises by about 0.083 per
        // frame and reaches 1 after 12 frames.
        while (t < 1)
        {
            timer += Time.deltaTime;
            t = Mathf.Clamp01(timer / interval);

            if (useLocalPos)
            {
                transform.localPosition = Vector3.Lerp(lerpFrom, originalPosition, t);
            }
            else
            {
                transform.position = Vector3.Lerp(lerpFrom, originalPosition, t);
            }
            yield return null;
        }

        DialogueController2.instance.isAnimating = false;
    }

    public void DoLerp(Vector3 startPosition, Vector3 endPosition, float interval, EaseHelper.EaseType easeType,
        bool returnToOriginalPos = false, bool looping = false)
    {
        StopAllCoroutines();
        StartCoroutine(DoLerpRoutine(startPosition, endPosition, interval, easeType, returnToOriginalPos, looping));
    }

    IEnumerator DoLerpRoutine(Vector3 startingPosition, Vector3 endPosition, float interval, EaseHelper.EaseType easeType,
        bool returnToOriginalPos = false, bool looping = false)
    {
        isLerping = true;
        // The return after a move takes a quarter of the move's interval, for example 0.5 seconds
        // after a 2-second move.
        float percentageTimeReturn = 0.25f;
        float timer = 0;
        DialogueController2.instance.isAnimating = true;

        float t = 0f;

        Vector3 lerpFrom = startingPosition;
        Vector3 lerpTo = endPosition;


        while (timer <= interval)
        {
            timer += Time.deltaTime;
            t = EaseHelper.GetTweenValue(0f, 1f, timer / interval, easeType);

            // A NaN tween value leaves the position unchanged for that frame.
            if (float.IsNaN(t) == false)
            {
                if (useLocalPos)
                {
                    transform.localPosition = Vector3.Lerp(lerpFrom, lerpTo, t);
                }
                else
                {
                    transform.position = Vector3.Lerp(lerpFrom, lerpTo, t);
                }
            }

            // When looping, the timer resets and the endpoints swap, so the object ping-pongs
            // until it is stopped from outside. Without looping, the next loop check ends the
            // move.
            if (timer >= interval)
            {
                if (looping)
                {
                    timer = 0;
                    Vector3 swap = lerpFrom;
                    lerpFrom = lerpTo;
                    lerpTo = swap;
                }
            }
            yield return null;
        }

        if (returnToOriginalPos)
        {
            timer = 0;
            t = 0f;
            float returnInterval = interval * percentageTimeReturn;
            Vector3 returnFrom = useLocalPos ? transform.localPosition : transform.position;
            while (timer <= returnInterval)
            {
                timer += Time.deltaTime;
                // Progress is divided by returnInterval, so t reaches 1 by the end of the return.
                t = EaseHelper.GetTweenValue(0f, 1f, Mathf.Clamp01(timer / returnInterval), EaseHelper.EaseType.linear);
                if (useLocalPos)
                {
                    // The return starts from where the move ended.
                    transform.localPosition = Vector3.Lerp(returnFrom, originalPosition, t);
                }
                else
                {
                    transform.position = Vector3.Lerp(returnFrom, originalPosition, t);
                }
                yield return null;
            }
        }
        // Cleared after the optional return, so ResetAndStopLerp skips its reset once a move has
        // finished.
        isLerping = false;
        DialogueController2.instance.isAnimating = false;
    }
}
