/*
 * Scripts the end of the first Malady fight. Init finds Malady on the turn list, gives it a health
 * floor of maladyMinHealth, and hides the decorative mutants. Once Malady wants to exit,
 * StartActivity runs a single time. Mutants walk in, a conversation plays, and Malady and every
 * clawbot despawn. Collectibles are then cleared, the first enemy wave is emptied and a second
 * conversation plays. Finally each living active player is killed, one per second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelActivityMaladyBossBattle1 : LevelActivity
{
	private EnemyMaladyStateControl malady;

	public string conversationAfterMutants;
	public string conversationAfterMaladyFlees;
	public int maladyMinHealth = 5;

	/// <summary>
	/// Checked by both CheckMidLevelActivation and StartActivity and set at the start of the
	/// sequence, so it runs at most once.
	/// </summary>
	public bool hasAlreadyDoneThis;

	public LevelControlManageEnemiesWaves levelControlManageEnemies;
	public DecorativeCharacter[] decorativeMutants;
	public Transform[] mutantWalkTo;

	public override void Init()
	{
		base.Init();

		//================= Grab Characters from the Turnlist ============

		for ( int i = 0 ; i < MasterControl.instance.characterTurnList.Count ; i++ )
		{
			if ( MasterControl.instance.characterTurnList[i] is EnemyMaladyStateControl )
			{
				// With more than one Malady on the turn list, each gets the health floor and the
				// field keeps the last one found.
				malady = MasterControl.instance.characterTurnList[i] as EnemyMaladyStateControl;
				malady.minimumHealth = maladyMinHealth;
			}
		}

		for ( int i = 0 ; i < decorativeMutants.Length ; i++ )
		{
			decorativeMutants[i].gameObject.SetActive( false );
		}
	}

	public override bool CheckMidLevelActivation()
	{
		if ( hasAlreadyDoneThis )
			return false;
		
		//================= Check if Characters are Ready to Stop Battle ============

		for ( int i = 0 ; i < MasterControl.instance.characterTurnList.Count ; i++ )
		{
			if ( MasterControl.instance.characterTurnList[i] is EnemyMaladyStateControl &&
				((EnemyMaladyStateControl)MasterControl.instance.characterTurnList[i]).wantsToExitLevel )
			{
				return true;
			}
		}
		return false;
	}

	public override IEnumerator StartActivity()
	{
		if ( hasAlreadyDoneThis )
			yield break;

		hasAlreadyDoneThis = true;

		//========= Bring on the Mutants ========
		for ( int i = 0 ; i < decorativeMutants.Length ; i++ )
		{
			// mutantWalkTo is read with the mutant's index, so it needs at least as many entries
			// as decorativeMutants; all walks run in parallel without being awaited.
			StartCoroutine( WalkCharacter( decorativeMutants[i], mutantWalkTo[i] ));
		}

		yield return new WaitForSeconds( 1.0f );

		//============== Conversation #1
		if ( !string.IsNullOrEmpty( conversationAfterMutants ))
		{
			yield return new WaitForSeconds( 1.5f );

			bool dialogueComplete = false;
			System.Action dialogueEnd = () => { dialogueComplete = true; };

			if ( !string.IsNullOrEmpty( conversationAfterMutants ))
			{
				DialogueController2.instance.LoadDialogue( conversationAfterMutants, dialogueEnd );
				while ( !dialogueComplete )
					yield return null;
			}
		}

		yield return new WaitForSeconds( 2.0f );

		//========= Remove Malady ==========
		for ( int i = 0 ; i < MasterControl.instance.characterTurnList.Count ; i++ )
		{
			if ( MasterControl.instance.characterTurnList[i] is EnemyMaladyStateControl )
			{
				// Each despawn is awaited, so Malady leaves fully before the clawbots are removed.
				yield return StartCoroutine( ((EnemyMaladyStateControl)MasterControl.instance.characterTurnList[i]).Despawn() );
			}
		}

		//========= Remove Clawbot ==========
		yield return new WaitForSeconds( 0.4f );

		//============= Remove Enemies ==============
		for ( int i = 0 ; i < MasterControl.instance.characterTurnList.Count ; i++ )
		{
			if ( MasterControl.instance.characterTurnList[i] is EnemyClawBotStateControl )
			{
				yield return StartCoroutine( ((EnemyClawBotStateControl)MasterControl.instance.characterTurnList[i]).Despawn() );
			}
		}

		//============== Remove Collectibles =========

		yield return new WaitForSeconds( 1.0f );

		bool despawnComplete = false;
		// The callback raises the flag, and the loop below waits for every collectible to finish
		// despawning.
		CollectibleControl.instance.DespawnAllCollectibles( ()=> { despawnComplete = true; });

		while ( !despawnComplete )
			yield return null;

		//======= Adjust Enemy Waves so Clawbot left will just stay there

		LevelControlManageEnemiesWaves.EnemyWave waveData = levelControlManageEnemies.enemyWaves[0];
		waveData.nextWaveStartsBeforeEnemiesKilled = true;

		for ( int i = 0 ; i < waveData.waveData.Length ; i++ )
		{
			waveData.waveData[i].totalToSpawn = 0;
		}

		//============== Conversation #2
		if ( !string.IsNullOrEmpty( conversationAfterMaladyFlees ))
		{
			yield return new WaitForSeconds( 1.0f );

			bool dialogueComplete = false;
			System.Action dialogueEnd = () => { dialogueComplete = true; };

			if ( !string.IsNullOrEmpty( conversationAfterMaladyFlees ))
			{
				DialogueController2.instance.LoadDialogue( conversationAfterMaladyFlees, dialogueEnd );
				while ( !dialogueComplete )
					yield return null;
			}
		}


		//========= Players Demise ==========
		List<PlayerStateControl> playerStateControls = MasterControl.instance.GetActivePlayerControllers();

		foreach( PlayerStateControl playerStateControl in playerStateControls )
		{
			if ( playerStateControl.IsAlive() )
			{
				// Players die with NoRemoveFromGrid, one second apart; players already dead are
				// skipped without a pause.
				playerStateControl.characterModelRef.Killed( playerStateControl.characterModelRef.transform.position, SpecialDeathType.NoRemoveFromGrid );
				yield return new WaitForSeconds( 1.0f );
			}
		}

		yield return new WaitForSeconds( 1.0f );
	}

	/// <summary>
	/// Shows and scales up the character, starts its walk, and turns it toward the target each
	/// frame until it is within about 0.32 units horizontally (squared 0.1). It is then placed
	/// exactly on the target and set idle. Only rotation changes inside the loop, so the walk
	/// itself must carry it forward.
	/// </summary>
	public IEnumerator WalkCharacter( DecorativeCharacter decorativeCharacter, Transform walkToThis )
	{
		bool atDestination = false;

		decorativeCharacter.gameObject.SetActive( true );
		decorativeCharacter.ScaleUp();
		decorativeCharacter.Walk();

		while ( !atDestination )
		{
			Vector3 dirFacing = walkToThis.position - decorativeCharacter.transform.position;
			dirFacing.y = 0;

			// At 60 fps the factor is about 0.08, so the character turns a fixed share of the
			// remaining angle each frame.
			decorativeCharacter.transform.rotation = Quaternion.Lerp( decorativeCharacter.transform.rotation, Quaternion.LookRotation( dirFacing), Time.deltaTime * 5.0f );

			if ( dirFacing.sqrMagnitude < 0.1f )
			{
				atDestination = true;
				decorativeCharacter.transform.position = walkToThis.position;
			}

			yield return null;
		}

		decorativeCharacter.Idle();
	}
}
