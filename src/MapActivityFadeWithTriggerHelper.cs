/*
 * Swaps previousMap for newMap behind a full-screen fade. A launch marks the activity complete at
 * once and waits delay seconds. It then fades the canvas group in over one second, switches the
 * maps while they are covered, fades out over 0.3 seconds, hides the group and re-evaluates the
 * map. When already complete, evaluation switches the maps directly and passes evaluation to the
 * children.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapActivityFadeWithTriggerHelper : MapActivity 
{
	public GameObject previousMap;
	public GameObject newMap;
	public CanvasGroup canvasGroup;
	public float delay = 1.0f;

	public override void EvaluateStatus()
	{
		if (!IsCompleted()) 
		{
			MapMasterControl.instance.chapterSequence.RegisterAutoActivity(this);
		}
		else
		{
			newMap.gameObject.SetActive(true);
			previousMap.SetActive(false);
			for (int a = 0; a < childActivities.Count; a++) 
			{
				childActivities [a].EvaluateStatus ();
			}
		}
	}

	public override bool IsCompleted()
	{
		return SaveControl.instance.GetMapActivityComplete(this);
	}

	public override void LaunchActivity()
	{
		SaveControl.instance.SetMapActivityComplete(this, true,true);
		StartCoroutine (DoTheMapFade ());
	}

	IEnumerator DoTheMapFade()
	{
		yield return new WaitForSeconds(delay);

		canvasGroup.gameObject.SetActive(true);

		canvasGroup.alpha = 0.0f;
		float lerp = 0.0f;
		float speed = 1.0f;
		while (lerp < 1.0f)
		{
			lerp = Mathf.Clamp(lerp + Time.deltaTime* speed, 0.0f, 1.0f);
			canvasGroup.alpha = lerp;
			yield return null;
		}

		newMap.SetActive(true);
		previousMap.SetActive(false);

		lerp = 0.0f;
		// At 3.3333333 per second the fade-out lasts 1 / 3.3333333, or 0.3 seconds.
		speed = 3.3333333f;
		while (lerp < 1.0f)
		{
			lerp = Mathf.Clamp(lerp + Time.deltaTime* speed, 0.0f, 1.0f);
			canvasGroup.alpha = 1.0f - lerp;
			yield return null;
		}
		canvasGroup.gameObject.SetActive(false);

		MapMasterControl.instance.chapterSequence.EvaluateMap();
	}
}
