using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UITransitionElement
///
/// Purpose: Base class for any script that provides some sort of transitionary functionality to UI elements, such as making them scale, creating a wipe mask, changing their colors, or making them interactable/non-interactable.
/// </summary>
public class UITransitionElement : MonoBehaviour
{
    internal bool inTransition;    //Are we in transition right now?
    public bool isActive { get; protected set; } //Are we active right now? 
    /// <summary>
    /// CheckIfActive ignores a repeat call in the direction already taken. AlwaysRespond restarts
    /// the transition every time.
    /// </summary>
    public enum ActivateBehaviour //What happens for repeat calls to Activate/Deactivate for this element while this element is still transitioning in that direction? Do we ignore the first call again or restart?
    { CheckIfActive, AlwaysRespond }
    public bool skipActivate;   //Whether we skip activation when our parent group is activated
    public bool skipDeactivate; //Whether we skip deactivation when our parent group is de-activated
    public ActivateBehaviour activateBehaviour; //selects which variable to reference for behavior
    public ActivateBehaviour deactivateBehaviour;

    /// <summary>
    /// Called from the owner's Awake after any bootstrappers have run. UITransitionSequence passes
    /// null here.
    /// </summary>
    internal virtual void Init(UITransition parent)
    {
    }

    internal virtual void Activate()
    {
        // Subclasses that override Activate without calling base never set isActive, so the
        // CanActivate check sees a stale value.
        isActive = true;
    }

    internal virtual void Deactivate()
    {
        isActive = false;
    }

    /// <summary>
    /// Determines (given the current state of the GUI element) whether this element can be activated or not as a response to the call
    /// </summary>
    /// <returns><c>true</c> if this instance can activate the specified activateElement; otherwise, <c>false</c>.</returns>
    protected bool CanActivate( )
    {
        // isActive changes as soon as a transition starts, not when it finishes. A repeat call in
        // mid-transition is therefore ignored as well.
        if( isActive && activateBehaviour == ActivateBehaviour.CheckIfActive ) //If we're repetitiously pressing the activate key...
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Determines whether (given the current state of the GUI element) this element can be deactivated or not as a response to the call
    /// </summary>
    /// <returns><c>true</c> if this instance can deactivate the specified deactivateElement; otherwise, <c>false</c>.</returns>
    protected bool CanDeactivate( )
    {
        if( !isActive && deactivateBehaviour == ActivateBehaviour.CheckIfActive )   //If we're repetitiously pressing the deactivate key...
        {
            return false;
        }

        return true;
    }
}
