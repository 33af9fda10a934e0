/*
 * Launches itself as soon as it is evaluated and never reports complete, so it runs again, and
 * counts another launch, on every evaluation. After two end-of-frame waits it enables the map info
 * overlay button, then activates each object in objectsOn and deactivates each in objectsOff.
 */
using System;
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;
using Random = UnityEngine.Random;

public class MapActivityChapterCleanup : MapActivity
{

	public Transform positionToTarget;
	public string locationName;
	public GameObject[] objectsOn;
	public GameObject[] objectsOff;
	AudioManager audioManager;

	public override int numberOfChildrenTypes { get { return 0; } }



	public override void EvaluateStatus()
	{
		LaunchActivity();

	}

	public override void LaunchActivity()
	{
		base.LaunchActivity ();
		StartCoroutine(ActivityRoutine());
	}


	IEnumerator ActivityRoutine()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		UITransitionMapNavigation.instance.MapInfoOverlayButtonEnabled(true);
		foreach (var gameObject in objectsOn)
		{
			gameObject.SetActive(true);
		}

		foreach (var gameObject in objectsOff)
		{
			gameObject.SetActive(false);
		}
		yield return null;


	}


	public override bool IsCompleted()
	{
		return false;
	}
}
