/*
 * Plays the first-stage effect on request and hides the barrier object when fully turned off.
 */
using UnityEngine;

public class ElectricBarrier : MonoBehaviour
{
    public TriggerStandard firstStageFX;
    public GameObject barrierObject;

    public void FirstStageTurnedOff()
    {
        firstStageFX.Activate();
    }

    public void TurnedOff()
    {
        barrierObject.SetActive(false);
    }
}
