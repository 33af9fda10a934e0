/*
 * Plays one Animator state to show the object and another to hide it, tracking the running one in
 * currentAnimation and in a three-value State. Activate and Deactivate each start their state, by
 * Play or by CrossFade over crossFadeTime. Both share one polling coroutine, which ends once
 * animationLayer has left that state and is not blending. When the finished phase was a
 * deactivation, the renderers are hidden if rendersOffOnComplete is set and the state returns to
 * Off; isComplete is set in either case.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class TargetAnimatorToggle : Target
{
    public string animationNameActivate;
    public string animationNameDeactivate;
    string currentAnimation;
    public int animationLayer;

    public bool rendersOffOnComplete = true;
    public bool rendersOffOnAwake = true;

    Animator animator;
    Coroutine routine;
    bool animatorUpdated;
    bool animationComplete;
    public float crossFadeTime = 0.1f;
    public bool crossFade;

    enum State
    {
        Off,
        Activating,
        Deactivating
    }

    State state;

    void Awake()
    {
        animator = GetComponent<Animator>();

        GatherRenders();
        if (rendersOffOnAwake)
        {
            SetRendersActive(false);
        }

        state = State.Off;
    }

    public override void Activate()
    {
        base.Activate();

        currentAnimation = animationNameActivate;
        if (!crossFade)
        {
            animator.Play(currentAnimation);
        }
        else
        {
            animator.CrossFade(currentAnimation, crossFadeTime);
        }
        // Resetting animatorUpdated makes the running or new coroutine skip a frame, so checks
        // resume only from the next frame.
        animatorUpdated = false;
        animationComplete = false;
        isComplete = false;
        SetRendersActive(true);

        if (routine == null)
        {
            routine = StartCoroutine(WaitForAnimation());
        }

        state = State.Activating;
    }

    public override void Deactivate()
    {
        currentAnimation = animationNameDeactivate;
        if (!crossFade)
        {
            animator.Play(currentAnimation);
        }
        else
        {
            animator.CrossFade(currentAnimation, crossFadeTime);
        }
        animatorUpdated = false;
        animationComplete = false;

        // A Deactivate during activation reuses the running coroutine, which then waits on the
        // deactivate state instead.
        if (routine == null)
        {
            routine = StartCoroutine(WaitForAnimation());
        }

        state = State.Deactivating;
    }

    IEnumerator WaitForAnimation()
    {
        while (!animationComplete)
        {
            if (!animatorUpdated)
            {
                animatorUpdated = true;
            }
            else
            {
                AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(animationLayer);
                if (!animator.IsInTransition(animationLayer) && !info.IsName(currentAnimation))
                {
                    animationComplete = true;
                }
            }
            yield return null;
        }

        // Only a finished deactivation hides the renderers; a finished activation leaves them
        // shown.
        if (state == State.Deactivating)
        {
            if (rendersOffOnComplete)
            {
                SetRendersActive(false);
            }
            state = State.Off;
            isComplete = true;
        }

        isComplete = true;
        routine = null;
    }

    internal override bool requiresExplicitDeactivate
    {
        get { return true; }
    }
}
