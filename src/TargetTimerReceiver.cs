/*
 * Base for components driven by a TargetTimer. Its hooks do nothing unless overridden, and its
 * helpers collect and toggle every Renderer and UI Graphic on this object and its children.
 */
using UnityEngine;

[RequireComponent(typeof(TargetTimer))]
public class TargetTimerReceiver : MonoBehaviour
{
    Renderer[] renders;
    UnityEngine.UI.Graphic[] graphics;

    internal virtual void UpdateMe(float time, TargetTimer.State state)
    {
    }

    internal virtual void Activate()
    {
    }

    internal virtual void Deactivate()
    {
    }

    internal virtual void DeactivateStateBegins()
    {
    }

    internal virtual void SetColor(Color color)
    {
    }

    /// <summary>
    /// Overrides return true to keep the timer from marking itself complete after activation.
    /// </summary>
    internal virtual bool requiresExplicitDeactivate
    {
        get
        {
            return false;
        }
    }


    protected virtual void GatherRenders()
    {
        renders = GetComponentsInChildren<Renderer>();
        graphics = GetComponentsInChildren<UnityEngine.UI.Graphic>();
    }

    /// <summary>
    /// GatherRenders must run first; until then both arrays are null.
    /// </summary>
    protected virtual void SetRendersActive(bool isActive)
    {
        for (int i = 0; i < renders.Length; i++)
        {
            renders[i].enabled = isActive;
        }

        for (int i = 0; i < graphics.Length; i++)
        {
            graphics[i].enabled = isActive;
        }
    }
}
