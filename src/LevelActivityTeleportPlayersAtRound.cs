/*
 * Adds players mid-level by a round schedule: activation fires when any entry's round equals the
 * current round count, and each run spawns every entry whose round has been reached and that has
 * not spawned yet. Each new player gets a field element, a beam-down effect, a one-second
 * activation of the level's custom trigger and its own conversation.
 */
using System;
using System.Collections;
using UnityEngine;

public class LevelActivityTeleportPlayersAtRound : LevelActivity {

	[Serializable]
	public class TeleportPlayers {
		public int roundNumber;
		public PlayerType playerType;
		public string spawnConvo;
		public bool wasSpawned;
	}

	public TeleportPlayers[] teleportPlayers;

	public override bool CheckMidLevelActivation() {
		for(int i = 0; i < teleportPlayers.Length; i++) {
			// This check uses equality while StartActivity uses at-least: an entry whose round
			// passed without a free element is still spawned later, but only on a round where some
			// entry's round matches exactly.
			if(teleportPlayers[i].roundNumber == MasterControl.instance.roundCount) {
				return true;
			}
		}
		return false;
	}

	public override IEnumerator StartActivity() {
		foreach(TeleportPlayers teleportPlayerData in this.teleportPlayers) {
			if(MasterControl.instance.roundCount >= teleportPlayerData.roundNumber && !teleportPlayerData.wasSpawned) {
				FieldElement fe = GameField.instance.FindFieldElementForPlayer();
				if(fe) {
					teleportPlayerData.wasSpawned = true;
					PlayerStateControl psc = LevelControl.InstantiatePlayer(teleportPlayerData.playerType, MasterControl.instance.currLevelControl.isARDemoLevel);
					psc.Init(fe);
					psc.preSpawned = true;
					psc.characterModelRef.gameObject.SetActive(true);
					TriggerStandard beamDownTrigger = EnvironmentControl.instance.GetBeamDownFX();
					if(beamDownTrigger) {
						beamDownTrigger.transform.position = fe.GetLocator().transform.position;
						beamDownTrigger.Activate();
						yield return new WaitForEndOfFrame();
					}
					if(EnvironmentControl.instance.levelRender.customTrigger) {
						EnvironmentControl.instance.levelRender.customTrigger.Activate();
					}
					yield return new WaitForSeconds(1f);
					if(EnvironmentControl.instance.levelRender.customTrigger) {
						EnvironmentControl.instance.levelRender.customTrigger.Deactivate();
					}
					bool dialogueComplete = false;
					Action a = () => { dialogueComplete = true; };
					DialogueController2.instance.LoadDialogue(teleportPlayerData.spawnConvo, a, null);
					while(!dialogueComplete) {
						yield return null;
					}
				}
			}
		}
	}
}
