/*
 * Loops a SpriteRenderer through an array of sprites, one frame every timeBetweenFrames seconds.
 * OnEnable caches the wait object, clamps startFrame and starts the coroutine, so each re-enable
 * restarts the cycle from startFrame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpriteSequence : MonoBehaviour
{
    public UnityEngine.Sprite[] sequence;
    public int startFrame = 0;
    public float timeBetweenFrames = .01f;

    WaitForSeconds timeBetweenFramesPause;
    SpriteRenderer spriteRender;
    int frameIndex;

    void OnEnable()
    {
        spriteRender = GetComponent<SpriteRenderer>();
        timeBetweenFramesPause = new WaitForSeconds(timeBetweenFrames);
        startFrame = Mathf.Clamp(startFrame, 0, sequence.Length);
        frameIndex = startFrame;

        StartCoroutine(RunSequence());
    }

    IEnumerator RunSequence()
    {
        while(gameObject.activeInHierarchy)
        {
            yield return timeBetweenFramesPause;

            // The double modulo keeps the index between 0 and Length-1. For example, with 4
            // sprites, 3 goes to 0, and a startFrame clamped to 4 goes to 1. The first sprite
            // shown is the one after startFrame. An empty array makes the modulo divide by zero.
            frameIndex = ((frameIndex + 1) % sequence.Length + sequence.Length) % sequence.Length;

            spriteRender.sprite = sequence[frameIndex];
        }
    }
}
