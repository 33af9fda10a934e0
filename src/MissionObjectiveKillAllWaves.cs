/*
 * Reports completion by reading the completion flag of the current level's wave-based enemy
 * manager, which Init caches, so Init must run before CheckIsCompleted.
 */
using UnityEngine;

/// <summary>
/// Mission Objective: Kill all enemies in all waves.
/// </summary>
public class MissionObjectiveKillAllWaves : MissionObjective {
	private LevelControlManageEnemiesWaves manageEnemiesWaves;

	public override void Init() {
		base.Init();
		if (!(MasterControl.instance.currLevelControl.levelControlManageEnemies is LevelControlManageEnemiesWaves)) {
			Debug.LogError("This Objective expects a LevelControlManageEnemiesWaves component!");
			return;
		}
		
		// The cast cannot fail here because the type check above returns early for any other
		// manager type.
		manageEnemiesWaves = (LevelControlManageEnemiesWaves ) MasterControl.instance.currLevelControl.levelControlManageEnemies;
	}
	
	public override string GetUIMissionName() {
		if(hasCustomMissionObjectiveName) { return base.GetUIMissionName(); }
		return I2.Loc.ScriptLocalization.ObjectiveName.DefeatAllEnemies;
	}
	
	public override bool CheckIsCompleted() {
		return manageEnemiesWaves.complete;
	}
		
	public override string GetUIStatusUpdate() {
		// The status update repeats the mission name because this objective keeps no counter of
		// its own.
		return GetUIMissionName();
	}
}
