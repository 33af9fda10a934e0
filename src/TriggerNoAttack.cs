/*
 * Moves the trigger to a field element's locator, activates it, and deactivates it after
 * timeActivated seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriggerNoAttack : TriggerStandard
{
    public float timeActivated;

    public void Activate(FieldElement target)
    {
        transform.position = target.GetLocator().position;
        Activate();
        StartCoroutine(DeactivateInSeconds());
    }

    IEnumerator DeactivateInSeconds()
    {
        // Each call starts its own timer, so a timer from an earlier call can deactivate a later
        // activation early.
        yield return new WaitForSeconds(timeActivated);
        Deactivate();
    }
}
