/*
 * An effect trigger that can follow a GameObject or destroy itself when done. Activate with a
 * GameObject copies that object's pose and follows it until the object is destroyed or inactive,
 * then deactivates. ActivateThenDestroy and DeactivateAndDestroy wait until allTargetsComplete,
 * then destroy this GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriggerPersistentEffectFX : TriggerStandard
{
    public GameObject parentObject;

    public void Activate(GameObject parentToObject)
    {
        parentObject = parentToObject;
        transform.position = parentObject.transform.position;
        transform.rotation = parentObject.transform.rotation;
        Activate();
        StartCoroutine(LockToObject());
    }

    public void ActivateThenDestroy()
    {
        Activate();
        StartCoroutine(WaitForCompleteThenDestroy());
    }

    IEnumerator WaitForCompleteThenDestroy()
    {
        yield return null;

        while(!allTargetsComplete)
        {
            yield return null;
        }

        DeactivateAndDestroy(0);
    }

    IEnumerator LockToObject()
    {
        // The != null check uses Unity's overloaded comparison, so a destroyed parent also ends
        // the loop.
        while (parentObject != null && parentObject.activeInHierarchy)
        {
            // The pose is copied at the end of the frame, after the followed object has moved that
            // frame.
            yield return new WaitForEndOfFrame();
            transform.position = parentObject.transform.position;
            transform.rotation = parentObject.transform.rotation;
        }

        if(isActivated)
        {
            Deactivate();
        }
    }

    public void DeactivateAndDestroy(float delayBeforeDestroy = 1)
    {
        // Detaching first keeps the effect alive if its former parent is destroyed while the
        // targets are still finishing.
        transform.parent = null;
        Deactivate();
        StartCoroutine(DestroyWhenComplete(delayBeforeDestroy));
    }

    IEnumerator DestroyWhenComplete(float delayBeforeDestroy)
    {
        // Skips a frame so the targets begin deactivating before completion is checked.
        yield return null;

        while (allTargetsComplete == false)
        {
            yield return null;
        }

        Destroy(gameObject);
    }
}
