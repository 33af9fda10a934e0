/*
 * Picks a top and bottom colour pair for a gradient, either from a player type or from a
 * special-case character, and applies it instantly or fades to it. Both SetColor overloads
 * snapshot the gradient's current colours as the fade's start, choose the targets in a switch,
 * then either write them straight to the gradient or restart a single fade coroutine. secondColor
 * holds the top colour and firstColor holds the bottom.
 */
using System.Collections;
using UnityEngine;

public class UICharacterSwitcherGradientFader : MonoBehaviour
{
    public GradientGeneric gradientGeneric;
    public Color colorTopRose;
    public Color colorBottomRose;

    public Color colorTopWolf;
    public Color colorBottomWolf;

    public Color colorTopDoc;
    public Color colorBottomDoc;

    public Color colorTopSeven;
    public Color colorBottomSeven;

    public Color colorTopServitor;
    public Color colorBottomServitor;   

    public Color colorTopAlison;
    public Color colorBottomAlison;   

    public Color colorTopRefinery;
    public Color colorBottomRefinery;   

    public Color colorTopJusticeTutorial = Color.white;
    public Color colorBottomJusticeTutorial = Color.blue;    

    /// <summary>
    /// These are the target colours of the current transition, which FadeColors reads every frame.
    /// </summary>
    Color colorTop;
    Color colorBottom;

    /// <summary>
    /// These are the fade's start colours, snapshotted from the gradient when SetColor is called.
    /// </summary>
    Color colorTopDelta;
    Color colorBottomDelta;

    public void SetColor(UITransitionCharacterSwitcher.SpecialCaseCharacter specialCase, bool instantTransition)
    {
        // Snapshotting before the switch means an interrupted fade continues from whatever
        // mid-blend colour is showing, without a jump.
        colorTopDelta = gradientGeneric.secondColor;
        colorBottomDelta = gradientGeneric.firstColor;
        // Crystal, ReplayTutorial and ArmouryTutorial all share the Alison colours. A value
        // matched by no case leaves colorTop and colorBottom at their previous targets.
        switch (specialCase)
        {
            case UITransitionCharacterSwitcher.SpecialCaseCharacter.Crystal:
                colorTop = colorTopAlison;
                colorBottom = colorBottomAlison;
                break;
            case UITransitionCharacterSwitcher.SpecialCaseCharacter.Servitor:
                colorTop = colorTopServitor;
                colorBottom = colorBottomServitor;
                break;
            case UITransitionCharacterSwitcher.SpecialCaseCharacter.JusticeTutorial:
                colorTop = colorTopJusticeTutorial;
                colorBottom = colorBottomJusticeTutorial;
                break;
            case UITransitionCharacterSwitcher.SpecialCaseCharacter.TalentTutorial:
                colorTop = colorTopRose;
                colorBottom = colorBottomRose;
                break;
            case UITransitionCharacterSwitcher.SpecialCaseCharacter.ReplayTutorial:
                colorTop = colorTopAlison;
                colorBottom = colorBottomAlison;
                break;
            case UITransitionCharacterSwitcher.SpecialCaseCharacter.GemCraftingTutorial:
            case UITransitionCharacterSwitcher.SpecialCaseCharacter.ServitorRefinery:
                colorTop = colorTopRefinery;
                colorBottom = colorBottomRefinery;
                break;
            case UITransitionCharacterSwitcher.SpecialCaseCharacter.ArmouryTutorial:
                colorTop = colorTopAlison;
                colorBottom = colorBottomAlison;
                break;
        }
        if (instantTransition)
        {
            gradientGeneric.secondColor = colorTop;
            gradientGeneric.firstColor = colorBottom;
            return;
        }

        // Only one fade runs at a time. Starting a new fade cancels the previous one, and the new
        // fade picks up from the snapshotted mid-blend colours.
        StopAllCoroutines();
        StartCoroutine(FadeColors());
    }

    public void SetColor(PlayerType playerType, bool instantTransition)
    {
        colorTopDelta = gradientGeneric.secondColor;
        colorBottomDelta = gradientGeneric.firstColor;
        // Player types other than these four keep the previous targets.
        switch (playerType)
        {
            case PlayerType.Rose:
                colorTop = colorTopRose;
                colorBottom = colorBottomRose;
                break;
            case PlayerType.Wolf:
                colorTop = colorTopWolf;
                colorBottom = colorBottomWolf;
                break;
            case PlayerType.Doc:
                colorTop = colorTopDoc;
                colorBottom = colorBottomDoc;
                break;
            case PlayerType.Seven:
                colorTop = colorTopSeven;
                colorBottom = colorBottomSeven;
                break;
        }

        if (instantTransition)
        {
            gradientGeneric.secondColor = colorTop;
            gradientGeneric.firstColor = colorBottom;
            return;
        }

        StopAllCoroutines();
        StartCoroutine(FadeColors());
    }

    IEnumerator FadeColors()
    {
        float lerp = 0f;
        // At speed 2 the fade completes in about half a second of scaled time; at 60 fps, for
        // example, each frame adds about 0.033 to the lerp. While Time.timeScale is zero,
        // deltaTime is zero and the fade stalls.
        float speed = 2f;
        while (lerp < 1f)
        {
            lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);
            gradientGeneric.secondColor = Color.Lerp(colorTopDelta, colorTop, lerp);
            gradientGeneric.firstColor = Color.Lerp(colorBottomDelta, colorBottom, lerp);
            yield return null;
        }
    }

} // class
