/*
 * Writes inspector-set string, bool and int entries to SaveControl, in that order, and ends
 * without waiting a frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelActivitySetSaveData : LevelActivity
{
    //====================
    // Init
    //====================

    [System.Serializable]
    public class StringData
    {
        public string key;
        public string value;
    }

    [System.Serializable]
    public class BoolData
    {
        public string key;
        public bool value;
    }

    [System.Serializable]
    public class IntData
    {
        public string key;
        public int value;
    }

    /// <summary>
    /// Each array is walked in order, so when a key appears twice in the same array the later entry
    /// is the one written last.
    /// </summary>
    public StringData[] stringData;
    public BoolData[] boolData;
    public IntData[] intData;

    //====================
    // Methods
    //====================

    public override IEnumerator StartActivity()
    {
        for(int i = 0; i < stringData.Length; i ++)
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

        yield break;
    }
}
