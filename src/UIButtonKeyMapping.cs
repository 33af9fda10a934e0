/*
 * Invokes the sibling UIButtonSimple's click events on demand, but only when the button object is
 * active in the hierarchy and its Image is active and enabled. Otherwise it logs using buttonID.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIButtonKeyMapping : MonoBehaviour
{
    public string buttonID;

    UIButtonSimple button;
    Image buttonImage;

    void Awake()
    {
        button = GetComponent<UIButtonSimple>();
        if (button)
        {
            buttonImage = button.GetComponent<Image>();
        }
    }

    public void ClickIfVisible()
    {
        if (IsButtonVisible())
        {
            // Calls clickEvents directly, so no click sound plays here.
            if (button.clickEvents != null)
            {
                button.clickEvents.Invoke();
            }
            else
            {
                Debug.Log(buttonID + " has no click events");
            }
        }
        else
        {
            Debug.Log(buttonID + " is not visible");
        }
    }

    public bool IsButtonVisible()
    {
        return button && buttonImage && button.gameObject.activeInHierarchy && buttonImage.isActiveAndEnabled;
    }
}
