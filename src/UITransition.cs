using DarkTonic.MasterAudio;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI parent transition controller. Controls all elements that are attached as children of this gameobject and subscribed to this transition.
/// </summary>
public class UITransition : MonoBehaviour
{
    /// <summary>
    /// Written at the start of each routine. A running routine checks this after every yield and
    /// stops once the other direction has taken over.
    /// </summary>
    protected State state = State.Off;        //Current state of the UI transition: Transition On, Transition Off, On, or Off
    internal State currentState { get { return state; } }
    public float activateDelay;     //Starting delay when activated. Can be used to align on beat.
    public float deactivateDelay;   //Starting delay when de-activated. Can be used to align on beat.
    protected UITransitionElement[] elements;   //Child transition element references, including subgroups.
    protected UnityEngine.UI.Graphic[] graphics;    //Reference to all childrens' graphic components. We use this in transitions for turning on and off all graphics at once, saving effort for the artist since s/he only has to toggle the top level object.
    protected Renderer[] renders;   //Reference to all childrens' renderer components. We use this in transitions for turning on and off all graphics at once, saving effort for the artist since s/he only has to toggle the top level object.
    public bool resetBackToDefaultPosition; //If this is true the object will be reset to the default position when the object awakes.
    public Vector3 defaultLocalPosition;    //Position to reset the object to on Awake(). Used for when objects' positions are changed in the editor but we want them to be displayed in certain positions at runtime, that way we don't have to update our prefabs.
    public string sfxActivate;  //Name of the sound file to play for activation.
    public string sfxDeactivate;    //Name of the sound file to play for deactivation.
    public UITransitionComplete completeEvents; //Delegate other scripts can subscribe to for when this UI transition completes transitioning on or off.
    public delegate void UITransitionComplete( CompletionType type );    //Subscribable action

    /// <summary>
    /// Individual states of a UI transition. Transition on/off is the state in which it is actively transitioning, On and Off indicate that the transition has concluded and the UI is at rest.
    /// </summary>
    public enum State
    { Off, TransitionOn, On, TransitionOff }
    public enum CompletionType
    { CompletedActivate, CompletedDeactivate }

    /// <summary>
    /// Returns true if the state of this transition is transitioning on, or on.
    /// </summary>
    /// <value><c>true</c> if this instance is activated; otherwise, <c>false</c>.</value>
    public bool isActivated { get { return ( state == State.TransitionOn || state == State.On ); } }

    /// <summary>
    /// Initializes the UI transition, setting default positions, initializing elements and bootstrappers, making first graphics disabled.
    /// </summary>
    protected virtual void Awake()
    {
        // Applied before bootstrappers and elements run, so elements that record their rest values
        // in Init see the reset position.
        if( resetBackToDefaultPosition )    //If we're resetting on awake...
        {
            transform.localPosition = defaultLocalPosition; //Set local position to default
        }

        // Bootstrappers must run before elements are gathered and initialized, so the delays and
        // times they write are in place before any element reads them.
        UITransitionBootStrapper[] bootStrappers = GetComponentsInChildren<UITransitionBootStrapper>();   //Grab boot strappers from children
        foreach( UITransitionBootStrapper bootStrapper in bootStrappers )
        {
            bootStrapper.Execute( this );   //Execute the bootstrapper. This lets us configure elements dynamically in the case of UITransitionDelayedSequence.
        }

        // Without includeInactive, children that are inactive at Awake are left out and are never
        // driven by this transition. Components on this object itself are included.
        elements = GetComponentsInChildren<UITransitionElement>();  //Populate elements array
        foreach( UITransitionElement element in elements )
        {
            element.Init( this );   //Initialize all elements in the array
        }

        graphics = GetComponentsInChildren<UnityEngine.UI.Graphic>();   //Populate graphics array
        renders = GetComponentsInChildren<Renderer>();   //Populate renders array

        // Everything starts hidden. Graphics come back on only after the activate delay, once
        // elements have set their start values.
        SetGraphicsEnabled( false ); //Make all child graphics, including subgroups, disabled
    }

    /// <summary>
    /// Activate this transition, begin transitioning on by iterating through elements, attached sounds, etc.
    /// </summary>
    internal virtual void Activate()
    {
        if( !string.IsNullOrEmpty( sfxActivate ) )  //If we have an activate SFX applied...
        {
            // The sound plays at once, not after activateDelay.
            MasterAudio.PlaySound( sfxActivate );   //Play it
        }
        // Nothing blocks a second call. A new routine takes over by rewriting state, and the older
        // one exits at its next check.
        StartCoroutine( ActivateRoutine() );
    }

    /// <summary>
    /// De-activate (or transition off) this UI transition.
    /// </summary>
    public virtual void Deactivate()
    {
        if( !string.IsNullOrEmpty( sfxDeactivate ) )    //If we have a deactivate SFX applied...
        {
            MasterAudio.PlaySound( sfxDeactivate );     //Play it
        }
        StartCoroutine( DeactivateRoutine() );
    }

    /// <summary>
    /// Activates the supplied transition element and sets this transition to active. Then awaits for all elements to complete transitioning so that it can complete transitioning as well.
    /// </summary>
    /// <returns>The routine.</returns>
    IEnumerator ActivateRoutine( )
    {
        state = State.TransitionOn;

        // Skipping this frame lets other updates finish first. Without it the first frame can show
        // wrong visuals.
        yield return null;  //This wait is necessary, otherwise other updates (like camera!) may not have completed, leading to weird visual behavior

        // Counted in unscaled time, so the delay still runs while Time.timeScale is 0. For
        // example, 0.5 at 60 fps is about 30 frames.
        float timer = activateDelay;    //First, we wait for supplied delay
        while( timer > 0 && state == State.TransitionOn )   //As long as we've not waited too long...
        {
            timer -= Time.unscaledDeltaTime;
            yield return null;
        }

        // If Deactivate was called during the delay, the elements are never activated and the
        // graphics stay off.
        if( state == State.TransitionOn )   //If we're still transitioning on...
        {
            // Graphics are enabled only now. Enabling them earlier could let elements show at full
            // alpha for a few frames before their start values apply.
            SetGraphicsEnabled( true ); //Enable graphics. If we enabled them earlier, we might call activate before they're initialized, which means they'd declare themselves active and not do any transition, etc. So the default setting is passed, or they might not have a start position at zero and thus will appear for a few frames at full alpha, which we don't want
            for( int a = 0; a < elements.Length; a++ )  //And iterate through elements...
            {
                if( !elements[a].skipActivate )     //And activate them unless they are set to skip activate from Unity Editor.
                {
                    elements[a].Activate();
                }
            }
        }

        // Elements that never set inTransition, such as interactable toggles, do not hold up
        // completion.
        while( ElementsInTransition() && state == State.TransitionOn )  //Now we wait until all elements have completed transitioning...
        {
            yield return null;
        }

        // Completion events fire only if no Deactivate interrupted the routine.
        if( state == State.TransitionOn )   //If we're still transitioning on...
        {
            OnCompleteOn(); //Complete
        }
    }

    /// <summary>
    /// Waits for all elements to complete transitioning, then calls the OnCompleteOff and disables transitioning.
    /// </summary>
    IEnumerator DeactivateRoutine()
    {
        state = State.TransitionOff;
        yield return null;  //This wait is necessary, otherwise other updates (like camera!) may not have completed, leading to weird visual behavior

        float timer = deactivateDelay;  //Start delay
        while( timer > 0 && state == State.TransitionOff )  //When the delay runs out (assuming we've not interrupted the transition)...
        {
            timer -= Time.unscaledDeltaTime;
            yield return null;
        }

        if( state == State.TransitionOff ) //If we're still transitioning off...
        {
            // The deactivate delay has passed and the state is unchanged. Every element not marked
            // skipDeactivate starts its own off transition here.
            for( int a = 0; a < elements.Length; a++ )  //For each element...
            {
                if( !elements[a].skipDeactivate )   //And they're unchecked to skip deactivate from Unity Editor...
                {
                    elements[a].Deactivate();       //Deactivate them, starting their transition off
                }
            }
        }

        while( ElementsInTransition() && state == State.TransitionOff )  //We now wait while they complete transitioning off...
        {
            yield return null;
        }

        // An Activate during the off transition suppresses OnCompleteOff, so the graphics stay on.
        if( state == State.TransitionOff )   //If we're still transitioning off...
        {
            OnCompleteOff();    //Tell the transition it's done
        }
    }

    /// <summary>
    /// Iterates through elements of this transition, including subgroup elements (since they are included in GetComponentsInChildren) and returns true as soon as it finds one that is active. This allows overall transition completion check.
    /// </summary>
    /// <returns><c>true</c> if any element is in transition <c>false</c> otherwise.</returns>
    bool ElementsInTransition()
    {
        for( int a = 0; a < elements.Length; a++ )  //Iterate through elements
        {
            // Inactive objects get no Update and would never clear inTransition, so they are
            // skipped. Otherwise they would block completion forever.
            if( elements[a].gameObject.activeInHierarchy && elements[a].inTransition )  //If any report themselves (yes, themselves, not with some accessor) as InTransition...
            {
                return true;    //Awesome, we can quit here and return true.
            }
        }
        return false;   //If we make it through all, we're done, return false.
    }

    /// <summary>
    /// UITransition complete for transitioning on. Sets our state to On and calls the complete events delegate
    /// </summary>
    internal virtual void OnCompleteOn( )
    {
        // Subscribers are called after the state is already On, so they can start the reverse
        // transition straight away.
        state = State.On;
        if( completeEvents != null )    //If we have any events to fire to (there's at least one subscribing function)...
        {
            completeEvents( CompletionType.CompletedActivate );  //Call them, pass transition on
        }
    }

    /// <summary>
    /// UITransition complete for transitioning off. Sets our state to Off and calls the complete events delegate
    /// </summary>
    internal virtual void OnCompleteOff()
    {
        state = State.Off;
        // Every cached graphic and renderer goes off here, including any that no element faded
        // out.
        SetGraphicsEnabled( false );    //There're times when the graphics aren't parented by a group, and thus these are not captured by the child iteration in Deactivate. So we do a backup all-graphics-off check now.

        if ( completeEvents != null )    //If we have any events to fire (there's at least one subscribing function)...
        {
            completeEvents( CompletionType.CompletedDeactivate );    //Fire them, passing in transition completion type off
        }
    }

    /// <summary>
    /// Handles enabling and disabling all graphics and renderers for the children of this transition, including subgroups. This way you only need to disable a single object and have it disable all graphics, no iterating or faffing about. Useful for when there may be additive effects or blends, etc.
    /// </summary>
    internal virtual void SetGraphicsEnabled( bool on )
    {
        for( int a = 0; a < graphics.Length; a++ )  //Go through all graphics...
        {
            // The "Ignore" tag keeps a component's enabled flag untouched in both directions. The
            // null check skips components destroyed since the arrays were built.
            if( graphics[a] && !graphics[a].CompareTag( "Ignore" ) )  //If we found a valid graphic on one of the children, and the graphics component isn't tagged "Ignore"...
            {
                graphics[a].enabled = on; //Turn it off or on, according to argument
            }
        }

        for( int a = 0; a < renders.Length; a++ )  //Go through all renderers, as above
        {
            if( renders[a] && !renders[a].CompareTag( "Ignore" ) )
            {
                renders[a].enabled = on;   //Turn it off or on
            }
        }
    }

    /// <summary>
    /// Rebuilds the render references.
    /// </summary>
    protected void RebuildRenderReferences()
    {
        // The cached arrays are built only in Awake. Children added later are not toggled until
        // this is called.
        graphics = GetComponentsInChildren<UnityEngine.UI.Graphic>();   //Re-reference graphics
        renders = GetComponentsInChildren<Renderer>();   //Re-reference renders
    }

    /// <summary>
    /// Called when a Gamepad input focus selects an option. Useful for menus.
    /// </summary>
    public virtual void TakeGamepadFocus()
    {
        // In this base class, taking focus only calls LoseGamepadFocus, which does nothing here.
        // Subclasses supply the behaviour.
        LoseGamepadFocus();
    }

    /// <summary>
    /// Called when a Gamepad input focus selects a new option. Useful for menus.
    /// </summary>
    public virtual void LoseGamepadFocus()
    {
    }
}
