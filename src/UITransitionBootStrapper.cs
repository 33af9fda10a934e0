using UnityEngine;

/// <summary>
/// UITransitionBootStrapper
///
/// Base class for transition bootstrap, that is, scripts that dynamically set values for other transitions and elements prior to the awake of the parent UI transition. Useful for when you need to do complicated setup on simple elements. For instance, UITransitionDelayedSequence iterates through all timed elements and spaces out their activation or deactivation delays.
///
/// Purpose: Sets up a UI transition element bootstrapper, which is used to config transition elements on awake.
/// </summary>
public class UITransitionBootStrapper : MonoBehaviour
{
	/// <summary>
	/// Execute the specified parent transition. A child class does its work in this function.
	/// </summary>
	/// <param name="parentTransition">Parent transition.</param>
	public virtual void Execute(UITransition parentTransition)
	{
	}
}
