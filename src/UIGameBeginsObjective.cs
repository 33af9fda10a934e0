/*
 * A single objective row made of a title and a complete or incomplete indicator. Setup chooses the
 * token or tick sprites and enables one of the two images. ShowStatus later switches between the
 * images and can fire a completed or failed trigger effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameBeginsObjective : UITransitionTween {

    public Text objectiveText;
    public Image tokenComplete;
    public Image tokenIncomplete;
    public Sprite spriteTokenComplete;
    public Sprite spriteTokenIncomplete;
    public Sprite spriteTickComplete;
    public Sprite spriteTickIncomplete;

    public enum IndicatorType { Token, Tick }

    public TriggerStandard triggerComplete;
    public TriggerStandard triggerFailed;

    public void Setup(string objectiveTitle, bool isComplete, IndicatorType type = IndicatorType.Token) {
        objectiveText.text = objectiveTitle;

        if (type == IndicatorType.Token) {
            tokenComplete.sprite = spriteTokenComplete;
            tokenIncomplete.sprite = spriteTokenIncomplete;
        }
        else {
            tokenComplete.sprite = spriteTickComplete;
            tokenIncomplete.sprite = spriteTickIncomplete;
        }

        // Exactly one image is enabled. For example, the Tick type with isComplete false shows
        // only the incomplete tick sprite.
        tokenComplete.enabled = isComplete;
        tokenIncomplete.enabled = !isComplete;
    }

    /// <summary>
    /// Sprites are not changed here, so the indicator type from the last Setup stays. When
    /// activateFX is false only the images switch.
    /// </summary>
    public void ShowStatus(bool isComplete, bool activateFX = true) {
        if (isComplete) {
            tokenComplete.enabled = true;
            tokenIncomplete.enabled = false;

            if (activateFX) {
                triggerComplete.Activate();
            }
        }
        else {
            tokenComplete.enabled = false;
            tokenIncomplete.enabled = true;

            if (activateFX) {
                triggerFailed.Activate();
            }
        }
    }
}
