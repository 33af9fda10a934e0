using UnityEngine;
using System.Collections;

/// <summary>
/// Forwards transition activation and deactivation to a TriggerStandard, either at once or after
/// the configured delay.
/// </summary>
public class UITransitionTriggerStandard : UITransitionElement 
{
	public float					activateDelay;
	public float					deactivateDelay;
	public TriggerStandard			triggerStandard;
	
	internal override void Activate()
	{
		base.Activate();
		// Cancelling pending delays first means that a quick activate followed by a deactivate
		// fires only the latest call.
		StopAllCoroutines();
		if (activateDelay == 0)
		{
			triggerStandard.Activate();
		}
		else
		{
			StartCoroutine(ActivateDelay());
		}
	}

    internal override void Deactivate()
	{
		base.Deactivate();
		StopAllCoroutines();
		if (deactivateDelay == 0)
		{
			triggerStandard.Deactivate();
		}
		else
		{
			StartCoroutine(DeactivateDelay());
		}
    }
	
	
	private IEnumerator ActivateDelay()
	{
		yield return new WaitForSeconds(activateDelay); 
		triggerStandard.Activate();
	}

	
	private IEnumerator DeactivateDelay()
	{
		yield return new WaitForSeconds(deactivateDelay); 
		triggerStandard.Deactivate(); 
	}
}
