/*
 * Writes configured string, bool and int values into save data. By default it runs once as an auto
 * activity, then stores completion and re-evaluates the map. With alwaysRun, it launches straight
 * from EvaluateStatus and tracks completion only in doneLocal, so it re-applies its values
 * whenever a fresh instance is evaluated.
 */
using System;
using UnityEngine;

public class MapActivitySetSaveData : MapActivity
{
    [Serializable]
    public class StringData
    {
        public string key;
        public string value;
    }
    [Serializable]
    public class BoolData
    {
        public string key;
        public bool value;
    }
    [Serializable]
    public class IntData
    {
        public string key;
        public int value;
    }

    public StringData[] stringData;
    public BoolData[] boolData;
    public IntData[] intData;
    public bool alwaysRun;
    /// <summary>
    /// In-memory completion for alwaysRun; it is never saved and starts false on each new instance.
    /// </summary>
    bool doneLocal;

    public override void EvaluateStatus()
    {
        // No child activities, skip their immediate EvaluateStatus call

        if (IsCompleted() == false)
        {
            if (alwaysRun)
            {
                LaunchActivity();
            }
            else
            {
                MapMasterControl.instance.chapterSequence.RegisterAutoActivity(this);
            }
        }
        else
        {
            // evaluate any child activities
            for (int i = 0; i < childActivities.Count; i++)
            {
                childActivities[i].EvaluateStatus();
            }
        }
    }


    public override void LaunchActivity()
    {
        base.LaunchActivity();

        // apply all save data
        for(int i=0; i < stringData.Length; i++)
        {
            SaveControl.instance.SetString(stringData[i].key, stringData[i].value);
        }

        for (int i = 0; i < boolData.Length; i++)
        {
            SaveControl.instance.SetBool(boolData[i].key, boolData[i].value);
        }

        for (int i = 0; i < intData.Length; i++)
        {
            SaveControl.instance.SetInt(intData[i].key, intData[i].value);
        }

        doneLocal = true;

        // In alwaysRun mode, both the saved completion flag and the map re-evaluation are skipped.
        if (alwaysRun == false)
        {
            SaveControl.instance.SetMapActivityComplete(this, true, true);
            MapMasterControl.instance.chapterSequence.EvaluateMap();
        }
    }

    public override bool IsCompleted()
    {
        // Saved completion is ignored entirely in alwaysRun mode.
        if (alwaysRun)
        {
            return doneLocal;
        }
        return SaveControl.instance.GetMapActivityComplete(this);
    }
}
