/*
 * Optionally switches the playlist to the named music clip, then plays the configured conversation
 * and waits for it to end. Without a DialogueController2 instance nothing happens, music included;
 * a missing conversation name only logs a warning.
 */
using System.Collections;
using UnityEngine;

public class LevelActivityConversation : LevelActivity
{
    public string conversationFile;
    public Sprite optionalConversationBackground;
    public float delay;
    public bool dontDeactivateBackground;
    public string music;

    public override IEnumerator StartActivity()
    {
        if (DialogueController2.instance)
        {
            if (!string.IsNullOrEmpty(music))
            {
                DarkTonic.MasterAudio.PlaylistController playlistCont = Object.FindObjectOfType<DarkTonic.MasterAudio.PlaylistController>();
                if (playlistCont)
                {
                    AudioClip currentlyPlaying = playlistCont.ActiveAudioSource.clip;
                    // Retriggers only when the playing clip's name differs, so a track already
                    // playing is not restarted; a source with no clip counts as different.
                    if (currentlyPlaying == null || currentlyPlaying.name != music)
                    {
                        DarkTonic.MasterAudio.MasterAudio.TriggerPlaylistClip(music);
                    }
                }
            }

            if (!string.IsNullOrEmpty(conversationFile))
            {
                bool dialogueComplete = false;
                System.Action dialogueEnd = delegate () { dialogueComplete = true; };

                // The background sprite, delay and keep-background flag go unchanged to
                // LoadDialogue.
                DialogueController2.instance.LoadDialogue(conversationFile, dialogueEnd, optionalConversationBackground, delay, dontDeactivateBackground);
                while (!dialogueComplete) { yield return null; }
            }
            else
            {
                Debug.LogWarning("Conversation Level Activity does not have a conversation file.");
            }
        }
    }
}
