using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

/// <summary>
/// UITransitionElementTimed
///
/// Purpose: Base class for any GUI element that uses an overall transition time and a lerp value to provide animation.
/// </summary>

public class UITransitionElementTimed : UITransitionElement
{
	[HideInInspector]
	public float activateTime = 1;    //Time for the element to complete its "on" transition
	[HideInInspector]
	public float deactivateTime = 1;  //Time for the element to complete its "off" transition
	[HideInInspector]
	public AnimationCurve tweenCurveOn = AnimationCurve.Linear( 0, 0, 1, 1 );   //By default this transition will use a linear tweened "on" animation
	[HideInInspector]
	public AnimationCurve tweenCurveOff = AnimationCurve.Linear( 0, 0, 1, 1 );  //By default this transition will use a linear tweened "off" animation
	public enum TweenSetup { FloatAndEase, Curves }
	[HideInInspector]
	public TweenSetup tweenSetup;
	[HideInInspector]
	public EaseHelper.EaseType easeOn;  //When using float/easetype pairs, this is the "on" state
	[HideInInspector]
	public EaseHelper.EaseType easeOff; //This is the "off" state
	
	/// <summary>
	/// Zero or less deactivates on the first idle frame after activation, if AutoDeactivate is
	/// selected.
	/// </summary>
	public float autoDeactivateTime; //How long the element can stay active before autodeactivating
	private float autoDeactivateTimer;  //Internal timer for the above

	public enum CustomBehaviour //This set of behavioral options may be used to provide custom, sometimes sweeping, behaviors on GUI elements with no or little programmer or dev team effort.
	{ None, LoopActivate, AutoDeactivate }
	public CustomBehaviour customBehaviour; //When we are activated, this behavior should be picked up by inheriting classes.
	private bool useEaseOn;    //Flag for whether we're transitioning on or off
	private float linearLerpValue; //Makes sure that we get to the eased end to provide flush one/zero aligned lerp values
	/// <summary>
	/// Progress per second on the linear 0..1 clock.
	/// </summary>
	private float lerpLerpSpeed;   //Speed at which we (linearly) move from zero to one or one to zero, depending on "on" and "off" state. This is used with easing to determine the actual lerp value at which we update other values, colors, etc. So when we're easing in or out, it's like a ping-pong with a second speed anim clip.
	private float curveLength; //Reference to the total timespan of the animation curve

	//This is the current eased lerp value itself. Other classes will use this value to animate their properties. 0 means we're completely off, 1 means we're completely on.
	protected float lerpValue;

	public float activateDelay; //Delay before activating, counted down before initiating activation
	public float deactivateDelay;   //Same as above, for deactivation
	private float delay;   //How much time left before we actually start updating whichever transition we've been asked to do

	/// <summary>
	/// Activate this transition, run our timers and use the Ease function in this class to provide easing between zero and one as a lerp float. Child elements then use the lerp value to update themselves. Anything with a colorized, scale'd or positioned GUI component can use this transitioning feature.
	/// </summary>
	internal override void Activate()
	{
		if( CanActivate() )
		{
			base.Activate();

			useEaseOn = true;  //Let update know we're animating on or off. If it's on, we lerp toward eased one, otherwise zero.
			isActive = true;
            if (tweenSetup == TweenSetup.FloatAndEase)       //Run the lerp speed out according to between zero and one over the supplied time, used with easing below.
            {
				// For example, an activateTime of 0.5 gives a speed of 2, so the transition ends
				// after 0.5 unscaled seconds.
				lerpLerpSpeed = ( 1 / activateTime );
			}
            else
            {
				// Curve keys are kept sorted by time, so the last key's time is the curve length.
				// A last key at 2 gives a speed of 0.5, which is two seconds.
				curveLength = tweenCurveOn.keys[tweenCurveOn.length - 1].time;	//The last key is the END of the curve!
				lerpLerpSpeed = 1 / curveLength;
            }
            // The auto-deactivate clock is reset only on activation, and it counts only once the
            // on transition has finished.
            autoDeactivateTimer = autoDeactivateTime;	//Start the internal clock for the autodeactivation feature.
			linearLerpValue = 0;    //Start our easing at zero.
			delay = activateDelay;  //Start the delay
			inTransition = true;   //Let update know we are transitioning so it starts doing the animating.
		}
	}

	/// <summary>
	/// De-Activates this UI element, running the transition off and running the timer as Deactivate precedes.
	/// </summary>
	internal override void Deactivate()
	{
		if( CanDeactivate() )
		{
			base.Deactivate();

			useEaseOn = false;
            if (tweenSetup == TweenSetup.FloatAndEase)
            {
				lerpLerpSpeed = (1 / deactivateTime);
			}
            else
            {
				curveLength = tweenCurveOff.keys[tweenCurveOff.length - 1].time;	//The last key is the END of the curve!
				lerpLerpSpeed = 1 / curveLength;
            }
            linearLerpValue = 0; //See ping-pong comment in Activate()
			delay = deactivateDelay;    //Start the delay
			inTransition = true;   //Let update know we are transitioning so it starts doing the animating.
		}
	}

	/// <summary>
	/// While transitioning (triggered by either Activate or Deactivate), lerp the lerp value to one, then signal that the transitioning is completed. Calls UpdateActiveElement to have child classes update relevant/specific GUI info.
	/// </summary>
	protected virtual void Update()
	{
		if( inTransition )   //If we are animating...
		{
            if (delay > 0)   //First we must wait out the delay
            {
				delay -= Time.unscaledDeltaTime;
            }
            else    //Otherwise...
            {
				// Both directions climb from 0 to 1. Direction comes from the subclass's from and
				// to values, not from the sign of lerpValue.
				linearLerpValue = Mathf.Clamp01(linearLerpValue + ( Time.unscaledDeltaTime * lerpLerpSpeed ));    //Run the ping-pong of reaching an eased lerp above, then yoyoing back down.

                if (tweenSetup == TweenSetup.FloatAndEase)
                {
                    if (useEaseOn)   //If we are lerping toward one or zero
                    {
                        lerpValue = EaseHelper.GetTweenValue(0, 1, linearLerpValue, easeOn);   //Get the eased lerp value according to on/off
                    }
                    else
                    {
                        lerpValue = EaseHelper.GetTweenValue(0, 1, linearLerpValue, easeOff);
                    }
                }
                else
                {
					if (useEaseOn)   //If we are lerping toward one or zero
					{
						// The 0..1 clock is mapped onto the curve's own time axis, so curves
						// longer than one second play in full.
						lerpValue = tweenCurveOn.Evaluate(Mathf.Lerp(0, curveLength, linearLerpValue));
					}
					else
					{
						lerpValue = tweenCurveOff.Evaluate(Mathf.Lerp(0, curveLength, linearLerpValue));
					}
                }

				// Exact equality holds because Clamp01 returns exactly 1 once the sum reaches or
				// passes it.
				if ( linearLerpValue == 1 )    //If we've reached the end of our transition (one way or the other), stop this.
				{
					if( useEaseOn && customBehaviour == CustomBehaviour.LoopActivate )   //If we're doing a looping on transition...
					{
						// The loop restarts from the start of the clock and waits out
						// activateDelay again before each pass.
						linearLerpValue = 0;    //Restart the clock...this'll move it back toward zero but do it on the exact same lerp value, which makes our pulse smooth as silk.
						lerpValue = 1;  //Stay at one, since the clock will go back down.
						delay = activateDelay;  //Restart the delay
					}
					else//Otherwise...
					{
						// Forced to 1 so subclasses land exactly on their target value, whatever
						// the easing or curve produced at the end.
						lerpValue = 1;  //Mainly used for deactivating, but put on/off state to one.
						inTransition = false;   //We're done, behold!	
					}
				}
				// This runs during the final frame too, so subclasses see the snapped value of 1.
				UpdateActiveElement(); //Fire update of child's element with processed linear lerp value.
			}
		}
        else if (isActive && customBehaviour == CustomBehaviour.AutoDeactivate)
        {
            // Scaled time is used here, unlike the transitions themselves, so the auto-hide pauses
            // while Time.timeScale is 0.
            autoDeactivateTimer -= Time.deltaTime;
            if (autoDeactivateTimer <= 0)
            {
                Deactivate();
            }
        }
	}

	/// <summary>
	/// Child classes should overwrite this to use the lerp value to affect GUI element transitions.
	/// </summary>
	protected virtual void UpdateActiveElement( )
	{
	}
}
