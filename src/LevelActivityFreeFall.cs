/*
 * Runs one-off story beats on a level as characters of four types appear in the turn list.
 * CheckMidLevelActivation scans that list for a spawned character whose beat has not yet been
 * handled. It marks that beat handled and records it in activateState. StartActivity must follow a
 * true result, because it dispatches on that recorded state to the matching handler. Each handler
 * looks the character up again, adjusts its stats and waits for a dialogue callback. The player
 * sequence also walks the model out and back along two waypoint paths using WalkAlongWaypoint and
 * WalkToWaypointIndex.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelActivityFreeFall : LevelActivity
{
	/// <summary>
	/// These health values are written to both maxHealth and current health when the matching
	/// character first appears.
	/// </summary>
	public int setKurtzHealth = 30;
	public int setSixHealth = 40;
	public int setSevenHostileHealth = 50;
	
	public string sevenSpawnConvoID = "4.24.A";
	public WayPointPath navigateToEdge;
	public WayPointPath navigateBackToStart;
	public string sevenSpawnAfterLooksAtEdge = "4.24.B";
	public string kurtzSpawnsID = "4.24.C";
	public string sixSpawnsID = "4.24.D";
	public string hostileSevenSpawnsID = "4.24.E";
	public string customFailID = "4.24.F";
	/// <summary>
	/// Each flag latches to true the first time its type is reported, so every beat fires at most
	/// once for this component.
	/// </summary>
	private bool sevenSpawnHandled;
	private bool kurtzSpawnHandled;
	private bool sixSpawnHandled;
	private bool sevenHostileSpawnHandled;

	/// <summary>
	/// Written by CheckMidLevelActivation and read by StartActivity; until a check succeeds it
	/// holds SevenSpawn, the first enum value.
	/// </summary>
	private ActivateState activateState;
	private enum ActivateState
	{ 
		SevenSpawn,
		KurtzSpawn,
		SixSpawn,
		SevenHostileSpawn,
		
	}
	/// <summary>
	/// Reports at most one beat per call, in turn-list order, trying the four types in order for
	/// each character; if two types spawn together, the other stays unhandled and is reported on a
	/// later call.
	/// </summary>
	public override bool CheckMidLevelActivation()
	{
		for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
		{
			if (!sevenSpawnHandled && MasterControl.instance.characterTurnList[i].isSpawned && MasterControl.instance.characterTurnList[i].characterType == CharacterType.Player_Char)
			{
				sevenSpawnHandled = true;
				activateState = ActivateState.SevenSpawn;
				return true;
			}
			
			if (!kurtzSpawnHandled && MasterControl.instance.characterTurnList[i].isSpawned && MasterControl.instance.characterTurnList[i].characterType == CharacterType.Kurtz_Boss)
			{
				kurtzSpawnHandled = true;
				activateState = ActivateState.KurtzSpawn;
				return true;
			}
			
			if (!sixSpawnHandled && MasterControl.instance.characterTurnList[i].isSpawned && MasterControl.instance.characterTurnList[i].characterType == CharacterType.Six_Boss)
			{
				sixSpawnHandled = true;
				activateState = ActivateState.SixSpawn;
				return true;
			}
			
			if (!sevenHostileSpawnHandled && MasterControl.instance.characterTurnList[i].isSpawned && MasterControl.instance.characterTurnList[i].characterType == CharacterType.Seven_Hostile)
			{
				sevenHostileSpawnHandled = true;
				activateState = ActivateState.SevenHostileSpawn;
				return true;
			}
		}

		return false;
	}

	public override IEnumerator StartActivity()
	{
		// There is no fallback branch, so each of the four states maps to exactly one handler.
		if (activateState == ActivateState.SevenSpawn)
        {
			yield return StartCoroutine(HandleSevenSpawn());
        }
		else if (activateState == ActivateState.KurtzSpawn)
        {
			yield return StartCoroutine(HandleKurtzSpawn());
		}
		else if (activateState == ActivateState.SixSpawn)
		{
			yield return StartCoroutine(HandleSixSpawn());
		}
		else if (activateState == ActivateState.SevenHostileSpawn)
		{
			yield return StartCoroutine(HandleHostileSevenSpawn());
		}
	}

	IEnumerator HandleSevenSpawn()
	{
		PlayerStateControl seven = null;
		// The loop does not break, so if several spawned player characters exist the last one in
		// the list is used; if the cast fails, seven is null and the whole sequence is skipped.
		for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
		{
			if (MasterControl.instance.characterTurnList[i].isSpawned && MasterControl.instance.characterTurnList[i].characterType == CharacterType.Player_Char)
			{
				seven = MasterControl.instance.characterTurnList[i] as PlayerStateControl;
			}
		}

		if (seven)
		{
			//disable wormhole powers
			for (int i = 0; i < seven.specialPowerControl.specialPowers.Length; i++)
			{
				SpecialPower power = seven.specialPowerControl.specialPowers[i];
				// Empty power slots are skipped, and only wormhole powers are revoked; other
				// powers stay usable during the scripted sequence.
				if (power != null && power is SpecialWormHole)
				{
					power.Revoke(true);
				}
			}
			
			// The lambda captures this local, LoadDialogue invokes it when the conversation ends,
			// and the loop below polls it once per frame; the same flag and callback are reset and
			// reused for the second conversation.
			bool dialogueComplete = false;

			System.Action dialogueEnd = () =>
			{
				dialogueComplete = true;
			};

			DialogueController2.instance.LoadDialogue(sevenSpawnConvoID, dialogueEnd);
			while (!dialogueComplete)
			{
				yield return null;
			}

			
			// Free root motion, a movement speed of 1 and no automatic turning hand steering to
			// the waypoint walker, which only sets rotation and height; all three settings are
			// restored after the return walk.
			seven.characterModelRef.SetRootMotion(Character.RootMotionState.Free);
			seven.characterModelRef.animator.SetFloat("MovementSpeed", 1);
			seven.characterModelRef.rotatesWhenMoving = false;
			
			// This assumes deathDialoguePaths has at least one element, and it replaces whatever
			// the first entry held.
			seven.deathDialoguePaths[0] = "Comic/Ch1/4.24.F"; /////set custom death conversation

			yield return new WaitForSeconds(1);
            // With snapToStart false the walk begins from the current position and heads to
            // waypoint 0 first.
            yield return StartCoroutine(WalkAlongWaypoint(seven.characterModelRef, navigateToEdge, "Run", "Idle", false));

			yield return new WaitForSeconds(0.5f);
			
			dialogueComplete = false;
			DialogueController2.instance.LoadDialogue(sevenSpawnAfterLooksAtEdge, dialogueEnd);
			while (!dialogueComplete)
			{
				yield return null;
			}

			yield return new WaitForSeconds(1f);
			
			yield return StartCoroutine(WalkAlongWaypoint(seven.characterModelRef, navigateBackToStart, "Run", "Idle", false));

			yield return new WaitForSeconds(1f);

			// These restore the guided movement state that was switched off before the scripted
			// walk.
			seven.characterModelRef.SetRootMotion(Character.RootMotionState.Guided);
			seven.characterModelRef.animator.SetFloat("MovementSpeed", 0);
			seven.characterModelRef.rotatesWhenMoving = true;
		}
	}

	IEnumerator HandleKurtzSpawn()
	{
		EnemyKurtzStateControl kurtz = null;
		for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
		{
			if (MasterControl.instance.characterTurnList[i].isSpawned && MasterControl.instance.characterTurnList[i].characterType == CharacterType.Kurtz_Boss)
			{
				kurtz = MasterControl.instance.characterTurnList[i] as EnemyKurtzStateControl;
			}
		}

		if (kurtz)
		{
			// Max health is written before current health, so both end at setKurtzHealth (30 by
			// default).
			kurtz.maxHealth = setKurtzHealth;
			kurtz.SetHealth(setKurtzHealth);
			kurtz.turnsBeforeLethalInjection = 200;
			((Kurtz)kurtz.characterModelRef).autoDeathComplete = true;
			
			bool dialogueComplete = false;

			System.Action dialoguenEnd = () =>
			{
				dialogueComplete = true;
			};

			DialogueController2.instance.LoadDialogue(kurtzSpawnsID, dialoguenEnd);
			while (!dialogueComplete)
			{
				yield return null;
			}
		}
	}
	
	IEnumerator HandleSixSpawn()
	{
		InitiateConfessorControl six = null;
		for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
		{
			if (MasterControl.instance.characterTurnList[i].isSpawned && MasterControl.instance.characterTurnList[i].characterType == CharacterType.Six_Boss)
			{
				six = MasterControl.instance.characterTurnList[i] as InitiateConfessorControl;
			}
		}

		if (six)
		{
			six.maxHealth = setSixHealth;
			six.SetHealth(setSixHealth);
			six.numActionsAllowedPerTurn = 2;

			bool dialogueComplete = false;

			System.Action dialoguenEnd = () =>
			{
				dialogueComplete = true;
			};

			DialogueController2.instance.LoadDialogue(sixSpawnsID, dialoguenEnd);
			while (!dialogueComplete)
			{
				yield return null;
			}
		}
	}
	
	IEnumerator HandleHostileSevenSpawn()
	{
		// The cast yields null for any other component type, and the if below then skips the whole
		// setup.
		EnemySevenStateControl six = null;
		for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
		{
			if (MasterControl.instance.characterTurnList[i].isSpawned && MasterControl.instance.characterTurnList[i].characterType == CharacterType.Seven_Hostile)
			{
				six = MasterControl.instance.characterTurnList[i] as EnemySevenStateControl;
			}
		}

		if (six)
		{
			six.maxHealth = setSevenHostileHealth;
			six.SetHealth(setSevenHostileHealth);
			six.minimumHealth = 0;

			bool dialogueComplete = false;

			System.Action dialoguenEnd = () =>
			{
				dialogueComplete = true;
			};

			DialogueController2.instance.LoadDialogue(hostileSevenSpawnsID, dialoguenEnd);
			while (!dialogueComplete)
			{
				yield return null;
			}
		}
	}

    ////these next new functions are for regular speed movement along a waypoint path, using Run and Idle animations.

    public IEnumerator WalkAlongWaypoint(Character character, WayPointPath waypointPath, string movementAnimName, string completeAnimName, bool snapToStart)
    {
        // Crossfades into the movement animation, visits each waypoint in order by waiting on
        // WalkToWaypointIndex, then crossfades to the finishing animation; snapToStart places the
        // character on waypoint 0 and starts from index 1.
        character.animator.CrossFade(movementAnimName, 0.05f);

        int waypointIndex = 0;
        if (snapToStart)
        {
            waypointIndex = 1;
            character.transform.position = waypointPath.waypoints[0].position;
            Vector3 direction = waypointPath.waypoints[0].position - character.transform.position;
            direction.y = 0;

            character.transform.rotation = Quaternion.LookRotation(direction);
        }

        // Each step is awaited before the next index, so waypoints are reached strictly in order.
        while (waypointIndex < waypointPath.waypoints.Length)
        {
            yield return StartCoroutine(WalkToWaypointIndex(character, waypointPath, waypointIndex));
            waypointIndex++;
        }

        character.animator.CrossFade(completeAnimName, 0.05f);
    }

    /// <summary>
    /// The loop only turns the character and sets its height; x and z change only at the final
    /// snap, so forward travel has to come from the animation playing on the character.
    /// </summary>
    private IEnumerator WalkToWaypointIndex(Character character, WayPointPath waypointPath, int index)
    {
        if (index >= waypointPath.waypoints.Length)
        {
            yield break;
        }

        bool atDestination = false;
        // The turn factor starts at 5 and grows by 180 per second; at 60 fps the first frame lerps
        // about (5+3)/60 ≈ 0.13 of the way, and after about a third of a second the factor passes
        // 60, so Quaternion.Lerp clamps t to 1 and the facing snaps.
        float rotateSpeed = 5;
        Vector3 destination = waypointPath.waypoints[index].position;
        while (!atDestination)
        {
            Vector3 displacement = destination - character.transform.position;
            displacement.y = 0;
            rotateSpeed += Time.deltaTime * 180;
            character.transform.rotation = Quaternion.Lerp(character.transform.rotation, Quaternion.LookRotation(displacement), Time.deltaTime * rotateSpeed);
            // Height follows the nearest point on the path, so the character tracks the path
            // vertically while the animation moves it forward.
            Vector3 closestPoint = waypointPath.ClosestPointOnWaypoint(character.transform.position);
            Vector3 newPosition = character.transform.position;
            newPosition.y = closestPoint.y;
            character.transform.position = newPosition;

            // A squared distance below 0.1 means the horizontal gap is under about 0.32 units; the
            // character is then placed exactly on the waypoint, height included.
            if (displacement.sqrMagnitude < 0.1f)
            {
                atDestination = true;
                character.transform.position = destination;
            }

            yield return null;
        }
    }
}
