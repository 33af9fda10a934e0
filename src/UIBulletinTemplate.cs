/*
 * Fills every text and image slot under this object from a Bulletin, then marks that bulletin read
 * through BulletinControl. Body text comes from a Resources TextAsset, and image slots receive
 * resource paths. Slots are cached in Awake, so Populate must run after it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIBulletinTemplate : MonoBehaviour
{
    public string templateName;

    UIBulletinText[] textElements;
    UIBulletinImage[] imageElements;

    void Awake()
    {
        textElements = gameObject.GetComponentsInChildren<UIBulletinText>();
        imageElements = gameObject.GetComponentsInChildren<UIBulletinImage>();
    }

    public void Populate(Bulletin input)
    {
        string fullText = "";
        TextAsset txt = Resources.Load<TextAsset>(input.textResourcePath);
        // A missing asset only logs a warning, and body slots then receive an empty string.
        if (txt == null)
        {
            Debug.LogWarning("no asset found.");
        }
        else
        {
            fullText = txt.text;
        }
        for (int t = 0; t < textElements.Length; t++)
        {

            // Each text slot takes one source in priority order: body, then title, then its
            // customLookup key; a slot with none of these is left untouched.
            if (textElements[t].useBodyText)
            {
                textElements[t].SetContent(fullText);
            }
            else if (textElements[t].useTitle)
            {
                textElements[t].SetContent(input.bulletinTitle);
            }
            else if (!String.IsNullOrEmpty(textElements[t].customLookup))
            {
                textElements[t].SetContent(input.customData[textElements[t].customLookup]);
            }

            
        }
        for (int i = 0; i < imageElements.Length; i++)
        {
            // The index must be below the path count, so index 2 needs at least three paths.
            if (input.imageResourcePaths.Count > imageElements[i].imageIndex)
            {
                imageElements[i].SetContent(input.imageResourcePaths[imageElements[i].imageIndex]);
            }
            else
            {
                Debug.LogWarning("Tried to lookup an image resource, but Bulletin has insufficient images.");
            }
        }
        // Runs after all slots are filled, even when some lookups only warned.
        BulletinControl.Instance.MarkBulletinRead(input);
    }
}
