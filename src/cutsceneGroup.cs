/*
 * Holds the configuration count and per-configuration playback settings for a cutscene. It gives
 * editor tooling operations to add, delete and switch configurations, each applied to every child
 * CutsceneElement so that their stored data stays aligned with configuration indices.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CutsceneGroup : MonoBehaviour
{
    /// <summary>
    /// The configuration being edited; editor recording and previews use it.
    /// </summary>
    public int currentGroupIndex = 0;
    public int numberOfConfigurations;
    [SerializeField]
    private List<ConfigSettings> configSettings;

    public void AddGroup()
    {
        CutsceneElement[] elements = GetComponentsInChildren<CutsceneElement>();

        for(int i=0; i<elements.Length; i++)
        {
            elements[i].DataInsertedAtIndex(currentGroupIndex);
        }

        numberOfConfigurations++;
        // The new configuration has no element data yet, so the preview falls back to the data of
        // the one it was inserted after.
        SwitchToGroup(currentGroupIndex + 1);
    }

    public void DeleteCurrentGroup()
    {
        // Configuration 0 is protected; DeleteDataForIndex also never removes element data at list
        // position 0.
        if(currentGroupIndex == 0)
        {
            Debug.LogError("You can't delete the first group.");
            return;
        }

        CutsceneElement[] elements = GetComponentsInChildren<CutsceneElement>();

        for(int i=0; i<elements.Length; i++)
        {
            elements[i].DeleteDataForIndex(currentGroupIndex);
        }

        numberOfConfigurations--;
        SwitchToGroup(currentGroupIndex - 1);
    }

    public void SwitchToGroup(int groupIndex)
    {
        currentGroupIndex = Mathf.Clamp(groupIndex, 0, numberOfConfigurations);
        currentGroupIndex = groupIndex;
        CutsceneElement[] elements = GetComponentsInChildren<CutsceneElement>();

        for(int i=0; i<elements.Length; i++)
        {
            elements[i].PreviewDisplayDataForIndex(groupIndex);
        }
    }

    public void UpdateFromEditor()
    {
        CutsceneElement[] elements = GetComponentsInChildren<CutsceneElement>();

        for(int i=0; i<elements.Length; i++)
        {
            elements[i].UpdateFromEditor(currentGroupIndex);
        }
    }

    /// <summary>
    /// Returns the settings for an index, creating, storing and sorting in default ones if they are
    /// missing, so reads can add entries at runtime.
    /// </summary>
    public ConfigSettings GetConfigSettingsAtIndex(int index)
    {
        for(int i=0; i<configSettings.Count; i++)
        {
            if(configSettings[i].index == index)
            {
                return configSettings[i];
            }
        }

        ConfigSettings settings = new ConfigSettings();
        settings.index = index;
        configSettings.Add(settings);
        configSettings.Sort(SortSettingsPerIndex);

        return settings;
    }

    int SortSettingsPerIndex(ConfigSettings a, ConfigSettings b)
    {
        if (a.index < b.index)
        {
            return -1;
        }
        else if (a.index == b.index)
        {
            return 0;
        }
        else return 1;
    }

    [Serializable]
    public class ConfigSettings
    {
        public int index;
        public bool autoActivate;
        public float autoActivateDelay;
        /// <summary>
        /// Divides transitionTimeSeconds: a value of 2 halves the transition time.
        /// </summary>
        public float timeMultiplier = 1.0f;
    }
}
