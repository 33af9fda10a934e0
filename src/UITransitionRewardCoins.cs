/*
 * Shows a coins-earned message and waits for a click or submit press. It calls the callback only
 * after the off transition has finished.
 */
using System.Collections;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class UITransitionRewardCoins : UITransition
{
    System.Action callback;

    public Text coinQuantityText;

    public void Activate(System.Action completeCallback, int numberOfCoins)
    {
        // The <NUM> token in the localized text is replaced with the coin count; for example, 25
        // coins puts "25" in its place.
        coinQuantityText.text = ScriptLocalization.UI.CreditsEarned.Replace("<NUM>", numberOfCoins.ToString());

        Activate();
        callback = completeCallback;
        StartCoroutine(WaitForMouseClick());
    }

    IEnumerator WaitForMouseClick()
    {
        // After a fixed two-second delay, it first waits for any held mouse or submit button to be
        // released. This way a press already held down cannot dismiss the screen; only a new press
        // counts.
        yield return new WaitForSeconds(2);
        while (Input.GetMouseButton(0) || RCInput.GetButton_Submit())
        {
            yield return null;
        }

        while (!Input.GetMouseButtonDown(0) && !RCInput.GetButtonDown_Submit())
        {
            yield return null;
        }

        Deactivate();

        // The callback runs only once the state has left TransitionOff, so the caller continues
        // after the panel is gone.
        while (state == State.TransitionOff)
        {
            yield return null;
        }

        callback();
    }
}
