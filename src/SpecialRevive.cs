/*
 * Brings back the first killed player character. IsReady and GetReadyStatus both require base
 * readiness and a PlayerStateControl in charactersKilled, and GetReadyStatus reports NoTarget when
 * there is none. Activation takes the first such entry, waits 1 s and asks the field for a player
 * cell. Only if a cell is found does it pay the cost, remove the entry, destroy the old model and
 * controller, and create a new player of the same type on that cell. With no target or no cell it
 * logs a message and ends without cost.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpecialRevive : SpecialPower {

	public TriggerStandard activateFX;

	//-------------------------------------------------------------

	public override string GetPowerName() {
		return I2.Loc.ScriptLocalization.Power_Name.Revive;
	}
	public override string GetDescription() {
		return I2.Loc.ScriptLocalization.Power_Desc.Revive;
	}

	//-------------------------------------------------------------------


	public override bool IsReady() {
		if(base.IsReady()) {
			// IsReady, GetReadyStatus and activation all scan the list in order and use the first
			// PlayerStateControl entry.
			for (int i = 0; i < MasterControl.instance.charactersKilled.Count; i++) {
				if(MasterControl.instance.charactersKilled[i] is PlayerStateControl) {
					return true;
				}
			}
		}
		return false;
	}

	public override void GetReadyStatus(out SpecialPower.ReadyStatusInfo statusInfo) {
		ReadyStatusInfo readyInfo = new ReadyStatusInfo();

		// When the base check fails, its status is passed through, so base reasons take precedence
		// over NoTarget.
		if(!base.IsReady()) {
			base.GetReadyStatus(out readyInfo);
			statusInfo = readyInfo;
			return;
		}

		for (int i = 0; i < MasterControl.instance.charactersKilled.Count; i++) {
			if(MasterControl.instance.charactersKilled[i] is PlayerStateControl) {
				readyInfo.status = ReadyStatus.Ready;
				statusInfo = readyInfo;
				return;
			}
		}

		readyInfo.status = ReadyStatus.NoTarget;
		statusInfo = readyInfo;
	}
	

	//-------------------------------------------------------------------

	public override IEnumerator CharacterPowerActivated() {
		PlayerStateControl reviveTarget = null;
		for (int i = 0; i < MasterControl.instance.charactersKilled.Count; i++) {
			if(MasterControl.instance.charactersKilled[i] is PlayerStateControl) {
				reviveTarget = MasterControl.instance.charactersKilled[i] as PlayerStateControl;
				break;
			}
		}

		if(reviveTarget!=null) {

			yield return new WaitForSeconds(1f);

			FieldElement placeOnThisElement = GameField.instance.FindFieldElementForPlayer();
			if(placeOnThisElement) {

				PayCost();
				if(activateFX) {
					activateFX.transform.position = placeOnThisElement.transform.position;
					activateFX.Activate();
				}

				// The type is read and the entry removed before the old objects are destroyed.
				PlayerType revivePlayerType = reviveTarget.playerType;
				MasterControl.instance.charactersKilled.Remove(reviveTarget);

				Destroy(reviveTarget.characterModelRef.gameObject);
				Destroy(reviveTarget.gameObject);

				// A new controller is built from the saved type, and Init places it on the chosen
				// cell.
				PlayerStateControl reviveCharState = LevelControl.InstantiatePlayer(revivePlayerType, MasterControl.instance.currLevelControl.isARDemoLevel);

					if(reviveCharState) {
						reviveCharState.Init(placeOnThisElement);
					}

				yield return new WaitForSeconds(1f);
			} else {
				UnityEngine.Debug.Log("Revive: couldn't find a vacant position for the player");
			}
		} else {
			UnityEngine.Debug.Log(">>> Found no KO'd player.");
		}
		
		yield return null;
	}

}
