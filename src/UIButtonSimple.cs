/*
 * Abstract button base holding click, enter and exit callbacks and a click sound name; subclasses
 * report visibility and may override Hover.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class UIButtonSimple : MonoBehaviour
{
    public System.Action clickEvents;
    public System.Action enterEvents;
    public System.Action exitEvents;

    public string sfxClick;

    public abstract bool IsOnScreen();

    public bool pointerInsideRaw
    {
        get; set;
    }

    public virtual void Hover(bool hovering)
    {
    }
}
