/*
 * Drives a group of Target components as one effect. Activate and Deactivate stop any running
 * sequence, wait the configured delay, switch every target and then poll until all targets report
 * complete. Callers can poll allTargetsComplete to wait for an effect to end, as the effectors do
 * before despawning. completeEvents fires once the targets settle, and isActivated is then cleared
 * unless a target needs explicit deactivation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TriggerStandard : MonoBehaviour {

	public bool activateOnStart;
	public Target[] nominateTargets;
	protected Target[] targets;
	public float delay;
	public float delayDeactivate;
	public ActivateEvents activateEvents;
	public CompleteEvents completeEvents;
	public delegate void ActivateEvents();

    public delegate void CompleteEvents();

    public bool getChildTargets = true;

    public bool allTargetsComplete { get; private set; }

	internal bool isActivated;

	protected virtual void Awake () {
		GatherTargets();
        // Starts true, so an effect that was never activated counts as finished for anyone waiting
        // on it.
        allTargetsComplete = true;
    }

	protected virtual void Start () 
	{
		if (activateOnStart)
        {
			 Activate();
		}
	}

	internal void GatherTargets()
	{
		if (getChildTargets)
        {
            // Child targets come first, then nominated targets not already found, so no target is
            // activated twice.
            List<Target> holder = new List<Target>(GetComponentsInChildren<Target>());
			for (int i = 0; i < nominateTargets.Length; i++)
            {
				if (!holder.Contains(nominateTargets[i]))
				{
					holder.Add(nominateTargets[i]);
				}
			}
			targets = holder.ToArray();
        }
	    else
	    {
	        // Without child gathering, targets is the nominated array itself.
	        targets = nominateTargets;
	    }
	}

    public void ActivateAnimationFromTrigger()
    {
        Activate(0f);
    }

    public virtual void Activate(float activateDelay)
    {
        // Unlike the parameterless overload, this one has no active-in-hierarchy check.
        StopAllCoroutines();
        StartCoroutine(ActivateDelayRoutine(activateDelay));
    }

	public virtual void Activate () 
	{
		if (gameObject.activeInHierarchy)
        {
            // Stopping running routines cancels a pending deactivation or an earlier activation,
            // so the last call wins.
            StopAllCoroutines();
            StartCoroutine(ActivateDelayRoutine(delay));
		}
	}

	IEnumerator ActivateDelayRoutine(float activateDelay)
	{
        // Set before the delay, so isActivated is already true while the activation is still
        // waiting; allTargetsComplete is cleared alike, so anyone polling it waits for the targets,
        // and WaitForTargetsComplete polls at least once before firing completeEvents.
        isActivated = true;
        allTargetsComplete = false;
        yield return new WaitForSeconds(activateDelay);
        foreach (Target target in targets)
		{
			if (target)
            {
				target.Activate();
			}
		}
		if (activateEvents != null) activateEvents();
        StartCoroutine(WaitForTargetsComplete());
    }

	public virtual void Deactivate () 
	{
		// Routines are stopped even on an inactive object, so a pending activation is cancelled
		// there, but no deactivation runs.
		StopAllCoroutines();
		if (gameObject.activeInHierarchy)
        {
			StartCoroutine(DeactivateDelayRoutine(delayDeactivate));
		}
	}

    public virtual void Deactivate(float deactivateDelay)
    {
        StopAllCoroutines();
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(DeactivateDelayRoutine(deactivateDelay));
        }
    }

    IEnumerator DeactivateDelayRoutine(float deactivateDelay) 
	{
        // Cleared at once, so anyone polling allTargetsComplete right after Deactivate waits for
        // the deactivation.
        allTargetsComplete = false;
		yield return new WaitForSeconds(deactivateDelay);
		foreach (Target target in targets)
		{
			if (target)
            {
				target.Deactivate();
			}
		}
        // isActivated stays true until the targets report complete after deactivating.
        yield return StartCoroutine(WaitForTargetsComplete());
        isActivated = false;
    }

	public void SetColor(Color color)
	{
		for (int i = 0; i < targets.Length; i++)
		{
			targets[i].SetColor(color);
		}
	}

    IEnumerator WaitForTargetsComplete()
    {
        //wait until all targets are complete then fire event
        while (!allTargetsComplete)
        {
            allTargetsComplete = true;
            // A null target counts as complete. The flag is set true and then cleared at the first
            // unfinished target, so the check repeats every frame.
            for (int i = 0; i < targets.Length; ++i)
            {
                if (targets[i] && !targets[i].isComplete)
                {
                    allTargetsComplete = false;
                    break;
                }
            }

            yield return null;
        }

        if (completeEvents != null) completeEvents();

        //check if we need to deactivate after completion
        bool shouldDeactivate = true;
        for (int i = 0; i < targets.Length; i++)
        {
            // A single target with requiresExplicitDeactivate is enough to keep isActivated true
            // until Deactivate finishes.
            if(targets[i] && targets[i].requiresExplicitDeactivate){
                shouldDeactivate = false;
                break;
            }
        }
        if(shouldDeactivate)
        {
            isActivated = false;
        }
    }

}
