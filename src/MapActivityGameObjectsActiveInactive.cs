/*
 * On every evaluation, activates each object in objectsTurnOn, then deactivates each in
 * objectsTurnOff, so an object in both lists ends inactive; the activity is then marked complete.
 * It has no child list, and DebugSetComplete applies the same toggles before marking completion.
 */
using UnityEngine;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class MapActivityGameObjectsActiveInactive : MapActivity
{
	public List<GameObject> objectsTurnOn;
	public List<GameObject> objectsTurnOff;

	public override int numberOfChildrenTypes { get { return 0; } }


	public override void EvaluateStatus()
	{


		for (int index = 0; index < objectsTurnOn.Count; index++) 
		{
			objectsTurnOn[index].SetActive(true);
		}

		for (int index = 0; index < objectsTurnOff.Count; index++) 
		{
			objectsTurnOff[index].SetActive(false);
		}


		SaveControl.instance.SetMapActivityComplete(this, true,true);
	}


	public override bool IsCompleted()
	{
		return SaveControl.instance.GetMapActivityComplete(this);
	}

	public override void DebugSetComplete()
	{
		EvaluateStatus ();
		base.DebugSetComplete ();
	}
}
