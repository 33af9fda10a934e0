/*
 * Plays a one-off animation on the map and marks the activity complete. EvaluateStatus registers
 * it as an auto activity until it is done; afterwards it may jump the animator to a persistent
 * end-state clip, and it evaluates child activities. LaunchActivity starts a delayed coroutine
 * that plays the clip and re-evaluates the map after postDelay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapActivityPlayAnimation : MapActivity
{
    public Animator animator;
    public bool lookupAnimationFromSaveControl;
    public string animationName;
    public float initialDelay;
    public float postDelay;
    public string playThisIfActivityComplete; // this is for persistent view enablement
    // if this animation should run again, then we need to re-enable that animation on the map

    public override void EvaluateStatus()
    {
        // No child activities, skip their immediate EvaluateStatus call
        if (IsCompleted() == false)
        {
            MapMasterControl.instance.chapterSequence.RegisterAutoActivity(this);
        }
        else
        {
            // Plays from normalized time 0 on layer 0; skipped when no clip name or no animator is
            // set.
            if(string.IsNullOrEmpty(playThisIfActivityComplete) == false && animator != null)
            {
                // set the animation!
                animator.Play(playThisIfActivityComplete, 0, 0);
            }

            // evaluate any child activities
            for (int i = 0; i < childActivities.Count; i++)
            {
                childActivities[i].EvaluateStatus();
            }
        }
    }

    public override void LaunchActivity()
    {
        base.LaunchActivity();

        StartCoroutine(DelayThenPlayAnim());

        // Completion is saved immediately, before initialDelay has elapsed and before the
        // animation has played.
        SaveControl.instance.SetMapActivityComplete(this, true, true);
        SaveControl.instance.Save();
    }

    public override bool IsCompleted()
    {
        return SaveControl.instance.GetMapActivityComplete(this);
    }

    IEnumerator DelayThenPlayAnim()
    {
        yield return new WaitForSeconds(initialDelay);

        if(animator != null)
        {
            animator.gameObject.SetActive(true);
            string name = "";
            // When set, animationName is a save-data key whose stored string names the clip.
            if(lookupAnimationFromSaveControl)
            {
                name = SaveControl.instance.GetString(animationName);
            }
            else
            {
                name = animationName;
            }
            Debug.Log("Playing an animation: " + name);
            animator.Play(name);
        }

        yield return new WaitForSeconds(postDelay);

        // Runs even when animator is null, so the map is re-evaluated after both delays either
        // way.
        MapMasterControl.instance.chapterSequence.EvaluateMap();

        yield return null;
    }

}
