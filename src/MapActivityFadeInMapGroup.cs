/*
 * Swaps one map group for another. A launch marks the activity complete at once, shows the new
 * group, moves the canvas to sorting layer "Layer1" and plays the cross-fade. After animationTime
 * seconds it hides the old group, sets the layer back to "BackGround" and re-evaluates the map.
 * When already complete, evaluation jumps straight to the end state with the idle animation and
 * passes evaluation to the children.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class MapActivityFadeInMapGroup : MapActivity
{
	public Canvas mapCanvas;
	public Animator crossFadeAnimation;
	public string crossFadeAnimationName;
	public float animationTime;

	public GameObject newMapGroup;
	public GameObject oldMapGroup;

	public override void EvaluateStatus()
	{
		if (!IsCompleted()) 
		{
			MapMasterControl.instance.chapterSequence.RegisterAutoActivity(this);
		}
		else
		{
			newMapGroup.SetActive(true);
			oldMapGroup.SetActive(false);
			crossFadeAnimation.Play("Sunrise01Idle",0,0.0f);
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
		newMapGroup.SetActive(true);

		mapCanvas.sortingLayerName = "Layer1";
		crossFadeAnimation.Play(crossFadeAnimationName,0,0.0f);
		yield return new WaitForSeconds (animationTime);
		oldMapGroup.SetActive(false);
		mapCanvas.sortingLayerName = "BackGround";

		MapMasterControl.instance.chapterSequence.EvaluateMap();
	}
}
