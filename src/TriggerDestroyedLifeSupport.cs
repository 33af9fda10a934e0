/*
 * When activated, finds every killed life-support control and activates whichever of four
 * configured triggers lies next to its model, skipping triggers already activated.
 */
using UnityEngine;

public class TriggerDestroyedLifeSupport : TriggerStandard
{
    public TriggerStandard lifeSupportTrigger0;
    public TriggerStandard lifeSupportTrigger1;
    public TriggerStandard lifeSupportTrigger2;
    public TriggerStandard lifeSupportTrigger3;

    TriggerStandard[] triggers;

    protected override void Start()
    {
        base.Start();

        // Collects the four inspector fields so Activate can loop over them.
        triggers = new TriggerStandard[] { lifeSupportTrigger0,
                                            lifeSupportTrigger1,
                                            lifeSupportTrigger2,
                                            lifeSupportTrigger3 };
    }

    override public void Activate()
    {

        for (int i = 0; i < MasterControl.instance.charactersKilled.Count; i++)
        {
            if (MasterControl.instance.charactersKilled[i] is DestructibleLifeSupportControl)
            {
                DestructibleLifeSupportControl support = MasterControl.instance.charactersKilled[i] as DestructibleLifeSupportControl;

                foreach (TriggerStandard trigger in triggers)
                {
                    if (!trigger.isActivated)
                    {
                        // A squared distance under 0.5 means within about 0.71 units; an offset of
                        // (0.5, 0, 0.5) gives exactly 0.5 and does not match.
                        if ((support.characterModelRef.transform.position - trigger.transform.position).sqrMagnitude < 0.5f)
                        {
                            trigger.Activate();
                        }
                    }
                }
            }
        }
    }
}
