/*
 * Plays the scripted aftermath of the Kurtz fight in order. An optional first conversation plays,
 * then Kurtz falls into the death animation and a second optional conversation plays. Next a new
 * Elevated enemy teleports onto a random empty tile, a third optional conversation plays, and
 * Kurtz is despawned. Init must be given the Kurtz controller before StartActivity runs, because
 * the coroutine uses it for both the animation and the despawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;


public class LevelActivityKurtzKilledRunsAway : LevelActivity 
{
	public EnemyKurtzStateControl kurtzControl;
	//========== Conversation 
	public string convoFilePreFalldown;
	public string convoFileInitial;
	public string convoFileAfterTestSubject;

	public TriggerStandard mutantTeleportFX;

	public void Init( EnemyKurtzStateControl a_kurtzControl )
	{
		kurtzControl = a_kurtzControl;
	}

	public override IEnumerator StartActivity()
	{
		bool dialogueComplete = false;
		// One callback serves all three conversations, so the shared flag is cleared before each
		// later LoadDialogue; otherwise the previous completion would skip the wait.
		System.Action dialogueEnd = () => { dialogueComplete = true; };

		//========= Kurtz on Floor
		if ( !string.IsNullOrEmpty( convoFilePreFalldown ))
		{
			DialogueController2.instance.LoadDialogue( convoFilePreFalldown, dialogueEnd );
			while ( !dialogueComplete )
				yield return null;
		}

		kurtzControl.characterModelRef.animator.CrossFade( "Death", 0.1f );
		yield return new WaitForSeconds( 1.0f );

		//============== Conversation
		dialogueComplete = false;

		if ( !string.IsNullOrEmpty( convoFileInitial ))
		{
			DialogueController2.instance.LoadDialogue( convoFileInitial, dialogueEnd );
			while ( !dialogueComplete )
				yield return null;
		}


		//============== Spawn the Fleshform as an enemy
		ManageEnemies manageEnemies = MasterControl.instance.currLevelControl.GetComponent<ManageEnemies>();

		FieldElement targetFieldElement = GameField.instance.GetRandomEmptyFieldElement();
		// If the field has no empty tile, no enemy appears and the sequence only waits the fixed 2
		// seconds before moving on.
		if ( targetFieldElement )
		{
			MasterAudio.PlaySoundAndForget("SixTeleport");

			EnemyStateControl newEnemy = manageEnemies.InstantiateEnemy( CharacterType.Elevated );
			newEnemy.preSpawned = true;
			newEnemy.Init( targetFieldElement );

			// The teleport effect is moved to the new enemy's attack point before activation, so
			// it plays where the enemy appears.
			mutantTeleportFX.transform.position = newEnemy.characterModelRef.preferredAttackTransform.position;
			mutantTeleportFX.Activate();

			yield return new WaitForSeconds( 0.75f );
		}
		yield return new WaitForSeconds( 2.0f );

		//============== Conversation
		dialogueComplete = false;

		if ( !string.IsNullOrEmpty( convoFileAfterTestSubject ))
		{
			DialogueController2.instance.LoadDialogue( convoFileAfterTestSubject, dialogueEnd );
			while ( !dialogueComplete )
				yield return null;
		}


		//=============== Remove Kurtz from the game
		yield return new WaitForSeconds( 0.5f );

		// Kurtz is removed only after the last conversation, and the activity waits for Despawn to
		// finish before its final pause.
		yield return StartCoroutine( kurtzControl.Despawn() );

		yield return new WaitForSeconds( 0.25f );
	}
}
