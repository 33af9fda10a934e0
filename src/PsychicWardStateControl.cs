/*
 * A destructible ward that places a psychic-ward effector on each field element from the radius-1
 * custom grid around its own element. On death it destroys those effectors and plays the killed
 * effect. On the first death call only, it deals splashDamage to OUTSIDER characters in that same
 * area. Then it spawns pickups and runs the base death with no special death type.
 */
using System.Collections.Generic;
using UnityEngine;

public class PsychicWardStateControl : DestructibleBarrierStateControl {
	/// <summary>
	/// Rebuilt by InitAfterGrid; KillCharacter destroys and clears every entry.
	/// </summary>
	public List<FieldElementEffectorPsychicWard> effectors;
	[HideInInspector]
	public bool suppressAppearFX;

	public override bool IsHostile (CharacterStateControl characterController) {
		// Only a player facing a ward that is not enemyOwned is non-hostile; every other
		// character, and a player facing an enemy-owned ward, counts as hostile.
		if (characterController is PlayerStateControl && !enemyOwned) {
			return false;
		}
		return true;
	}

	public override void Init (FieldElement spawnFieldElement) {
		base.Init (spawnFieldElement);
		// Init runs the grid setup immediately, so effectors exist as soon as the ward spawns.
		InitAfterGrid ();
	}

	public override void InitAfterGrid () {
		effectors = new List<FieldElementEffectorPsychicWard>();
		
		List<FieldElement> elements = GameField.instance.GetCustomGridAsList(characterFieldElement, 1);
		for (int i = 0; i < elements.Count; i++) {
			FieldElementEffectorPsychicWard newEffector = FieldElementEffectorPsychicWard.GetPsychicWardEffector();
			newEffector.transform.position = elements[i].transform.position;
			newEffector.Init(elements[i]);
			// Each effector is linked back to this ward's model so the effector knows its source.
			newEffector.RegisterParentWard(characterModelRef as PsychicWard);
			elements[i].RegisterFieldElementEffector(newEffector);
			
			effectors.Add (newEffector);
		}
	}

	public override void KillCharacter (MonoBehaviour killerIfKnown, Vector3 positionOfKiller, SpecialDeathType specialDeathType, bool informCharacterModel = true) {
		

		foreach (FieldElementEffectorPsychicWard effector in effectors) {
			effector.CleanupAndDestroy ();
		}
		effectors.Clear ();

		killedFX.transform.position = characterModelRef.transform.position;
		killedFX.Activate ();

		// The flag keeps a repeated kill call from applying splash damage twice.
		if (!volumeDamageCalculated) {
			volumeDamageCalculated = true;
			List<FieldElement> elements = GameField.instance.GetCustomGridAsList (characterFieldElement, 1);
			for (int i = 0; i < elements.Count; i++) {
				if (elements [i] != null) {
					FieldElementObject obj = elements [i].GetObject ();
					if (obj is Character) {
						// The ward's own model is skipped even if it appears in the area list.
						if (obj != characterModelRef) {
							Character objCharacter = obj as Character;
							if (objCharacter.characterStateControl.characterRace == CharacterRace.OUTSIDER) {
								StartCoroutine (objCharacter.characterStateControl.ReceiveDamage (this, characterModelRef.transform.position, splashDamage));
							}
						}
					}
				}
			}
		}
		PickupControl.instance.SpawnPickupsEnemyKilled (characterFieldElement);
		// Whatever death type was passed in is replaced with SpecialDeathType.None.
		base.KillCharacter (killerIfKnown, positionOfKiller, SpecialDeathType.None, informCharacterModel);
	}

	public void StaticSpawnedOnGrid() {
		suppressAppearFX = true;
	}

}
