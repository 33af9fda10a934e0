/*
 * Stages the end-of-lobby scene. The active players run in along characterWaypoints0 and a victory
 * conversation plays. Three decorative characters then run along slots 2, 3 and 4 of that same
 * array, and a second conversation plays. Players and decoratives then run again along
 * characterWaypoints1. Each array is indexed both by player order from 0 and by the fixed slots 2
 * to 4, so it needs at least five entries and one for every active player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelActivityLobbyComplete : LevelActivity
{
	public string victoryConvo;
	public string postRunOnScreenConvo;

	public DecorativeCharacter decorativeWolf;
	public DecorativeCharacter decorativeSeven;
	public DecorativeCharacter decoractiveDoc;
	public WayPointPath[] characterWaypoints0;
	public WayPointPath[] characterWaypoints1;

	private int waypointIndex;

	public override IEnumerator StartActivity()
	{
		// One cached wait object is yielded repeatedly as the 0.2 second gap between starting
		// runners.
		WaitForSeconds pauseBetweenMovements = new WaitForSeconds( 0.2f );

		yield return StartCoroutine( MoveCharactersToPosition( characterWaypoints0 ));

		bool dialogueComplete = false;
		System.Action dialogueEnd = () => { dialogueComplete = true; };

		//======= Play Victory Soundbyte =======
		DialogueController2.instance.LoadDialogue( victoryConvo, dialogueEnd );
		while ( !dialogueComplete )
			yield return null;

		//========= Now have the characters run off-screen ========
		StartCoroutine( decorativeWolf.WalkAlongWaypoint( characterWaypoints0[2], "Run", "Idle" ));
		yield return pauseBetweenMovements;
		StartCoroutine( decorativeSeven.WalkAlongWaypoint( characterWaypoints0[3], "Run", "Idle" ));
		yield return pauseBetweenMovements;
		yield return StartCoroutine( decoractiveDoc.WalkAlongWaypoint( characterWaypoints0[4], "Run", "Idle" ));

		//====== Run back out after the port opens =========
		dialogueComplete = false;
		DialogueController2.instance.LoadDialogue( postRunOnScreenConvo, dialogueEnd );
		while ( !dialogueComplete )
			yield return null;

		// This player run is not awaited; the decorative runs start 0.2 seconds apart alongside
		// it, and the activity ends when Doc arrives, which can be before the players finish.
		StartCoroutine( MoveCharactersToPosition( characterWaypoints1 ));
		yield return pauseBetweenMovements;
		StartCoroutine( decorativeWolf.WalkAlongWaypoint( characterWaypoints1[2], "Run", "Idle" ));
		yield return pauseBetweenMovements;
		StartCoroutine( decorativeSeven.WalkAlongWaypoint( characterWaypoints1[3], "Run", "Idle" ));
		yield return pauseBetweenMovements;
		yield return StartCoroutine( decoractiveDoc.WalkAlongWaypoint( characterWaypoints1[4], "Run", "Idle" ));
	}

	IEnumerator MoveCharactersToPosition( WayPointPath[] characterWaypoints )
	{
		// Each player is prepared for scripted movement: root motion set free, run speed set,
		// automatic turning off and the floor highlight hidden.
		List<PlayerStateControl> allPlayerControllers = MasterControl.instance.GetActivePlayerControllers();

		//============= Move all Characters to Position =======
		for ( int i = 0; i < allPlayerControllers.Count; i++ )
		{
			allPlayerControllers[i].characterModelRef.SetRootMotion( Character.RootMotionState.Free );
			allPlayerControllers[i].characterModelRef.animator.SetFloat( "MovementSpeed", 1.0f ); 
			allPlayerControllers[i].characterModelRef.rotatesWhenMoving = false;
			allPlayerControllers[i].characterFieldElement.ShowFloorHasItem( false ); //turns off the floor light so it's not distracting

			//------------ Move The Character onto the screen ----------
			if ( i < allPlayerControllers.Count - 1 ) //run all but the Sister
			{
				StartCoroutine( WalkAlongWaypoint( allPlayerControllers[i].characterModelRef, characterWaypoints[i], "Run", "Idle", false ));
				yield return new WaitForSeconds( 0.5f );
			}
			else
				yield return StartCoroutine( WalkAlongWaypoint( allPlayerControllers[i].characterModelRef, characterWaypoints[i], "Run", "Idle", false ));
		}
	}

	/// <summary>
	/// Cross-fades to movementAnimName, then awaits WalkToWaypointIndex for each waypoint in order
	/// and finally cross-fades to completeAnimName. With snapToStart the character is placed on
	/// waypoint 0 and walking begins at index 1.
	/// </summary>
	public IEnumerator WalkAlongWaypoint( Character character, WayPointPath waypointPath, string movementAnimName, string completeAnimName, bool snapToStart )
	{
		character.animator.CrossFade( movementAnimName, 0.05f );

		int waypointIndex = 0;
		if ( snapToStart )
		{
			waypointIndex = 1;
			character.transform.position = waypointPath.waypoints[0].position;

			Vector3 dirFacing = waypointPath.waypoints[0].position - character.transform.position;
			dirFacing.y = 0;

			character.transform.rotation = Quaternion.LookRotation( dirFacing );
		}


		while ( waypointIndex < waypointPath.waypoints.Length )
		{
			yield return StartCoroutine( WalkToWaypointIndex( character, waypointPath, waypointIndex ));
			waypointIndex++;
		}

		character.animator.CrossFade( completeAnimName, 0.05f );
	}

	/// <summary>
	/// Each frame turns the character toward the target and sets its height from the path curve;
	/// horizontal position is not changed here. The target counts as reached when the squared
	/// horizontal distance drops below 0.2 (about 0.45 units) or after 5 seconds, and the character
	/// is then placed exactly on the waypoint.
	/// </summary>
	private IEnumerator WalkToWaypointIndex( Character character, WayPointPath waypointPath, int index )
	{
		float maxTimer = 5.0f;
		// An index past the end finishes at once without moving anything.
		if ( index >= waypointPath.waypoints.Length )
			yield break;

		bool atDestination = false;
		Vector3 destination = waypointPath.waypoints[index].position;

		float rotateSpeed = 5.0f;

		while ( !atDestination )
		{
			Vector3 dirFacing = destination - character.transform.position;
			dirFacing.y = 0;

			// The turn rate grows by 180 per second: at 60 fps the first frame's factor is about
			// 8/60, but after one second it is about 185/60, which clamps to a full snap onto the
			// target direction.
			rotateSpeed += ( Time.deltaTime * 180.0f );
			character.transform.rotation = Quaternion.Lerp( character.transform.rotation, Quaternion.LookRotation( dirFacing), Time.deltaTime * rotateSpeed );

			Vector3 posOnCurve = waypointPath.ClosestPointOnWaypoint( character.transform.position );
			Vector3 myPos = character.transform.position;
			// Only the height is taken from the curve; x and z stay where the character already
			// is.
			myPos.y = posOnCurve.y;
			character.transform.position = myPos;

			maxTimer -= Time.deltaTime;

			if ( dirFacing.sqrMagnitude < 0.2f || maxTimer <= 0.0f )
			{
				atDestination = true;
				character.transform.position = destination;
			}

			yield return null;
		}
	}
}
