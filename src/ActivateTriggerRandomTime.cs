/*
 * Calls Activate on the assigned trigger again and again, waiting a new random number of seconds
 * between randomIntervalMin and randomIntervalMax before each call.
 */
using UnityEngine;

public class ActivateTriggerRandomTime : MonoBehaviour
{
	private float timer;
	public TriggerStandard trigger;
    public float randomIntervalMin = 1.0f;
    public float randomIntervalMax = 30.0f;

	private void Start()
	{
		timer = Random.Range( randomIntervalMin, randomIntervalMax );
	}

	private void Update()
	{
		// While no trigger is assigned, the countdown pauses instead of running down.
		if ( trigger )
		{
			timer -= Time.deltaTime;
			if ( timer <= 0.0f )
			{
				trigger.Activate();
				timer = Random.Range( randomIntervalMin, randomIntervalMax );
			}
		}
	}
}
