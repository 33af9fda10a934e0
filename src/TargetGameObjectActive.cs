/*
 * Sets every object in gameObjects active or inactive. Start applies the initial state for
 * behaviour, and Activate applies the opposite state after an optional delay, then marks
 * completion. Deactivate cancels a pending activation and restores the initial state, except in
 * the lock mode, which leaves the objects inactive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TargetGameObjectActive : Target
{
    public float delay;
    [Header("Don't target self - coroutines will break.")]
    public GameObject[] gameObjects;
    public Behaviour behaviour;
    Coroutine activateRoutine;

    public enum Behaviour
    {
        OffOnAwakeVisibleOnActive,
        OnOnAwakeDisableOnActive,
        OnOnAwakeDisableOnActiveAndLock
    }

    void Start()
    {
        if (behaviour == Behaviour.OffOnAwakeVisibleOnActive)
        {
            SetAllToState(false);
        }
        else
        {
            SetAllToState(true);
        }
    }

    /// <summary>
    /// Each call starts a new routine and keeps only the latest handle, which is the one Deactivate
    /// can stop.
    /// </summary>
    public override void Activate()
    {
        activateRoutine = StartCoroutine(ActivateRoutine());
    }

    IEnumerator ActivateRoutine()
    {
        isComplete = false;
        // With a delay of 0 or less, the objects switch within this Activate call, because
        // StartCoroutine runs up to the first yield immediately.
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }
        if (behaviour == Behaviour.OffOnAwakeVisibleOnActive)
        {
            SetAllToState(true);
        }
        else
        {
            SetAllToState(false);
        }
        isComplete = true;
    }

    public override void Deactivate()
    {
        if (activateRoutine != null)
        {
            StopCoroutine(activateRoutine);
            activateRoutine = null;
        }
        if (behaviour == Behaviour.OffOnAwakeVisibleOnActive)
        {
            SetAllToState(false);
        }
        else if (behaviour == Behaviour.OnOnAwakeDisableOnActiveAndLock)
        {

        }
        else
        {
            SetAllToState(true);
        }
        isComplete = true;
    }

    void SetAllToState(bool isOn)
    {
        foreach (var g in gameObjects)
        {
            g.SetActive(isOn);
        }
    }

    internal override bool requiresExplicitDeactivate
    {
        get { return true; }
    }
}
