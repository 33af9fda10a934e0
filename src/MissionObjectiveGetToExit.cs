using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Mission Objective: Get all players to exit. Unless surviveForTurns is set, then exit points are unlocked after the number of turns has passed.
/// </summary>
public class MissionObjectiveGetToExit : MissionObjective {
	/// <summary>
	/// Read together with RoundComplete, which skips round 1: with 2, turnCounter reaches 2 at the
	/// end of round 3.
	/// </summary>
	public int surviveForTurns; // -1 for exit points are always unlocked, 1 for round 2, > 1 for round (x + 1) {1 is first round}
	public bool playerKilledMeansFailure = true;
	
	private int turnCounter = 0; // The game's current turn counter.
	private bool exitsUnlocked = false; // true when the exits are unlocked.
	private bool hasPlayerBeenKilled = false;
	private List<PlayerStateControl> allPlayers; // List of all playerstatecontrol characters who will at some point exit the scene
	private List<PlayerStateControl> exitedPlayers; // List of all player stateControl characters who have exited the scene;

	public override void Init() {
		base.Init();
		allPlayers = MasterControl.instance.GetActivePlayerControllers();
		exitedPlayers = new List<PlayerStateControl>();
	}
	
	/// <summary>
	/// Gets mission name UI text.
	/// </summary>
	/// <returns>The complete text.</returns>
	public override string GetUIMissionName() {
		if(hasCustomMissionObjectiveName) { return base.GetUIMissionName(); }
		if(surviveForTurns == 1) {
			return I2.Loc.ScriptLocalization.ObjectiveName.EscapeAfter1Round;
		}
		else if(surviveForTurns == -1) {
			return I2.Loc.ScriptLocalization.ObjectiveName.Escape;
		}
		else {
			return I2.Loc.ScriptLocalization.ObjectiveName.EscapeAfterMultipleRounds.Replace("#", surviveForTurns.ToString());
		}
	}
	
	public override string GetUIMissionProgress() {
		// Already unlocked or unlocked immediately.
		if((this.exitsUnlocked == true) || (surviveForTurns == -1)) {
			return I2.Loc.ScriptLocalization.ObjectiveProgress.GetToTheExit;
		}
		// Reaches zero when turnCounter equals surviveForTurns; turnCounter keeps rising after
		// that, but exitsUnlocked is set by then, so the first branch answers.
		int turnsUntilComplete = surviveForTurns - turnCounter;
		if(turnsUntilComplete == 0) {
			return I2.Loc.ScriptLocalization.ObjectiveProgress.ExitUnlocked;
		}
		else if(turnsUntilComplete == 1) {
			return I2.Loc.ScriptLocalization.ObjectiveProgress.ExitUnlocksInOneRound;
		}
		else {
			return I2.Loc.ScriptLocalization.ObjectiveProgress.ExitUnlocksInSomeRounds.Replace("#", turnsUntilComplete.ToString());
		}
	}

	public override string GetUIStatusUpdate() {
		return GetUIMissionProgress();
	}
	
	public override void PlayerExited(CharacterStateControl characterExited) {
		if(characterExited is PlayerStateControl) {
			PlayerStateControl psc = characterExited as PlayerStateControl;
			// Duplicates are ignored so a repeated exit event is not counted twice.
			if(!exitedPlayers.Contains(psc)) { exitedPlayers.Add(psc); }
		}
	}

	private bool AllPlayersExited() {
		bool allExited = exitedPlayers != null && exitedPlayers.Count > 0;
		foreach(PlayerStateControl ps in allPlayers) {
			// When deaths are allowed, dead players are not required to exit; when they are not
			// allowed, every listed player must exit.
			if(playerKilledMeansFailure || ps.IsAlive()) {
				if(exitedPlayers != null && !exitedPlayers.Contains(ps)) {
					allExited = false;
					break;
				}
			}
		}
		return allExited;
	}
	
	public override bool CheckIsCompleted() {
		// The player list is refetched if it was empty at Init.
		if(allPlayers == null || allPlayers.Count == 0) { allPlayers = MasterControl.instance.GetActivePlayerControllers(); }

		if(playerKilledMeansFailure && hasPlayerBeenKilled) {
			return false; // A player has been killed! Objective failed!
		}
		// This gate uses the round count directly, while the exit unlock in RoundComplete uses
		// turnCounter, so the two thresholds are not the same.
		if((surviveForTurns > 0) && (MasterControl.instance.roundCount < this.surviveForTurns)) {
			return false; // Exits are unlocked on objective initialized round (+/-1).
		}
		bool allExited = AllPlayersExited();
		if(allExited) {
			RegisterTurnCompleteLevelActivities(); // Automatically call the turn complete module.
		}
		return allExited;
	}
	
	public override void RoundComplete() {
		// Round 1 never advances the counter; a setting of -1 means the exits were never locked.
		if((this.surviveForTurns != -1) && (MasterControl.instance.roundCount > 1)) {
			turnCounter++;
			if(turnCounter >= surviveForTurns) {
				if(exitsUnlocked == false) {
					exitsUnlocked = true;
					UnlockExitPoints();				
				}
			}
		}

	}
	
	public override bool CheckIsFailed() {
		return (playerKilledMeansFailure && hasPlayerBeenKilled);
	}
	
	public override void CharacterKilled(CharacterStateControl characterStateControl) {
		if(characterStateControl is PlayerStateControl) {
			hasPlayerBeenKilled = true;
		}
	}
	
	public override void CharacterRevived(CharacterStateControl characterStateControl) {
		if(characterStateControl is PlayerStateControl) {
			// A revive clears the flag only if no other player is still dead.
			hasPlayerBeenKilled = false;
			foreach(PlayerStateControl ps in allPlayers) {
				if(ps != characterStateControl && MasterControl.instance.charactersKilled.Contains(ps)) { hasPlayerBeenKilled = true; }
			}
		}
	}

	public override void AddedAsNewPrimary() {
		base.AddedAsNewPrimary();
		allPlayers = MasterControl.instance.GetActivePlayerControllers();
	}
}
