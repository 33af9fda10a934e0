using UnityEngine;

/// <summary>
/// Mission Objective: A player must escape from a level where each player can only escape as the player becomes available.
/// </summary>
public class MissionObjectiveEscapeSequence : MissionObjective {
	public int[] exitsOpenOnRounds; // The round at each the player can escape.

	private bool exitsUnlocked = false; // true when exits are unlocked.

	private ExitPoint exit; // The exit for the level.
	private int numPlayersInLevel; // the number of players
	private int numPlayersExited; // the number of players that escaped so far

	public override void Init() {
		base.Init();
		if(MasterControl.instance.currLevelControl) {
			exit = GameField.instance.GetFirstExitInLevel();
			numPlayersInLevel = MasterControl.instance.currLevelControl.partyMaxSize;
			numPlayersExited = 0;
		}
	}
	
	public override void RoundComplete() {
		exitsUnlocked = false;
		// An exit is open only on a round listed exactly; every other round relocks it, so with
		// {3, 5} it opens on rounds 3 and 5 alone.
		for(int i = 0; i < exitsOpenOnRounds.Length; ++i) {
			if(MasterControl.instance.roundCount == exitsOpenOnRounds[i]) {
				exitsUnlocked = true;
				exit.Unlock("");
			}
		}
		if(exitsUnlocked == false) {
			exit.Lock();
		}			
	}
	
	public override void PlayerExited(CharacterStateControl characterExited) {
		base.PlayerExited(characterExited);
		// Each exit opening admits one player: the exit relocks as soon as anyone leaves.
		exitsUnlocked = false;
		exit.Lock();
		
		++numPlayersExited;
	}
	
	public override bool CheckIsCompleted() {
		return (numPlayersExited >= numPlayersInLevel);
	}

	public override bool CheckIsFailed() {
		if(numPlayersExited >= numPlayersInLevel) {
			return false; // all players exited!
		}
		
		// Counts the listed rounds already passed, which assumes the array is sorted ascending.
		int numberOfExitsElapsed = 0;
		for(int i = 0; i < exitsOpenOnRounds.Length; ++i) {
			if(MasterControl.instance.roundCount <= exitsOpenOnRounds[i]) {
				break;
			}
			numberOfExitsElapsed++;
		}
		
		// Example: rounds {2, 4, 6} at round 5 leave one opening for two remaining players, so the
		// mission fails.
		if(exitsOpenOnRounds.Length - numberOfExitsElapsed < numPlayersInLevel - numPlayersExited) {
			return true; // when there are remaining players, but not enough exit turns available.
		}
		
		return false;
	}
}
