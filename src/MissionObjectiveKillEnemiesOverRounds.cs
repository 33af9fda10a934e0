using UnityEngine;

/// <summary>
/// Mission Objective: Kill a specific number of enemies over rounds.
/// </summary>
public class MissionObjectiveKillEnemiesOverRounds : MissionObjective {
	
}
