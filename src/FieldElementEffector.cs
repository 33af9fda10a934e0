using System.Collections;
using UnityEngine;

/// <summary>
/// Base for components attached to a FieldElement tile; every hook is a no-op by default so
/// subclasses override only the events they react to.
/// </summary>
public abstract class FieldElementEffector : MonoBehaviour
{
    protected FieldElement parentElement;

    /// <summary>
    /// All FieldElementEffectors have to have this code in their Init function, to set their parent element
    /// and position.  Override this for custom behavior.
    /// </summary>
    public virtual void Init(FieldElement parentElement)
    {
        this.parentElement = parentElement;
        // The effector is moved onto the tile's locator, so a pooled instance reused on another
        // tile is repositioned here.
        transform.position = parentElement.GetLocator().position; 
    }

    /// <summary>
    /// For Effectors that care about count.  i.e. adjacent bombs.  Needs to be called 
    /// on EndOfRoundUpdate in MasterControl.
    /// </summary>
    public virtual void RoundComplete()
    {
        
    }

    /// <summary>
    /// Used for things that should damage a listening character like the void or electrical effectors.  
    /// Could also be used for things like aggro-ing Hostiles if needed.  In some cases, the control of 
    /// the FX for a given object will be handled by the parenting tile, not the character.  i.e. a fire 
    /// on the ground will want to release a cloud of black monoxide when the character dies, but the character
    /// itself cannot have any indication of a fire because he doesn't care.
    /// </summary>
    public virtual IEnumerator ObjectAddedToParent(FieldElementObject fieldElementObject)
    {
        yield break;
    }

    /// <summary>
    /// Called when an object leaves the tile; no base behaviour.
    /// </summary>
    public virtual void ObjectRemovedFromParent(FieldElementObject fieldElementObject)
    {
    }

    /// <summary>
    /// Called when a character is adjacent to the fieldelement with this attached.  Note that this needs to be called
    /// manually.  The FieldElementObject has an attached fieldElement that holds all of the attached effectors.  
    /// FieldElementObjects will need to call these functions, elements won't because their effectors will handle
    /// the adjacency effect in their own way.  Called for every character every turn.
    /// </summary>
    public virtual IEnumerator CharacterOnMeTurnBegins(Character character)
    {
        yield break;
    }

    /// <summary>
    /// Called when a character's turn on this tile ends; no base behaviour.
    /// </summary>
    public virtual void CharacterOnMeTurnComplete(Character character)
    {
    }

    /// <summary>
    /// Subclasses that pool or remove themselves override this; the base does nothing.
    /// </summary>
    public virtual void CleanupAndDestroy()
    {
    }
}
