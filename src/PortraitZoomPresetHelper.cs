/*
 * Editor helper that stores its own RectTransform as a named zoom preset on the parent panel. The
 * inspector button calls Save, which replaces a preset with the same id or appends a new one.
 */
using System.Collections.Generic;
using UnityEngine;

public class PortraitZoomPresetHelper : MonoBehaviour
{
    public DialoguePanel parentPanel;
    public string positionMacroName;

    [InspectorButton("Save", ButtonWidth = 150)]
    public bool savePosition;

    public void Save()
    {
        Debug.Log("Saving position to DialogueController2: " + positionMacroName);
        // An empty name is refused, so every stored preset has an id that SetPositionMacro can
        // match.
        if (string.IsNullOrEmpty(positionMacroName))
        {
            Debug.LogWarning("positionMacroName cannot be empty.");
            return;
        }

        int index = -1;
        List<DialoguePanel.PortraitPos> zoomList = parentPanel.portraitPositions;
        for (int i = 0; i < zoomList.Count; i++)
        {
            if (zoomList[i].id == positionMacroName)
            {
                index = i;
                break;
            }
        }

        // The entry is captured from this object's RectTransform, new or over the existing one.
        DialoguePanel.PortraitPos result = new DialoguePanel.PortraitPos(positionMacroName, GetComponent<RectTransform>());

        // -1 means no existing preset had this id.
        if (index == -1)
        {
            parentPanel.portraitPositions.Add(result);
        }
        else
        {
            parentPanel.portraitPositions[index] = result;
        }
    }
}
