/*
 * Sets a UI label before locking it to a transform at an offset and activating it; an empty
 * overrideText shows the default two-line label.
 */
using UnityEngine;
using UnityEngine.UI;

public class TriggerPrimaryObjective : TriggerUILockToObject
{
    string defaultText = "PRIMARY\nOBJECTIVE";
    public Text textComponent;

    public void ActivateAndSetText(Transform lockToThis, Vector3 offset, string overrideText)
    {
        // A null overrideText is not equal to "", so it goes to the else branch and is assigned as
        // the text.
        if(overrideText == "")
        {
            textComponent.text = defaultText;
        }
        else
        {
            textComponent.text = overrideText;
        }

        Activate(lockToThis, offset);
    }
}
