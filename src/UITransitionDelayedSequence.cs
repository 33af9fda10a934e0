/*
 * Runs from the parent transition's Awake before its elements are initialized, and staggers every
 * timed element under this object so each starts one step later than the one before, while scaling
 * their on and off durations.
 */
using UnityEngine;

public class UITransitionDelayedSequence : UITransitionBootStrapper
{
	public float initialActivateDelay = 0;
	public float initialDeactivateDelay = 0;

	public float delayBetweenElementsActivate = 1;
	public float delayBetweenElementsDeactivate = 1;

	public float activateTimeMultiplier = 1;
	public float deactivateTimeMultipler = 1;

	public override void Execute(UITransition parentTransition)
	{
		UITransitionElementTimed[] timedItems = GetComponentsInChildren<UITransitionElementTimed>();

		float activateDelayTracker = initialActivateDelay;
		float deactivateDelayTracker = initialDeactivateDelay;

		// With an initial delay of 0.5 and a step of 1, the first three elements get activate
		// delays 0.5, 1.5 and 2.5, and a 1 s activateTime with multiplier 2 becomes 2 s.
		for(int i = 0; i < timedItems.Length; i++)
		{
			timedItems[i].activateDelay = activateDelayTracker;
			activateDelayTracker += delayBetweenElementsActivate;

			timedItems[i].deactivateDelay = deactivateDelayTracker;
			deactivateDelayTracker += delayBetweenElementsDeactivate;

			timedItems[i].activateTime *= activateTimeMultiplier;
			timedItems[i].deactivateTime *= deactivateTimeMultipler;
		}
	}
}
