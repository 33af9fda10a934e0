using System.Collections;

//use to attach a standard trigger to a pickup while it remains active.
public class TriggerPickupAutoCollect : TriggerStandard
{
    public void Activate(Pickup pickup)
    {
        transform.position = pickup.transform.position;

        Activate();

        StartCoroutine(AttachToPickup(pickup));
    }

    /// <summary>
    /// Waits one frame before polling isActive, so the trigger is not deactivated in the same frame
    /// it was activated.
    /// </summary>
    IEnumerator AttachToPickup(Pickup pickup)
    {
        yield return null;

        while (pickup.isActive)
        {
            transform.position = pickup.transform.position;
            yield return null;
        }

        Deactivate();
    }
}
