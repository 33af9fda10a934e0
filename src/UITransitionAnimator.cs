/*
 * Plays a named Animator state on activation or deactivation and holds the inherited inTransition
 * flag true until that state ends. Each call stores the name and starts a coroutine that waits the
 * optional delay, plays the state, then polls the configured layer every frame.
 */
using System.Collections;
using UnityEngine;

public class UITransitionAnimator : UITransitionElement
{
	public string animationNameActivate;
	public string animationNameDeactivate;
	public int animationLayer;
	public float activateDelay;

	private string currentAnimation;
	private Animator animator;
	private bool animatorUpdated;

	private void Awake()
	{
		animator = GetComponent<Animator>();
	}

	internal override void Activate()
	{
		currentAnimation = animationNameActivate;

		inTransition = true;
		animatorUpdated = false;

		StartCoroutine(WaitForAnimation());
	}

	internal override void Deactivate()
	{
		currentAnimation = animationNameDeactivate;

		inTransition = true;
		animatorUpdated = false;
		// Deactivation starts the state at once, and the coroutine plays it again after
		// activateDelay.
		animator.Play(currentAnimation);

		StartCoroutine(WaitForAnimation());
	}

	IEnumerator WaitForAnimation()
	{
		if (activateDelay > 0)
		{
			yield return new WaitForSeconds(activateDelay);
		}

		animator.Play(currentAnimation);

		while (inTransition)
		{
			// The first polled frame is skipped so the Animator has updated before its state is
			// read.
			if (!animatorUpdated)
			{
				animatorUpdated = true;
			}
			else
			{
				AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(animationLayer);

				// Finishes only once the configured layer has left the named state and is not blending.
				if (!animator.IsInTransition(animationLayer) && !stateInfo.IsName(currentAnimation))
				{
					inTransition = false;
				}
			}

			yield return null;
		}
	}
}
