/*
 * Scrolls the main texture of this Image's material at offsetSpeed units per second while the
 * element is active, starting from the offset read at Init.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UITransitionMaterialOffset : UITransitionElement
{
    Image image;
    public Vector2 offsetSpeed;
    Vector2 offset;

    internal override void Init(UITransition parent)
    {
        base.Init(parent);
        image = GetComponent<Image>();
        offset = image.material.GetTextureOffset("_MainTex");
    }

    internal override void Activate()
    {
        base.Activate();
        StartCoroutine(UpdateMaterial());
    }

    IEnumerator UpdateMaterial()
    {
        Vector2 newOffset = offset;
        // The loop ends once Deactivate clears isActive, and each new activation restarts from the
        // Init offset.
        while (isActive)
        {
            newOffset += offsetSpeed * Time.unscaledDeltaTime;
            image.material.SetTextureOffset("_MainTex", newOffset);
            yield return null;
        }
    }
}
