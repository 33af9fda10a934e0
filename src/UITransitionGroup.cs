using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UITransitionGroup
///
/// Purpose: Script that activates a group of timed/chained transition elements. For instance, Strike Result Button in middle of screen after strike will activate the text UITransition group, which transitions in and out very similarly to images. But its behaviors and components are quite different. So this functions as a pseudo-parent for the text and image UITransitions.
/// </summary>

public class UITransitionGroup : UITransitionElement
{
	/// <summary>
	/// This is a separate type from UITransition.State, so the two do not compare or convert.
	/// </summary>
	public enum State
	{ Off, TransitionOn, On, TransitionOff }	//This is basically a dummy of the Transition States. It tells us whether we're still transitioning on or off, or are activated/deactivated.

	internal State currentState { get { return state; } }
	protected State state = State.Off;	//Current state
	public float activateDelay;	//Delay between the time our otherwise do-nothing transition is activated, and the first of the elements within us activate.
	public float deactivateDelay;	//Delay between the time our otherwise do-nothing transition is deactivated, and the first of the elements within us deactivate.
	protected UITransitionElement[] elements; //Children elements within this group. The group registers us like any other transition element, but then tells its children (potentially including other groups back down the line) to activate/deactivate.
	protected UnityEngine.UI.Graphic[] graphics;	//Graphics for groups, like all other transitions, also take on the ability to turn off graphics for the less tech-savvy artist/producer/designer.
	protected Renderer[] renders;   //Renderers for groups, like all other transitions, also take on the ability to turn off graphics for the less tech-savvy artist/producer/designer.

	internal override void Init(UITransition parent)
	{
		base.Init(parent);
		// The array includes this group itself and every nested group's children. Nested children
		// are therefore driven both by this group and by the nested group.
		elements = GetComponentsInChildren<UITransitionElement>();
		graphics = GetComponentsInChildren<UnityEngine.UI.Graphic>();
		renders = GetComponentsInChildren<Renderer>();
	}

	/// <summary>
	/// Activates the group.
	/// </summary>
	public void ActivateGroup()
	{
		// Only the group's own skip flag is checked here. The children's flags are checked inside
		// the routine.
		if(!skipActivate)
		{
			StartCoroutine( ActivateRoutine() );
		}
	}

	/// <summary>
	/// Deactivates the group.
	/// </summary>
	public void DeactivateGroup()
	{
		if (!skipDeactivate)
		{
			StartCoroutine(DeactivateRoutine());
		}
	}

	public void SetSkipActivateForGroup(bool doSkipActivate)
	{
		// Only the children present at Init are changed. The array includes this group, so its own
		// flag changes too.
		for (int i = 0; i < elements.Length; i++)
		{
			if (doSkipActivate)
			{
				elements[i].skipActivate = true;
			}
			else
			{
				elements[i].skipActivate = false;
			}
		}
	}

    /// <summary>
    /// Activates the supplied transition element and sets this transition to active. Then awaits for all elements to complete transitioning so that it can complete transitioning as well.
    /// </summary>
    /// <returns>The routine.</returns>
    IEnumerator ActivateRoutine()
	{
		// Setting this first makes a running DeactivateRoutine stop at its next state check.
		state = State.TransitionOn;

		yield return null;  //This wait is necessary, otherwise other updates (like camera!) may not have completed, leading to weird visual behavior

        // Unscaled time, so the delay still runs while the game is paused.
        float timer = activateDelay;    //First, we wait for supplied delay
        while (timer > 0 && state == State.TransitionOn)   //As long as we've not waited too long...
        {
			timer -= Time.unscaledDeltaTime;
			yield return null;
		}

        if( state == State.TransitionOn )   //If we're still transitioning on...
        {
            // Graphics are enabled only after the delay, once children can set their start values.
            SetGraphicsEnabled( true ); //Enable groups. If we enabled them earlier, we might call activate before they're initialized, which means they'd declare themselves active and not do any transition, etc. So the default setting is passed, or they might not have a start position at zero and thus will appear for a few frames at full alpha, which we don't want
            for ( int i = 0; i < elements.Length; i++ )  //And iterate through elements...
            {
				if (!elements[i].skipActivate)     //And activate them unless they are set to skip activate from Unity Editor.
				{
					// This calls the plain element Activate, not ActivateGroup, so a nested
					// group's own delay routine does not start here.
					elements[i].Activate();
				}
            }
        }

		// The On state is set after this loop, once the children finish.
		while( ElementsInTransition() && state == State.TransitionOn )   //Now we wait until all elements have completed transitioning...
		{
			yield return null;
		}
		if( state == State.TransitionOn )
		{
			state = State.On;
		}
    }

	/// <summary>
	/// After delay has been completed (assuming we're still marked as moving off), activate the next element as often as necessary to get through all our elements. Then wait for child elements to complete their transitioning, then indicate this transition is activated.
	/// </summary>
	/// <returns>The element routine.</returns>
	IEnumerator DeactivateRoutine()
	{
		// Setting this first makes a running ActivateRoutine stop at its next state check.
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
			for( int i = 0; i < elements.Length; i++ )  //For each element...
			{
				if( !elements[i].skipDeactivate )   //And they're unchecked to skip deactivate from Unity Editor...
				{
					elements[i].Deactivate();       //Deactivate them, starting their transition off
				}
			}
		}

		while( ElementsInTransition() && state == State.TransitionOff )  //We now wait while they complete transitioning off...
		{
			yield return null;
		}
		if( state == State.TransitionOff )
		{
			SetGraphicsEnabled( false ); //Turn off all graphics for this set of transition behemoths.
			state = State.Off;
		}
	}

    /// <summary>
    /// Iterates through elements of this transition, including subgroup elements (since they are included in GetComponentsInChildren) and returns true as soon as it finds one that is active. This allows overall transition completion check.
    /// </summary>
    /// <returns><c>true</c> if any element is in transition <c>false</c> otherwise.</returns>
    bool ElementsInTransition()
    {
        for( int i = 0; i < elements.Length; i++ )  //Iterate through elements
        {
            // Inactive objects get no Update and would never clear inTransition, so they are
            // skipped.
            if( elements[i].gameObject.activeInHierarchy && elements[i].inTransition )  //If any report themselves (yes, themselves, not with some accessor) as InTransition...
            {
                return true;    //Awesome, we can quit here and return true.
            }
        }
        return false;   //If we make it through all, we're done, return false.
    }

    /// <summary>
    /// Handles enabling and disabling all graphics and renderers for the children of this transition, including subgroups. This way you only need to disable a single object and have it disable all graphics, no iterating or faffing about. Useful for when there may be additive effects or blends, etc.
    /// </summary>
    internal virtual void SetGraphicsEnabled( bool on )
	{
		foreach( UnityEngine.UI.Graphic graphic in graphics )  //Go through all graphics...
		{
			// "Ignore"-tagged components are never toggled. The null check skips any destroyed
			// since Init.
			if( graphic && !graphic.CompareTag( "Ignore" ) )  //If we found a valid graphic on one of the children, and the graphics component isn't tagged "Ignore"...
			{
				graphic.enabled = on; //Turn it off or on, according to argument
			}
		}

		foreach( Renderer render in renders )  //Go through all renderers, as above
		{
			if( render&& !render.CompareTag( "Ignore" ) )
			{
				 render.enabled = on;   //Turn it off or on
			}
		}
	}
}
