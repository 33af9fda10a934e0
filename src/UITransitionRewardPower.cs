/*
 * Shows the icon, type colour and upper-cased name of a power looked up by name. It then waits for
 * a fresh left click and calls the callback after the off transition. If the lookup fails, the
 * panel is never shown and the callback runs at once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UITransitionRewardPower : UITransition
{
    System.Action callback;

    public Image powerIconImage;
    public Image powerIconBackground;
    public Text powerNameText;

    public void Activate(System.Action completeCallback, string powerName)
    {
        SpecialPower specialPower = SpecialPowerResourceControl.instance.GetSpecialPowerResource(powerName);

        // The implicit bool check is false for a null result, which takes the warning branch.
        if (specialPower)
        {
            powerIconImage.sprite = specialPower.uiIcon;
            powerIconBackground.color = TTEColors.instance.GetSpecialPowerColor(specialPower.GetPowerType());
            powerNameText.text = specialPower.GetPowerName().ToUpper();

            Activate();
            // The callback is stored only on the shown path; the failure path calls
            // completeCallback directly.
            callback = completeCallback;
            StartCoroutine(WaitForMouseClick());
        }
        else
        {
            Debug.LogWarning("Couldn't find resource for provided power name!");
            completeCallback();
        }
    }

    IEnumerator WaitForMouseClick()
    {
        // Only the left mouse button is read here; a held click must be released before a new one
        // is accepted.
        while (Input.GetMouseButton(0))
        {
            yield return null;
        }

        while (!Input.GetMouseButtonDown(0))
        {
            yield return null;
        }

        Deactivate();

        while (state == State.TransitionOff)
        {
            yield return null;
        }

        callback();
    }
}
