/*
 * Fades a sprite to fully transparent and records the activity complete. Starting incomplete, it
 * waits delayIfFirstTimeFaded and re-evaluates the map after the fade. Once complete, every
 * evaluation fades the sprite again after the shorter delayIfNotFirstTime, without re-evaluating
 * the map, while the children are evaluated at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class MapActivityFadeSprite : MapActivity
{
	public SpriteRenderer targetSprite;
	public float delayIfFirstTimeFaded=2.0f;
	public float delayIfNotFirstTime=0.2f; 


	public override bool IsCompleted()
	{
		return SaveControl.instance.GetMapActivityComplete(this);
	}

	public override void EvaluateStatus()
	{
		if (!IsCompleted()) 
		{
			MapMasterControl.instance.chapterSequence.RegisterAutoActivity(this);
		}
		else
		{
			StartCoroutine (FadeSprite());
			for (int a = 0; a < childActivities.Count; a++) 
			{
				childActivities [a].EvaluateStatus ();
			}
		}
	}


	IEnumerator FadeSprite()
	{
		bool isCompleted = IsCompleted ();

		if (!isCompleted)
		{
			yield return new WaitForSeconds (delayIfFirstTimeFaded);
		}
		else
		{
			yield return new WaitForSeconds (delayIfNotFirstTime);
		}


		// Alpha progress per second, so a fade lasts 1.5 seconds; at 60 fps lerp grows by about
		// 0.011 per frame.
		float fadeSpeed = 0.6666667f;
		float lerp = 0.0f;
		Color colorFrom = targetSprite.color;
		Color colorTo = targetSprite.color;
		colorTo.a = 0.0f;
		while (lerp < 1.0f)
		{
			lerp = Mathf.Clamp01 (lerp + (Time.deltaTime * fadeSpeed));
			targetSprite.color = Color.Lerp (colorFrom,colorTo,lerp);		
			yield return null;
		}

		SaveControl.instance.SetMapActivityComplete(this, true,true);

		if (!isCompleted)
		{
			MapMasterControl.instance.chapterSequence.EvaluateMap();
		}

	}

	public override void LaunchActivity()
	{
		StartCoroutine (FadeSprite ());
	}
}
