/*
 * Base class for effect targets: Activate clears isComplete and Deactivate sets it. Subclasses
 * override these along with GatherRenders, SetRendersActive and SetColor, which does nothing here.
 */
using UnityEngine;
using UnityEngine.UI;

public class Target : MonoBehaviour
{
    protected Renderer[] renders;
    protected Graphic[] graphics;
    internal bool isComplete;

    public virtual void Activate()
    {
        isComplete = false;
    }

    public virtual void Deactivate()
    {
        isComplete = true;
    }

    public virtual void SetColor(Color color)
    {
    }

    protected virtual void GatherRenders()
    {
        renders = this.GetComponentsInChildren<Renderer>();
        graphics = this.GetComponentsInChildren<Graphic>();
    }

    protected virtual void SetRendersActive(bool isActive)
    {
        // GatherRenders must have run first, because both arrays start out null.
        for (int i = 0; i < renders.Length; i++)
        {
            renders[i].enabled = isActive;
        }
        for (int i = 0; i < graphics.Length; i++)
        {
            graphics[i].enabled = isActive;
        }
    }

    /// <summary>
    /// Defaults to false, and several subclasses override it to return true.
    /// </summary>
    internal virtual bool requiresExplicitDeactivate
    {
        get { return false; }
    }
}
