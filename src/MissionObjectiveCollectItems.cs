/*
 * Counts pickups of one type and, on reaching numberItems, calls OnCompleted and queues the
 * follow-up activities. While primary, it shows a remaining-count popup after each matching
 * pickup. It also marks pickups of that type at the start of every player turn.
 */
using UnityEngine;
using I2.Loc;

#pragma warning disable 0219
#pragma warning restore 0219

public class MissionObjectiveCollectItems : MissionObjective {

	// in-game references - override these
	public int numberItems;

	[Space(10)]
	[Header("Note this should never be EvilGem!")]
	public PickupControl.PickupType typeofItem;

	[Space(10)]
	int currentCount;

    public override void Init() {
        base.Init();
        // Only logs a warning; the objective still runs with EvilGem.
        if (typeofItem == PickupControl.PickupType.EvilGem) {
            Debug.LogWarning("!!! MissionObjectiveCollectItems has type EVILGEM. This should not be (because of how gems work now). You should swap this objective with something else!");
        }
    }

    public override bool CheckIsCompleted() {
        bool isDone = currentCount >= numberItems;

        if(isDone) {
			RegisterTurnCompleteLevelActivities();
        }

        return isDone;
    }

    public override string GetUIMissionName()
    {
		if(hasCustomMissionObjectiveName) {
			return base.GetUIMissionName();
		}

		// Plural text for more than one item, singular otherwise; '#' is replaced by the count.
		if (numberItems > 1) {
			return ScriptLocalization.ObjectiveName.CollectMultipleItems.Replace("#", numberItems.ToString()).Replace("<Items>", PickupControl.GetPrettyNameForPickup(typeofItem, numberItems));
        }
		return ScriptLocalization.ObjectiveName.CollectSingleItem.Replace("<Item>", PickupControl.GetPrettyNameForPickup(typeofItem, numberItems));
    }

    public override string GetUIMissionProgress()
    {
        // Remaining equals target minus collected: with 5 needed and 2 picked up, it shows 3.
        int numRemain = numberItems - currentCount;
        return I2.Loc.ScriptLocalization.ObjectiveProgress.NumMoreRequired.Replace("#", numRemain.ToString());
    }

    public override void PickedUpItem(PickupControl.PickupType pickupType) {
        // When coins are the target, medium and large coins count as plain coins, and each adds 1
        // regardless of size.
        if (typeofItem == PickupControl.PickupType.Coin) {
            if (pickupType == PickupControl.PickupType.Coin_Med || pickupType == PickupControl.PickupType.Coin_Large) {
                pickupType = PickupControl.PickupType.Coin;
            }
        }
        if (pickupType == typeofItem) {
            currentCount++;
			NotifyProgress();
        }

        // Checked on every pickup, matching or not; OnCompleted's own guard stops its work from
        // repeating.
        if(CheckIsCompleted()) {
        	OnCompleted();
        }
        
    }

	void NotifyProgress() {

		// No popup for the final pickup, since nothing remains to report.
		if(isPrimaryObjective && (numberItems - currentCount) > 0) {
			UISpecialInfo.instance.ActivateThenHideAtEndOfFrame(this.GetUIStatusUpdate(), popUpMessageDisplayTime, UISpecialInfo.Position.Bottom);
		}

	}

    public override string GetUIStatusUpdate() {
        var numRemain = numberItems - currentCount;
        // Returns empty once nothing remains, including when more than the target was collected.
        if (numRemain > 1) {
			return ScriptLocalization.ObjectiveProgress.MultipleItemsRequired.Replace("#", numRemain.ToString()).Replace("<Items>", PickupControl.GetPrettyNameForPickup(typeofItem, numRemain));
        }
        else if (numRemain == 1) {
            return ScriptLocalization.ObjectiveProgress.OneItemRequired.Replace("<Item>", PickupControl.GetPrettyNameForPickup(typeofItem, numRemain));
        }
        return "";
    }


	public override void CharacterTurnBegins (CharacterStateControl character) {
		if(isPrimaryObjective) {
			if(character is PlayerStateControl) {
				// show 'get the gem'
				PickupControl.instance.ShowMissionObjectiveOverPickupType(typeofItem);
			}
		}
	}


}
