/*
 * Stores a new ambience ID under a save key and restarts ambience the first time the map evaluates
 * this activity, with no auto-activity registration and no child evaluation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;

public class MapActivitySetAmbience : MapActivity
{

    public string newAmbienceID;
    public string ambienceKey;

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
            // The coroutine body runs up to its first yield inside StartCoroutine, so the string
            // is set before completion is recorded; with an empty ambienceKey nothing changes, but
            // the activity is still marked complete.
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
        EvaluateStatus();
        base.DebugSetComplete();
    }

    IEnumerator ActivateFirstTime()
    {
        if(string.IsNullOrEmpty(ambienceKey) == false)
        {
            SaveControl.instance.SetString(ambienceKey, newAmbienceID);
            AudioManager manager = FindObjectOfType<AudioManager>();
            if (manager)
                manager.StartAmbience();
        }

        yield return null;
    }
}
