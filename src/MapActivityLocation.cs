/*
 * Base for map activities tied to a map location and its connecting lines. Evaluation does nothing
 * while the activity is locked. An incomplete activity registers itself at its location and turns
 * on its lines, unless a non-priority activity already occupies the location. A completed one
 * turns its lines off, marks the location visited and then evaluates its children, so later
 * activities appear only once this one is done.
 */
using UnityEngine;

public abstract class MapActivityLocation : MapActivity
{
	public MapLocation mapLocation;
	public MapLineTrigger[] mapLines;

	public enum ActivityIconType
	{
		None,
		Level,
		TalentTerminal,
		BroadcastTower,
		JusticeStation,
		Armoury,
		MissionGeneric,
		MissionRose,
		MissionWolf,
		MissionDoc,
		MissionSeven,
		Refinery,
		MissionRoseWolf,
		MissionRoseDoc,
		MissionRoseSeven,
		MissionWolfDoc,
		MissionWolfSeven,
		MissionDocSeven,
		MissionGroup,
		MissionRoseWolfDoc,
		MissionRoseWolfSeven,
		MissionRoseDocSeven,
		MissionWolfDocSeven,
		MissionServitorRoseWolf,
		MissionServitor,
		MissionServitorRoseWolfDoc
	}

	public abstract ActivityIconType activityIconType {get;}

	/// <summary>
	/// An occupied location blocks activation unless this activity is a priority mission.
	/// </summary>
	bool CheckIfCanActivate()
	{
		if (mapLocation.locationOccupied && !priorityMission)
		{
			return false;
		}
		return true;
	}

	public virtual void SetupMissionAsActiveLocation()
	{
		mapLocation.RegisterMissionAtLocation(this);
		for (int i = 0; i < mapLines.Length; ++i)
		{
			// Only inactive lines are activated, so lines already on are not activated again.
			if (!mapLines[i].isActivated)
			{
				mapLines[i].Activate();
			}
		}
	}

	public override void LaunchActivity ()
	{
		base.LaunchActivity ();
		
		
		// Launching takes gamepad focus from the map icon picker; ReturnGamepadFocus gives it
		// back.
		UITransitionMapIconPickerGamepad.instance.LoseGamepadFocus();
		
		
	}

	// When the activity's screen closes, the icon picker gets the pad back if it held it.
	protected void ReturnGamepadFocus()
	{
		if (UITransitionMapIconPickerGamepad.instance.isActivated)
		{
			UITransitionMapIconPickerGamepad.instance.TakeGamepadFocus();
		}
	}

	public override void EvaluateStatus ()
	{
		if (!isLocked)
		{
			if (!IsCompleted ())
			{
				if (CheckIfCanActivate ())
				{
					SetupMissionAsActiveLocation ();
				}
			}
			else
			{
				for (int i = 0; i < mapLines.Length; ++i)
				{
					if (mapLines [i].isActivated)
					{
						mapLines [i].Deactivate ();	
					}
				}
				mapLocation.locationVisited = true;
				for (int i = 0; i < childActivities.Count; ++i)
				{
					childActivities [i].EvaluateStatus ();
				}
			}
		}
	}
}
