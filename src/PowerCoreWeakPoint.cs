/*
 * Barrier whose optional trigger is switched on or off to show whether it is vulnerable.
 */
using UnityEngine;

public class PowerCoreWeakPoint:DestructibleBarrier
{
	public TriggerStandard vulnerableTrigger;
	
	public void SetVulnerable(bool vuln)
	{
		if(vulnerableTrigger != null)
		{
			if(vuln)
			{
				vulnerableTrigger.Activate();
			}
			else
			{
				vulnerableTrigger.Deactivate();
			}
		}
	}
}
