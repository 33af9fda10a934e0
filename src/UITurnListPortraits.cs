/*
 * Keeps a row of turn-order portraits in step with MasterControl's character turn list. InitGame
 * records every slot's local position once and frees slot 0, which then becomes the parking spot
 * for portraits that have left the round. InitializeList fills the remaining portraits from the
 * turn list and copies them into portraitsRound. TurnTaken, RemoveCharacter and
 * CharacterAddedToTurnList edit portraitsRound, and SyncPositions then lerps round members into
 * slots 1 onward and every other portrait to slot 0.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UITurnListPortraits : MonoBehaviour
{
	public List<UITurnListPortraitObject> portraits; // 1 more than is displayed on the form
	public List<UITurnListPortraitObject> portraitsRound;
	Vector3[] portraitPositions;
	public Sprite genericPortrait;

	const float lerpTimeSeconds = 0.25f;

	public void InitGame ()
	{
		// Positions are captured before the first portrait is destroyed, so portraitPositions ends
		// up one longer than portraits.
		portraitPositions = new Vector3[portraits.Count];

		for (int i = 0; i < portraitPositions.Length; i++) {
			portraitPositions [i] = portraits [i].transform.localPosition;
		}
			
		Destroy (portraits[0].gameObject);
		portraits.RemoveAt (0);

		InitializeList ();
	}

	public void InitializeList ()
	{
		for (int i = 0; i < portraits.Count; i++) {
			// Portrait i sits at slot i + 1 because slot 0 is reserved for portraits that are out
			// of the round.
			portraits[i].SetPosition (portraitPositions [i + 1], genericPortrait);
		}

		CharacterStateControl currCharStateControl = null;
		int length = MasterControl.instance.characterTurnList.Count;

		float delay = 0f;
		float delayIncrease = 0.1f;
		int currFXSpawnerIndex = 0;
		for (int i = 0; i < length; i++) {
			// The bound is on the turn-list index, not on the filled count. Excluded entries are
			// skipped without using up a portrait, so currFXSpawnerIndex never passes i. Effects
			// start 0.1 s apart: 0, 0.1, 0.2 and so on.
			if (i < portraits.Count) {
				currCharStateControl = MasterControl.instance.characterTurnList [i];
				if (currCharStateControl && !currCharStateControl.excludeFromTurnList) { // don't include stuff like shield unit
					portraits [currFXSpawnerIndex].image.sprite = currCharStateControl.turnPortrait;
					portraits[currFXSpawnerIndex].characterStateControl = currCharStateControl;

					portraits[currFXSpawnerIndex].SpawnFX (delay);
					delay += delayIncrease;
					currFXSpawnerIndex++;
				}
			}
		}

		portraitsRound = new List<UITurnListPortraitObject>(portraits);
	}

	public void RoundComplete ()
	{
		InitializeList ();
	}

	public void InitializeAndSync ()
	{
		InitializeList ();
		SyncPositions ();
	}

	public void TurnTaken ()
	{
		// Walks backwards so that RemoveAt does not skip the entry that slides into the freed
		// index.
		for (int i = portraitsRound.Count - 1; i > -1; i--) {
			if (portraitsRound [i].characterStateControl && portraitsRound [i].characterStateControl.currTurnPhase == CharacterStateControl.TurnPhase.End) {
				portraitsRound.RemoveAt (i);
			}
		}

		SyncPositions ();
	}

	void SyncPositions ()
	{
		for (int i = 0; i < portraits.Count; i++) {
			if (!portraitsRound.Contains (portraits [i])) {
				portraits [i].LerpToPosition (portraitPositions [0], lerpTimeSeconds);
			}
		}

		for (int i = 0; i < portraitsRound.Count; i++) {
			portraitsRound [i].LerpToPosition (portraitPositions [i + 1], lerpTimeSeconds);
		}
	}

	public void RemoveCharacter (CharacterStateControl characterStateControl)
	{
		for (int i = portraitsRound.Count - 1; i > -1; i--) {
			if (portraitsRound [i].characterStateControl == characterStateControl) {
				portraitsRound.RemoveAt (i);
			}
		}

		SyncPositions ();
	}

	public void CharacterAddedToTurnList (CharacterStateControl characterStateControl)
	{
		if (portraitsRound == null || portraitPositions == null) {
			return;
		}

		List<CharacterStateControl> copyList = new List<CharacterStateControl>();
		copyList.Add (characterStateControl);
		for (int i = 0; i < portraitsRound.Count; i++) {
			if (portraitsRound [i].characterStateControl != null) {
				copyList.Add (portraitsRound [i].characterStateControl);
			}
		}

		for (int i = 0; i < portraits.Count; i++) {
			// Each portrait is snapped one slot above its target. SyncPositions below then lerps
			// it to slot i + 1, so the whole row slides down with the added character at the
			// front.
			portraits[i].transform.localPosition = portraitPositions [i];

			if (i < copyList.Count) {
				portraits [i].characterStateControl = copyList [i];
				portraits [i].image.sprite = copyList [i].turnPortrait;
			} else {
				portraits [i].characterStateControl = null;
				portraits [i].image.sprite = genericPortrait;
			}
		}

		portraitsRound = new List<UITurnListPortraitObject>(portraits);
		SyncPositions ();
	}
}
