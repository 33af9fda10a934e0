/*
 * Drives a one-shot Animator state. Activate plays animationName from its start on animationLayer,
 * turns the gathered renderers and UI graphics on at the end of the frame, and starts a single
 * polling coroutine. That coroutine checks the layer every frame until the animation counts as
 * finished. It then calls Deactivate, which sets isComplete through the base class and, if
 * rendersOffOnComplete is set, hides everything again. Renderers listed in ignoreTheseRenderers
 * are left out of both the show and hide steps.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class TargetAnimator : Target
{
    public string animationName;
    public int animationLayer;

    public bool rendersOffOnComplete = true;
    public bool rendersOffOnAwake = true;
    public Renderer[] ignoreTheseRenderers;

    public bool waitForStateForDeactivate;
    public string deactivateStateName;

    internal Animator animator;
    Coroutine routine;
    bool animationComplete;

    void Awake()
    {
        animator = GetComponent<Animator>();

        GatherRenders();
        if (rendersOffOnAwake)
        {
            SetRendersActive(false);
        }
    }

    /// <summary>
    /// Builds renders from the child renderers minus the ignore list, while graphics are gathered
    /// without filtering. An ignored renderer that is not under this object is simply never found
    /// in the list.
    /// </summary>
    protected override void GatherRenders()
    {
        graphics = this.GetComponentsInChildren<Graphic>();
        if (ignoreTheseRenderers != null && ignoreTheseRenderers.Length > 0)
        {
            var listRenders = new List<Renderer>(this.GetComponentsInChildren<Renderer>());

            //go through and remove all references to ignoredRenderers
            for (int i = 0; i < ignoreTheseRenderers.Length; i++)
            {
                if (listRenders.Contains(ignoreTheseRenderers[i]))
                {
                    listRenders.Remove(ignoreTheseRenderers[i]);
                }
            }
            renders = listRenders.ToArray();
        }
        else
        {
            renders = this.GetComponentsInChildren<Renderer>();
        }
    }

    public override void Activate()
    {
        base.Activate();
        
        // Normalized time 0 restarts the state from its beginning, even if it is already playing.
        animator.Play(animationName, animationLayer, 0);
        animationComplete = false;
        StartCoroutine(DefferRendersOn());

        // Only one polling coroutine runs at a time. A repeat Activate restarts the animation and
        // resets animationComplete, and the coroutine already running keeps watching.
        if (routine == null)
        {
            routine = StartCoroutine(WaitForAnimation());
        }
    }

    IEnumerator DefferRendersOn()
    {
        // Renderers stay off until after the current frame has been rendered.
        yield return new WaitForEndOfFrame();
        SetRendersActive(true);
    }

    public override void Deactivate()
    {
        base.Deactivate();
        if (rendersOffOnComplete)
        {
            SetRendersActive(false);
        }
    }

    IEnumerator WaitForAnimation()
    {
        // Skips one frame, so the first state check happens the frame after Play.
        yield return null;
        while (!animationComplete)
        {
            // Default mode: done when animationLayer has left animationName and is not blending.
            if (!waitForStateForDeactivate)
            {
                AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(animationLayer);
                if (!animator.IsInTransition(animationLayer) && !info.IsName(animationName))
                {
                    animationComplete = true;
                }
            }
            else
            {
                // Done only once animationLayer settles in deactivateStateName.
                AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(animationLayer);
                if (!animator.IsInTransition(animationLayer) && info.IsName(deactivateStateName))
                {
                    animationComplete = true;
                }
            }
            yield return null;
        }
        Deactivate();
        routine = null;
    }

    public void PlaySFX(string sfx)
    {
        if (!string.IsNullOrEmpty(sfx))
        {
            MasterAudio.PlaySoundAndForget(sfx);
        }
    }
}
