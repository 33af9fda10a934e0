/*
 * On activation, moves the object to a fixed world Y while keeping X and Z, then completes.
 */
using UnityEngine;

public class TargetSetPositionY : Target
{
    public float yWorldPosition = 0f;
    public override void Activate()
    {
        base.Activate();
        Vector3 pos = transform.position;
        pos.y = yWorldPosition;
        transform.position = pos;
        isComplete = true;
    }
}
