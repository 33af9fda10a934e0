/*
 * An auto activity that registers with the chapter sequence while incomplete and otherwise passes
 * evaluation to every child. Launching marks it complete and re-evaluates the map.
 * DebugSetComplete evaluates first, so an incomplete node registers before it is marked complete.
 */
using UnityEngine;
using System.Collections.Generic;


// this class has been depreciated
public class MapActivityAddTokenAwardablePlayers : MapActivity 
{

	public List<PlayerType> awardablePlayers;

	public override void EvaluateStatus()
	{
		if (!IsCompleted()) 
		{
			MapMasterControl.instance.chapterSequence.RegisterAutoActivity(this);
		}
		else
		{
			for (int a = 0; a < childActivities.Count; a++) 
			{
				childActivities [a].EvaluateStatus ();
			}
		}
	}

	public override void LaunchActivity()
	{
		base.LaunchActivity ();

		SaveControl.instance.SetMapActivityComplete(this,true,true);

		MapMasterControl.instance.chapterSequence.EvaluateMap();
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
