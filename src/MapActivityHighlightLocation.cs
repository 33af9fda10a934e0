/*
 * A one-shot map step that points the map target at a world position with a localized label.
 * Completion is saved only when the target UI calls HighlightComplete back, and the next map
 * evaluation then passes to the children.
 */
using UnityEngine;
using I2.Loc;

public class MapActivityHighlightLocation : MapActivity
{
	public Transform positionToTarget;

	public string locationName;
	
	public float xOffSet;
	public float yOffset;

	public float delay = .5f;

	#region implemented abstract members of MapActivity

	public override void EvaluateStatus ()
	{
		if (!IsCompleted ())
		{
			MapMasterControl.instance.chapterSequence.RegisterAutoActivity(this);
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

		string nameToUse = ScriptLocalization.Get("Map/Highlight/" + locationName);

		// The offsets move only x and y: a target at (10, 5, 0) with xOffSet 1 and yOffset -2 is
		// marked at (11, 3, 0).
		UIMapTarget.instance.Activate(positionToTarget.position + new Vector3(xOffSet, yOffset, 0), nameToUse, HighlightComplete, delay);
	}

	void HighlightComplete()
	{
		SaveControl.instance.SetMapActivityComplete(this, true, true);
		
		MapMasterControl.instance.chapterSequence.EvaluateMap();
	}

	public override bool IsCompleted ()
	{
		return SaveControl.instance.GetMapActivityComplete (this);
	}
	#endregion
	
}
