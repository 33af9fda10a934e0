/*
 * Counts collected tiles of one CollectibleType and completes at targetNumber. The objective name
 * shows once as a popup the first time completion is seen.
 */
using UnityEngine;
using I2.Loc;

#pragma warning disable 0219
#pragma warning restore 0219

public class MissionObjectiveCollectTiles : MissionObjective {

	public CollectibleType targetTiles;
	public int targetNumber;

	int currentNumber;

	bool shownCompleteMessage;

	public override string GetUIMissionName()
	{
		if(hasCustomMissionObjectiveName) {
			return base.GetUIMissionName();
		}

		return I2.Loc.ScriptLocalization.ObjectiveName.PickupMultipleTiles.Replace("#", targetNumber.ToString()).Replace("<Type>", Collectible.GetCollectibleTypeText(targetTiles));
	}
	
	public override string GetUIMissionProgress()
	{
		int numRemain = (targetNumber - currentNumber);
        return I2.Loc.ScriptLocalization.ObjectiveProgress.NumMoreRequired.Replace("#", numRemain.ToString());
    }

	public override bool CheckIsCompleted()
	{
		bool isComplete = currentNumber >= targetNumber;

        if (isComplete) {
            // The popup appears only on the first complete check. Later checks still call
            // RegisterTurnCompleteLevelActivities, whose own guard limits it to one registration.
            if (!shownCompleteMessage) {
                shownCompleteMessage = true;

                string s = GetUIMissionName();
                UISpecialInfo.instance.ActivateThenHideAtEndOfFrame(s, popUpMessageDisplayTime, UISpecialInfo.Position.Bottom);
            }

			RegisterTurnCompleteLevelActivities();
        }

        return isComplete;

	}


	public override void CollectedTile(CollectibleType collectibleType) {
		
		// Other tile types are ignored, but completion is re-checked on every tile.
		if(collectibleType == targetTiles) {
			currentNumber++;
		}

        if(CheckIsCompleted()) {
        	OnCompleted();
        }
        
	}
}
