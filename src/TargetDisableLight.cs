/*
 * Switches a Light on Awake, Activate and Deactivate according to behaviour, setting isComplete
 * true on every Activate and Deactivate call.
 */
using UnityEngine;

public class TargetDisableLight : Target
{
    public Behaviour behaviour;

    /// <summary>
    /// The first mode shows the light only while active, and the second turns it off while active.
    /// The third turns it off on Activate and keeps it off through Deactivate.
    /// </summary>
    public enum Behaviour
    {
        OffOnAwakeVisibleOnActive,
        OnOnAwakeDisableOnActive,
        OnOnAwakeDisableOnActiveAndLock
    }

    Light m_light;

    void Awake()
    {
        m_light = GetComponent<Light>();
        if (behaviour == Behaviour.OffOnAwakeVisibleOnActive)
        {
            m_light.enabled = false;
        }
        else
        {
            m_light.enabled = true;
        }
    }

    public override void Activate()
    {
        if (behaviour == Behaviour.OffOnAwakeVisibleOnActive)
        {
            m_light.enabled = true;
        }
        else
        {
            m_light.enabled = false;
        }
        isComplete = true;
    }

    public override void Deactivate()
    {
        if (behaviour == Behaviour.OffOnAwakeVisibleOnActive)
        {
            m_light.enabled = false;
        }
        else if (behaviour == Behaviour.OnOnAwakeDisableOnActiveAndLock)
        {

        }
        else
        {
            m_light.enabled = true;
        }
        isComplete = true;
    }

    internal override bool requiresExplicitDeactivate
    {
        get { return true; }
    }
}
