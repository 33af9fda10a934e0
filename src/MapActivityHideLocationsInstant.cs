/*
 * A one-shot map step. While it is incomplete, it registers itself with the chapter sequence as an
 * auto activity and sets the icon type of the location buttons to None. Launching it saves it
 * complete and evaluates the map again, after which evaluation passes to its children.
 */
using UnityEngine;

public class MapActivityHideLocationsInstant : MapActivity
{
	#region implemented abstract members of MapActivity
	public override void EvaluateStatus ()
	{
		if (!IsCompleted ())
		{
			MapMasterControl.instance.chapterSequence.RegisterAutoActivity(this);
			

			MapMasterControl.instance.chapterSequence.SetLocationsButtonsToIconType(MapActivityLocation.ActivityIconType.None);
		}
		else
		{
			for (int i = 0; i < childActivities.Count; ++i)
			{
				childActivities[i].EvaluateStatus();
			}
		}

	}

	public override void LaunchActivity ()
	{
		base.LaunchActivity ();
		
		SaveControl.instance.SetMapActivityComplete(this, true, true);
		
		MapMasterControl.instance.chapterSequence.EvaluateMap();
	}

	public override bool IsCompleted ()
	{
		return SaveControl.instance.GetMapActivityComplete(this);
	}
	#endregion

	
}
