/*
 * Runs a scripted escape sequence as one coroutine. StartActivity plays an opening dialogue and
 * sends each active player along its matching entry in characterWaypoints. It then plays two more
 * dialogues around decorativeSeven's own walk. Finally it fires the custom trigger, camera shake
 * and electricity sound, and hides the pickups and collectible mesh. WalkAlongWaypoint and
 * WalkToWaypointIndex steer a Character toward each waypoint while matching its height to the
 * path.
 */
using System.Collections;
using System;
using System.Collections.Generic;

using UnityEngine;

using DarkTonic.MasterAudio;

public class LevelActivityCourtyard : LevelActivity
{
	public DecorativeCharacter decorativeSeven;
	public WayPointPath sevenWalkHere;

	public string preDialogueEscape;
	public string postDialogueSevenHearsVoices;
	public string postDialogueSevenArrives;

	public WayPointPath[] characterWaypoints;

    public override IEnumerator StartActivity()
    {
		bool dialogueComplete = false;
		// One callback serves all three dialogues, so dialogueComplete must be reset to false
		// before each later LoadDialogue, or its wait loop would end at once.
		Action dialogueEnd = delegate ()
		{
			dialogueComplete = true;
		};

		DialogueController2.instance.LoadDialogue(preDialogueEscape, dialogueEnd, null, 1f, false, false, true, "");
		while (!dialogueComplete)
		{
			yield return null;
		}

		List<PlayerStateControl> allPlayerControllers = MasterControl.instance.GetActivePlayerControllers();

		for(int i = 0; i < allPlayerControllers.Count; i++)
		{
			// Root motion is freed and rotatesWhenMoving is turned off before the waypoint code
			// sets rotation and height directly.
			allPlayerControllers[i].characterModelRef.SetRootMotion(Character.RootMotionState.Free);
			allPlayerControllers[i].characterModelRef.animator.SetFloat("MovementSpeed", 1f);
			allPlayerControllers[i].characterModelRef.rotatesWhenMoving = false;
			allPlayerControllers[i].characterFieldElement.ShowFloorHasItem(false);

			// Players start 0.5 seconds apart without being awaited, but the last player's walk is
			// awaited, so the next dialogue starts only after it arrives. characterWaypoints needs
			// at least as many entries as there are active players.
			if (i < allPlayerControllers.Count - 1)
			{
				StartCoroutine(WalkAlongWaypoint(allPlayerControllers[i].characterModelRef, characterWaypoints[i], "Run", "Idle", false));
				yield return new WaitForSeconds(0.5f);
			}
			else
			{
				yield return StartCoroutine(WalkAlongWaypoint(allPlayerControllers[i].characterModelRef, characterWaypoints[i], "Run", "Idle", false));
			}
		}

		dialogueComplete = false;
		DialogueController2.instance.LoadDialogue(postDialogueSevenHearsVoices, dialogueEnd, null, 1f, false, false, true, "");
		while (!dialogueComplete)
		{
			yield return null;
		}

		yield return StartCoroutine(decorativeSeven.WalkAlongWaypoint(sevenWalkHere, "Run", "Idle", true));

		dialogueComplete = false;
		DialogueController2.instance.LoadDialogue(postDialogueSevenArrives, dialogueEnd, null, 1f, false, false, true, "");
		while (!dialogueComplete)
		{
			yield return null;
		}

		decorativeSeven.animator.CrossFade("Special", 0.05f);
		yield return new WaitForSeconds(1f);
		// The custom trigger, camera shake and electricity sound start together, and the 10 second
		// wait covers them before decorativeSeven is hidden.
		EnvironmentControl.instance.levelRender.customTrigger.Activate();

		CameraAnimControl.instance.ActivateAnimation("CameraShakeStrong");
		CameraAnimControl.instance.StartJitter();

		MasterAudio.PlaySound("PowerCore_Exposed_Electricity");

		yield return new WaitForSeconds(10f);
		decorativeSeven.gameObject.SetActive(false);

		PickupControl.instance.ClearAllPickupsImmediately();
		EnvironmentControl.instance.collectibleStaticMesh.gameObject.SetActive(false);

		// The electricity sound is stopped before the explosion sound plays; the final 6 second
		// wait keeps the activity running meanwhile.
		MasterAudio.StopAllOfSound("PowerCore_Exposed_Electricity");
		MasterAudio.PlaySound("PowerCore_Explodes");
		yield return new WaitForSeconds(6f);
    }

	/// <summary>
	/// Cross-fades to movementAnimName, walks through each waypoint in order, then cross-fades to
	/// completeAnimName. With snapToStart the character is placed on waypoint 0 and the walk starts
	/// at index 1.
	/// </summary>
	public IEnumerator WalkAlongWaypoint(Character character, WayPointPath waypointPath, string movementAnimName, string completeAnimName, bool snapToStart)
	{
		character.animator.CrossFade(movementAnimName, 0.05f);

		int waypointIndex = 0;
		if (snapToStart)
		{
			waypointIndex = 1;
			character.transform.position = waypointPath.waypoints[0].position;

			Vector3 dir = waypointPath.waypoints[0].position - character.transform.position;
			dir.y = 0f;
			character.transform.rotation = Quaternion.LookRotation(dir);
		}

		while (waypointIndex < waypointPath.waypoints.Length)
		{
			yield return StartCoroutine(WalkToWaypointIndex(character, waypointPath, waypointIndex));
			waypointIndex++;
		}

		character.animator.CrossFade(completeAnimName, 0.05f);
	}

	private IEnumerator WalkToWaypointIndex(Character character, WayPointPath waypointPath, int index)
	{
		// An index past the end returns at once without moving.
		if (index >= waypointPath.waypoints.Length)
		{
			yield break;
		}

		bool atDestination = false;
		Vector3 destination = waypointPath.waypoints[index].position;

		// The turn rate starts at 5 and grows by 180 per second, so turning speeds up the longer a
		// leg takes. Example: after 0.5 seconds the rate is 95, giving a per-frame lerp factor of
		// deltaTime times 95.
		float rotationSpeed = 5f;
		while (!atDestination)
		{
			Vector3 dir = destination - character.transform.position;
			dir.y = 0f;

			rotationSpeed += Time.deltaTime * 180f;
			character.transform.rotation = Quaternion.Lerp(character.transform.rotation, Quaternion.LookRotation(dir), Time.deltaTime * rotationSpeed);

			// This loop writes only the y coordinate, taken from the closest point on the path, so
			// horizontal travel toward the waypoint has to come from outside this method.
			Vector3 closestPoint = waypointPath.ClosestPointOnWaypoint(character.transform.position);
			Vector3 nextPosition = character.transform.position;
			nextPosition.y = closestPoint.y;
			character.transform.position = nextPosition;

			// Arrival means a horizontal distance under about 0.32 units, since the squared
			// threshold is 0.1. The character is then placed exactly on the waypoint.
			if (dir.sqrMagnitude < 0.1f)
			{
				atDestination = true;
				character.transform.position = destination;
			}

			yield return null;
		}
	}
}
