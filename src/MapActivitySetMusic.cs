/*
 * On first evaluation, stores newMusic under newMusicKey in save data, starts that playlist clip,
 * then marks itself complete; it registers no auto activity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;

public class MapActivitySetMusic : MapActivity
{

    public string newMusic;
    public string newMusicKey;

    public override int numberOfChildrenTypes
    {
        get
        {
            return 0; // child cinematics get run manually
        }
    }

    public override void EvaluateStatus()
    {
        // No child activities, skip their immediate EvaluateStatus call
        if (IsCompleted() == false)
        {
            StartCoroutine(ActivateFirstTime());
            SaveControl.instance.SetMapActivityComplete(this, true, true);
        }
    }

    public override bool IsCompleted()
    {
        return SaveControl.instance.GetMapActivityComplete(this);
    }

    public override void DebugSetComplete()
    {
        // Runs the one-time music change first if it has not happened yet.
        EvaluateStatus();
        base.DebugSetComplete();
    }

    IEnumerator ActivateFirstTime()
    {
        // With an empty key, neither the save string nor the music changes, yet EvaluateStatus
        // still marks the activity complete.
        if(string.IsNullOrEmpty(newMusicKey) == false)
        {
            SaveControl.instance.SetString(newMusicKey, newMusic);
            MasterAudio.TriggerPlaylistClip(newMusic);
        }

        yield return null;
    }
}
