/*
 * Holds the serializable data for one conversation line and the inspector records that map string
 * ids to speech bubbles and to sets of background sprites. The panel reads several DialogueLine
 * fields when it shows a line, and each of those fields picks a portrait, bubble, zoom preset,
 * background, animation, music track or movie background by string key.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

[System.Serializable]
public class DialogueLine
{
    public string CharacterPortrait { get; set; }
    public string CharacterName { get; set; }
    public string CharacterEmotion { get; set; }
    public bool LeftCharacterSpeaking { get; set; }
    public string Dialogue { get; set; }
    public double DurationSeconds { get; set; }
    public string Command { get; set; }

    public string ZoomPreset { get; set; }
    public string PanelStyle { get; set; }
    public bool Masked { get; set; }
    public string Background { get; set; }
    public string Animation { get; set; }
    public bool ClearAll { get; set; }
    public bool Foreground { get; set; }
    public string BubbleStyle { get; set; }
    public string Music { get; set; }
    public string MovieBackground { get; set; }

    /// <summary>
    /// Every property gets a starting value, so a line with missing fields still has usable keys.
    /// Lookups get "Default". The optional actions get an empty string, which the panel treats as
    /// no action for music and movie background and as a stop for the portrait animation.
    /// </summary>
    public DialogueLine()
    {
        CharacterPortrait = "Default";
        CharacterName = "Default";
        CharacterEmotion = "Default";
        LeftCharacterSpeaking = true;
        Dialogue = "";
        DurationSeconds = 3f;
        Command = "";
        ZoomPreset = "Default";
        PanelStyle = "LeftBattle";
        Masked = true;
        Background = "Default";
        Animation = "";
        ClearAll = false;

        Foreground = false;
        BubbleStyle = "Default";
        Music = "";
        MovieBackground = "";
    }
}

///management classes for correctly looking up levels of information in the Convo UI objects
#region Data Types

[System.Serializable]
public class SpeechBubbleLookup
{
    /// <summary>
    /// Matched against DialogueLine.BubbleStyle when the panel finds or hides bubbles.
    /// </summary>
    public string id;
    public SpeechBubble bubble;
}

/// <summary>
/// One named set of background, foreground and bloom sprite names, each with a tint. The panel
/// finds the set by id and loads each name from the ConvoPanelBGs resources folder.
/// </summary>
[System.Serializable]
public class BackgroundLookup
{
    public string id;
    public string resourceBackground;
    public string resourceForeground;
    public string resourceBloom;
    public Color tintBackground;
    public Color tintForeground;
    /// <summary>
    /// Only bloom defaults to white. The other two tints start as the default Color, which is fully
    /// transparent black.
    /// </summary>
    public Color tintBloom = Color.white;

    /// <summary>
    /// Copies every field except id, so this entry keeps its own key while taking the other entry's
    /// sprites and tints.
    /// </summary>
    public void CopyFrom(BackgroundLookup other)
    {
        resourceBackground = other.resourceBackground;
        resourceForeground = other.resourceForeground;
        resourceBloom = other.resourceBloom;
        tintBackground = other.tintBackground;
        tintForeground = other.tintForeground;
        tintBloom = other.tintBloom;
    }
}

#endregion
