using UnityEngine;
using UnityEngine.EventSystems;
using DarkTonic.MasterAudio;
using UnityEngine.UI;

/// <summary>
/// Rich button class detecting when a pointer enters or exits a specific assigned area
/// </summary>
public class UIButtonSimpleRaw  : UIButtonSimple, IPointerClickHandler { // Interface implementation necessary to able to detect pointer events within the UI elements

    private Image imageRef;

    public bool interactable = true;

    /// <summary>
    /// Detect clicks
    /// </summary>
    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        if (interactable)
        {
            if (string.IsNullOrEmpty(sfxClick) == false)
                MasterAudio.PlaySound(sfxClick);

            if (clickEvents != null)
            {
                clickEvents();
            }
        }
    }

    public override bool IsOnScreen()
    {
        // The Image is looked up once and cached. If none exists, the lookup repeats on each call.
        if (imageRef == null)
        {
            imageRef = GetComponent<Image>();
        }

        if (imageRef != null)
        {
            return (interactable && imageRef.isActiveAndEnabled);
        }
        else
            return interactable;
    }

}
