/*
 * Carries the settings for creating a persistent effect: its type, its duration, whether the UI
 * info shows, a start delay and optional custom data. Each constructor sets every field. The two
 * that take a duration set useCustomDuration, and the one without a duration leaves it at 0 with
 * useCustomDuration false.
 */
using UnityEngine;

public class PersistentEffectSetupData {
    public PersistentStateControl.PersistentEffectType type;
    public bool showUIInfo = false;

    public int duration;
    public bool useCustomDuration = false;
    public PersistentTargetedEffectData customDataObj = null;

    public float delay = 0f;

    /// <summary>
    /// Passing a type and an int selects this overload, which marks the duration as custom.
    /// </summary>
    public PersistentEffectSetupData(PersistentStateControl.PersistentEffectType type, int duration,  bool showUIInfo = true, float delay = 0f) {
        this.type = type;
        this.duration = duration;
        this.useCustomDuration = true;
        this.showUIInfo = showUIInfo;
        this.customDataObj = null;
        this.delay = delay;
    }

    public PersistentEffectSetupData(PersistentStateControl.PersistentEffectType type, bool showUIInfo = true, float delay = 0f) {
        this.type = type;
        this.duration = 0;
        this.useCustomDuration = false;
        this.showUIInfo = showUIInfo;
        this.customDataObj = null;
        this.delay = delay;
    }

    /// <summary>
    /// Attaches custom data such as a BleedEffectData or an ExplodeEffectData, which the effect
    /// reads in place of its own values.
    /// </summary>
    public PersistentEffectSetupData(PersistentStateControl.PersistentEffectType type, int duration, PersistentTargetedEffectData customDataObj,  bool showUIInfo = true, float delay = 0f) {
        this.type = type;
        this.duration = duration;
        useCustomDuration = true;
        this.showUIInfo = showUIInfo;
        this.customDataObj = customDataObj;
        this.delay = delay;
    }

}
