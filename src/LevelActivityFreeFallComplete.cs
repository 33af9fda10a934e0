/*
 * Plays a level's ending sequence. It takes the first active player and runs that character along
 * sevenRunPath. A victory conversation plays next, followed by effects and a camera shake. After
 * ten seconds every turn-list character, pickup and the collectible mesh are hidden, and an
 * explosion sound plays. WalkAlongWaypoint and WalkToWaypointIndex here repeat the logic in
 * LevelActivityFreeFall, and the two copies are separate, so a change to one does not affect the
 * other.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelActivityFreeFallComplete : LevelActivity
{
	public WayPointPath sevenRunPath;
	public string sevenVictoryDialogueID;
	
	public override IEnumerator StartActivity()
	{
		List<PlayerStateControl> activePlayers = MasterControl.instance.GetActivePlayerControllers();

		// With no active players the entire sequence, including the final cleanup, is skipped and
		// the coroutine ends at once.
		if (activePlayers.Count > 0)
		{
			// Only the first active player is scripted; any others are left in place until the
			// cleanup loop hides them.
			PlayerStateControl seven = activePlayers[0];
			// Root motion is freed and auto-turning disabled so the waypoint walker can steer;
			// unlike the free fall activity these settings are not restored afterwards.
			seven.characterModelRef.SetRootMotion(Character.RootMotionState.Free);
			seven.characterModelRef.animator.SetFloat("MovementSpeed", 1);
			seven.characterModelRef.rotatesWhenMoving = false;
			
			seven.characterFieldElement.ShowFloorHasItem(false);
			seven.persistentStateControl.RemoveAllStatusEffects();
			
			//animate exit (slowly so player cannot be seen)
			seven.characterModelRef.animator.SetFloat("SpecialSpeed", 0.1f);
			seven.characterModelRef.DeactivateAndDisableUI();

            // snapToStart is false, so the run starts from wherever the player stands and heads to
            // the first waypoint.
            yield return StartCoroutine(WalkAlongWaypoint(seven.characterModelRef, sevenRunPath, "Run", "Idle", false));

            bool dialogueComplete = false;

			System.Action dialoguenEnd = () =>
			{
				dialogueComplete = true;
			};

			DialogueController2.instance.LoadDialogue(sevenVictoryDialogueID, dialoguenEnd, null, 1);
			while (!dialogueComplete)
			{
				yield return null;
			}
			
			// The Special animation plays at the 0.1 speed set earlier.
			seven.characterModelRef.animator.CrossFade("Special", 0.05f);
			yield return new WaitForSeconds(1);
			EnvironmentControl.instance.levelRender.customTrigger.Activate();
			
			CameraAnimControl.instance.ActivateAnimation("CameraShakeStrong");
			CameraAnimControl.instance.StartJitter();
			
			DarkTonic.MasterAudio.MasterAudio.PlaySound("PowerCore_Exposed_Electricity");

			// The shake, jitter and electricity sound run through this ten-second wait; the
			// electricity sound is stopped just before the explosion sound starts.
			yield return new WaitForSeconds(10);

			//blow up now
		    for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
		    {
			    // Every entry in the turn list is handled, including the player who ran, so no
			    // character model stays visible after the explosion.
			    MasterControl.instance.characterTurnList[i].characterModelRef.gameObject.SetActive(false);
			    MasterControl.instance.characterTurnList[i].characterModelRef.DeactivateAndDisableUI();
			    MasterControl.instance.characterTurnList[i].persistentStateControl.RemoveAllStatusEffects();
			    MasterControl.instance.characterTurnList[i].characterFieldElement.ShowFloorHasItem(false);
		    }
		    PickupControl.instance.ClearAllPickupsImmediately();
		    EnvironmentControl.instance.collectibleStaticMesh.gameObject.SetActive(false);
		    DarkTonic.MasterAudio.MasterAudio.StopAllOfSound("PowerCore_Exposed_Electricity");
		    DarkTonic.MasterAudio.MasterAudio.PlaySound("PowerCore_Explodes");

		    // StartActivity returns only after this final pause, so whatever follows the activity
		    // waits for the explosion to play.
		    yield return new WaitForSeconds(6f);
		}
	}

    ////these next new functions are for regular speed movement along a waypoint path, using Run and Idle animations.

    public IEnumerator WalkAlongWaypoint(Character character, WayPointPath waypointPath, string movementAnimName, string completeAnimName, bool snapToStart)
    {
        // This walker behaves the same as the one in LevelActivityFreeFall: it awaits
        // WalkToWaypointIndex for each index in turn, then crossfades to completeAnimName.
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

        while (waypointIndex < waypointPath.waypoints.Length)
        {
            yield return StartCoroutine(WalkToWaypointIndex(character, waypointPath, waypointIndex));
            waypointIndex++;
        }

        character.animator.CrossFade(completeAnimName, 0.05f);
    }

    private IEnumerator WalkToWaypointIndex(Character character, WayPointPath waypointPath, int index)
    {
        if (index >= waypointPath.waypoints.Length)
        {
            yield break;
        }

        bool atDestination = false;
        float rotateSpeed = 5;
        Vector3 destination = waypointPath.waypoints[index].position;
        while (!atDestination)
        {
            Vector3 displacement = destination - character.transform.position;
            displacement.y = 0;
            // The turn factor ramps up by 180 per second, so turning sharpens the longer a
            // waypoint takes to reach.
            rotateSpeed += Time.deltaTime * 180;
            character.transform.rotation = Quaternion.Lerp(character.transform.rotation, Quaternion.LookRotation(displacement), Time.deltaTime * rotateSpeed);
            Vector3 closestPoint = waypointPath.ClosestPointOnWaypoint(character.transform.position);
            Vector3 newPosition = character.transform.position;
            newPosition.y = closestPoint.y;
            character.transform.position = newPosition;

            // The horizontal arrival threshold is a squared distance of 0.1, about 0.32 units,
            // after which the character is snapped onto the waypoint.
            if (displacement.sqrMagnitude < 0.1f)
            {
                atDestination = true;
                character.transform.position = destination;
            }

            yield return null;
        }
    }
}
