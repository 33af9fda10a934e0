using UnityEngine;

/// <summary>
/// Mission Objective: Get All Players to Exit with an item (or items).
/// </summary>
public class MissionObjectiveGetToExitWithItem : MissionObjective {
	public int numberItemsRequired; // total number of items required
	public PickupControl.PickupType typeofItem; // type of item
	
	private int numberItemsPickedUp = 0; // number of items picked up so far

	private bool hasPlayerBeenKilled = false;
	private bool exitsUnlocked = false; // true when exits are unlocked
	
	/// <summary>
	/// Picked up an item.
	/// </summary>
	/// <param name="pickupType">Pickup type.</param>
	public override void PickedUpItem(PickupControl.PickupType pickupType) {
		if(pickupType == typeofItem) {
			// Counted even after the exits open, so progress text can go negative only before the
			// unlock; after it, GetToTheExit is shown instead.
			++numberItemsPickedUp;
			if(exitsUnlocked == false) {
				if(numberItemsPickedUp >= numberItemsRequired) {
					// Exits are now unlocked!
					exitsUnlocked = true;
					UnlockExitPoints();
				}
			}
			// The pop-up shows only while items are still needed; the unlock itself has no pop-up
			// here.
			if(isPrimaryObjective) {
				if(exitsUnlocked == false) {
					UISpecialInfo.instance.ActivateThenHideAtEndOfFrame(GetUIStatusUpdate(), popUpMessageDisplayTime, UISpecialInfo.Position.Bottom);
				}
			}
		} // else Picked up a different item!
	}
	
	public override string GetUIMissionName () {
		if(hasCustomMissionObjectiveName) { return base.GetUIMissionName(); }
		// Exactly 1, or 0 and less, uses the single-item wording.
		if(numberItemsRequired > 1) {
			return I2.Loc.ScriptLocalization.ObjectiveName.CollectMultipleItemsToEscape
				.Replace("#", numberItemsRequired.ToString()).Replace("<Items>", PickupControl.GetPrettyNameForPickup(typeofItem, numberItemsRequired));
		}
		else {
			return I2.Loc.ScriptLocalization.ObjectiveName.CollectSingleItemToEscape.Replace("<Item>", PickupControl.GetPrettyNameForPickup(typeofItem, numberItemsRequired));
		}
	}
	
	public override string GetUIMissionProgress () {
		if(exitsUnlocked == true) {
			return I2.Loc.ScriptLocalization.ObjectiveProgress.GetToTheExit;
		}

		int numMore = numberItemsRequired - numberItemsPickedUp;
		return I2.Loc.ScriptLocalization.ObjectiveProgress.NumMoreRequired.Replace("#", numMore.ToString());
	}
	
	public override string GetUIStatusUpdate () {
		
		// Stays empty when the exits are locked but no items remain, which only happens with
		// numberItemsRequired of zero or less.
		string updateMessage = "";
		if(exitsUnlocked == false) {
			
			int numberItemsRemaining = numberItemsRequired - numberItemsPickedUp;
			if(numberItemsRemaining > 1) {
				return I2.Loc.ScriptLocalization.ObjectiveProgress.MultipleItemsRequired
					.Replace("#", numberItemsRemaining.ToString()).Replace("<Items>", PickupControl.GetPrettyNameForPickup(typeofItem, numberItemsRemaining));
			}
			else if(numberItemsRemaining > 0) {
				return I2.Loc.ScriptLocalization.ObjectiveProgress.OneItemRequired.Replace("<Item>", PickupControl.GetPrettyNameForPickup(typeofItem, numberItemsRemaining));
			}
		}
		else {
			updateMessage = I2.Loc.ScriptLocalization.ObjectiveProgress.GetToTheExit;
		}
		
		return updateMessage;
	}

	public override bool CheckIsCompleted() {
		if(hasPlayerBeenKilled) { return false; } // Having a player killed in this objective means failure.

		bool allExited = true;

		// Items are checked before exits, so all players leaving early does not complete the
		// objective.
		if(numberItemsPickedUp < numberItemsRequired) {
			return false; // Not enough items in order to complete this objective!
		}

		// GetPlayers
		for(int i=0; i<MasterControl.instance.characterTurnList.Count; ++i) {
			if(MasterControl.instance.characterTurnList[i] is PlayerStateControl) {
				if(MasterControl.instance.characterTurnList[i].state != CharacterStateControl.State.Exited) {
					allExited = false;
					break;
				}
			}
		}

		if(allExited) {
			RegisterTurnCompleteLevelActivities(); // Automatically call the turn complete module.	
		}
		
		return allExited;
	}
	
	public override bool CheckIsFailed() {
		if(hasPlayerBeenKilled == true) { 
			return true; 
		}	
		
		return false;
	}
	
	/// <summary>
	/// No revive handler here: once a player dies this objective stays failed.
	/// </summary>
	public override void CharacterKilled(CharacterStateControl characterStateControl) {
		if(characterStateControl is PlayerStateControl) {
			hasPlayerBeenKilled = true;
		}
	}
}
