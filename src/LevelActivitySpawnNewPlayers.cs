/*
 * Creates the configured players on the first Update, and later, when the activity runs, places
 * each one on a field element and shows it with a beam-down effect, with optional conversations
 * before and after. StartActivity relies on Update having run first, since playersSpawned is only
 * created there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelActivitySpawnNewPlayers : LevelActivityOnTurn {

	public PlayerType[] playersToSpawn;
	public string preSpawnConversation;
	public string postSpawnConversation;
	public string spawnAtTag;
	private List<PlayerStateControl> playersSpawned;
	private bool hasInit = false;

	private void Update() {
		if(!hasInit) {
			this.hasInit = true;
			this.playersSpawned = new List<PlayerStateControl>();
			foreach(PlayerType p in playersToSpawn) {
				// Players are created here, but StartActivity later activates each GameObject and
				// calls Init with its field element, so setup finishes only once a spot is found.
				PlayerStateControl player = LevelControl.InstantiatePlayer(p, MasterControl.instance.currLevelControl.isARDemoLevel);
				if(player) {
					playersSpawned.Add(player);
				}
			}
		}
	}

	public override IEnumerator StartActivity() {
		if(!string.IsNullOrEmpty(preSpawnConversation)) {
			bool dialogueComplete = false;
			System.Action a = () => { dialogueComplete = true; };
			if(!string.IsNullOrEmpty(this.preSpawnConversation)) {
				DialogueController2.instance.LoadDialogue(this.preSpawnConversation, a, null);
				while(!dialogueComplete) {
					yield return null;
				}
			}

			yield return new WaitForSeconds(1.5f);
		}
		for(int i = 0; i < playersSpawned.Count; i++) {
			// A tagged element found with the true argument is used first; if none is, but a
			// tagged element exists with false, any element suitable for a pickup is taken
			// instead, and with no tagged element at all this player is skipped with an error.
			FieldElement fe = GameField.instance.FindFieldElementWithTag(spawnAtTag, true);
			if(!fe) {
				if(GameField.instance.FindFieldElementWithTag(spawnAtTag, false) != null) {
					Debug.Log("looking for an empty field element nearby to a tagged fe");
					fe = GameField.instance.FindFieldElementForPickup();
				} else {
					Debug.LogError("!!! no fieldelement found with tag: " + spawnAtTag);
				}
			}
			if(fe) {
				playersSpawned[i].gameObject.SetActive(true);
				playersSpawned[i].Init(fe);
				playersSpawned[i].preSpawned = true;
				playersSpawned[i].characterModelRef.gameObject.SetActive(true);
				TriggerStandard beamDownTrigger = EnvironmentControl.instance.GetBeamDownFX();
				if(beamDownTrigger) {
					beamDownTrigger.transform.position = fe.GetLocator().transform.position;
					beamDownTrigger.Activate();
					// The extra frame wait only happens when an effect was available; every
					// iteration still waits 0.7 seconds before the next player.
					yield return new WaitForEndOfFrame();
				}
			} else {
				Debug.LogWarning("LevelActivitySpawnNewPlayers -- couldn't find a place to spawn a new player.");
			}
			yield return new WaitForSeconds(0.7f);
		}
		if(!string.IsNullOrEmpty(postSpawnConversation)) {
			yield return new WaitForSeconds(1.5f);
			bool dialogueComplete = false;
			System.Action a = () => { dialogueComplete = true; };
			if(!string.IsNullOrEmpty(this.postSpawnConversation)) {
				DialogueController2.instance.LoadDialogue(this.postSpawnConversation, a, null);
				while(!dialogueComplete) {
					yield return null;
				}
			}
		}
		yield return null;
	}
}
