/*
 * Objective completed once TutorialControl reports the tutorial finished, registering level
 * activities at that point; its name is the custom one or a localised default.
 */
using I2.Loc;
using UnityEngine;

public class MissionObjectiveTutorial : MissionObjective
{
	public override bool CheckIsCompleted()
	{
		if (TutorialControl.instance.GetTutorialCompleted())
		{
			RegisterTurnCompleteLevelActivities();
			return (true);
		}
		return (false);
	}

	public override string GetUIMissionName()
	{
		if (hasCustomMissionObjectiveName)
		{
			return (base.GetUIMissionName());
		}
		else
		{
			return (ScriptLocalization.ObjectiveName.LearnTheBasics); // localised
		}
	}

}
