/*
 * Base for path elements with an overcharge effect: it caches the renderer and keeps the
 * overcharge flag and line colour for subclasses.
 */
using UnityEngine;

public abstract class PathElementFX : MonoBehaviour 
{
    protected Renderer m_Renderer;
    protected bool overchargeActive;
    protected Color lineColor;

	/// <summary>
	/// Subclasses that override this need to call it so the renderer is cached.
	/// </summary>
	protected virtual void Awake()
    {
        m_Renderer = GetComponent<Renderer>();
        overchargeActive = false;
    }

    public virtual void ActivateOvercharge(Color lineColor)
    {
        this.lineColor = lineColor;
    }

    public virtual void DeactivateOvercharge()
    {
    }

    protected void SetRenderActive(bool setActive)
    {
        m_Renderer.enabled = setActive;
    }
}
