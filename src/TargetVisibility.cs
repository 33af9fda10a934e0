using UnityEngine;

/// <summary>
/// Shows or hides all renderers and graphics according to the chosen behaviour, completing at once.
/// </summary>
public class TargetVisibility : Target
{

    public Behaviour behaviour;

    void Awake()
    {
        GatherRenders();

        if (behaviour == Behaviour.OffOnAwakeVisibleOnActive)
        {
            SetRendersActive(false);
        }
        else
        {
            SetRendersActive(true);
        }
    }

    public override void Activate()
    {
        if (behaviour == Behaviour.OffOnAwakeVisibleOnActive)
        {
            SetRendersActive(true);
        }
        else
        {
            SetRendersActive(false);
        }

        isComplete = true;
    }

    public override void Deactivate()
    {
        if (behaviour == Behaviour.OffOnAwakeVisibleOnActive)
        {
            SetRendersActive(false);
        }
        else if (behaviour != Behaviour.OnOnAwakeDisableOnActiveAndLock)
        {
            SetRendersActive(true);
        }

        isComplete = true;
    }

    internal override bool requiresExplicitDeactivate
    {
        get
        {
            return true;
        }
    }

    public enum Behaviour
    {
        OffOnAwakeVisibleOnActive,          //Activate "on" the renders, deactivate to "off" the renders
        OnOnAwakeDisableOnActive,           //Activate to "off" the renders, deactivate "on" the renders
        OnOnAwakeDisableOnActiveAndLock     //Same as above, but deactivating does nothing after deactivated once, target is effectively locked off
    }

}
