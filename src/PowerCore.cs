/*
 * Barrier that plays a weakened-state effect through an optional trigger.
 */
using UnityEngine;

public class PowerCore:DestructibleBarrier
{
	public TriggerStandard weakenedTrigger;
	
	public void StartVulnerableFX()
	{
		if(weakenedTrigger)
		{
			weakenedTrigger.Activate();
		}
	}
}
