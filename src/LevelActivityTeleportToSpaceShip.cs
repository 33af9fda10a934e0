/*
 * Ends a level by despawning all collectibles, running each active player to one of four marked
 * positions, and then beaming them out with the custom render trigger active. Players start half a
 * second apart, and the sequence waits until the shared callback has counted every arrival.
 */
using System.Collections;
using UnityEngine;

public class LevelActivityTeleportToSpaceShip : LevelActivity {
	public Transform position0;
	public Transform position1;
	public Transform position2;
	public Transform position3;

	public override IEnumerator StartActivity() {
		bool despawnComplete = false;
		CollectibleControl.instance.DespawnAllCollectibles(() => { despawnComplete = true; });
		while(!despawnComplete) {
			yield return null;
		}
		System.Collections.Generic.List<PlayerStateControl> players = MasterControl.instance.GetActivePlayerControllers();

		int numPlayersFinishedRun = 0;
		System.Action finishedRunDelegate = () => { numPlayersFinishedRun++; };

		System.Collections.Generic.List<Transform> runPositions = new System.Collections.Generic.List<Transform>();
		runPositions.AddRange(new Transform[] { this.position0, this.position1, this.position2, this.position3 });

		for(int i = 0; i < players.Count; i++) {
			// Each player takes the remaining position farthest from where it stands, and that
			// position is removed, so no two players share a target.
			Vector3 destinationPosition = GetFurthestPositionFromTransformsAndRemove(runPositions, players[i].characterModelRef.transform.position);
			(players[i].characterModelRef as Player).MoveToPositionForCutscene(destinationPosition, finishedRunDelegate);
			yield return new WaitForSeconds(0.5f);
		}
		while(numPlayersFinishedRun < players.Count) {
			yield return null;
		}
		yield return new WaitForSeconds(0.5f);
		EnvironmentControl.instance.levelRender.customTrigger.Activate();
		for(int i = 0; i < players.Count; i++) {
			TriggerStandard beamFX = EnvironmentControl.instance.GetBeamDownFX();
			beamFX.gameObject.transform.position = players[i].characterModelRef.transform.position;
			beamFX.Activate();
		}
		yield return new WaitForSeconds(0.1f);
		for(int i = 0; i < players.Count; i++) {
			players[i].characterModelRef.gameObject.SetActive(false);
		}
		yield return new WaitForSeconds(1.5f);
		EnvironmentControl.instance.levelRender.customTrigger.Deactivate();
		yield return new WaitForSeconds(2f);
		Debug.Log("Complete");
	}

	private Vector3 GetFurthestPositionFromTransformsAndRemove(System.Collections.Generic.List<Transform> runpositions, Vector3 playerPosition) {
		// Squared distances keep the ordering without a square root; starting from float.MinValue
		// lets the first candidate win, e.g. distances 4, 25, 9 pick index 1, and ties keep the
		// earlier index because the test is strict.
		float max = float.MinValue;
		int index = 0;
		for(int i = 0; i < runpositions.Count; i++) {
			float distance = (playerPosition - runpositions[i].position).sqrMagnitude;
			if(distance > max) {
				max = distance;
				index = i;
			}
		}
		Vector3 a = runpositions[index].position;
		runpositions.RemoveAt(index);
		return a;
	}
}
