/*
 * Activates a trigger whose UI element follows a world transform. Both Activate overloads set up
 * the UILockToWorldTransform, with or without an offset, before the base activation. Deactivate
 * stops the following before the base deactivation.
 */
using UnityEngine;

public class TriggerUILockToObject : TriggerStandard
{
    public UILockToWorldTransform uiLockToWorldTransform;

    public void Activate(Transform lockToThis, Vector3 offset)
    {
        uiLockToWorldTransform.Init(lockToThis, offset);
        base.Activate();
    }

    public void Activate(Transform lockToThis)
    {
        uiLockToWorldTransform.Init(lockToThis);
        base.Activate();
    }

    public override void Deactivate()
    {
        uiLockToWorldTransform.Deactivate();
        base.Deactivate();
    }


}
