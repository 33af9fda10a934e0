/*
 * Shows an outline at a given colour, holds it, then fades its alpha to zero on the required
 * BetterOutlineGeneric component.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[RequireComponent(typeof(BetterOutlineGeneric))]
public class FadeOutline : MonoBehaviour
{
    private BetterOutlineGeneric betterOutlineGeneric;

    public void Awake()
    {
        betterOutlineGeneric = GetComponent<BetterOutlineGeneric>();
    }

    public void Activate(Color outlineColor, float fadeTime, float delayBeforeFade)
    {
        // Stopping earlier coroutines first means a new call restarts the fade instead of running
        // alongside an older one.
        StopAllCoroutines();
        StartCoroutine(FadeRoutinue(outlineColor, fadeTime, delayBeforeFade));
    }

    public void SetColor(Color color)
    {
        betterOutlineGeneric.effectColor = color;
    }

    private IEnumerator FadeRoutinue(Color outlineColor, float fadeTime, float delayBeforeFade)
    {
        betterOutlineGeneric.effectColor = outlineColor;
        Color toColor = outlineColor;
        toColor.a = 0f;

        yield return new WaitForSeconds(delayBeforeFade);

        float lerp = 0f;
        // A fadeTime of 0 makes the speed infinite, so Clamp01 jumps the fade straight to 1 on the
        // first frame.
        float speed = 1f / fadeTime;

        while (lerp < 1f)
        {
            // Clamping lets the final frame land exactly on the transparent colour, and that ends
            // the loop.
            lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);

            betterOutlineGeneric.effectColor = Color.Lerp(outlineColor, toColor, lerp);

            yield return null;
        }
    }
}
