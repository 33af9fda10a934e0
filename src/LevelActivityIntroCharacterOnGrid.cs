/*
 * Makes a decorative character walk toward a target Transform once every player in the turn list
 * has spawned. The walk then ends with it idling and scaling down. The Gizmos line shows that
 * route in the editor. wasActivated makes the activity fire only once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelActivityIntroCharacterOnGrid : LevelActivity
{
    public DecorativeCharacter decorativeCharacter;
    public Transform walkToThis;
    public bool looping;
    public bool hideWhenComplete;
    /// <summary>
    /// Set at the start of StartActivity, after which CheckMidLevelActivation always returns false.
    /// </summary>
    private bool wasActivated;

    private void OnDrawGizmos()
    {
	    if (decorativeCharacter && walkToThis)
	    {
		    Gizmos.color = Color.yellow;
		    Gizmos.DrawLine(decorativeCharacter.transform.position, walkToThis.position);
	    }
    }

    public override bool CheckMidLevelActivation()
    {
	    if (wasActivated)
	    {
		    return false;
	    }
	    
	    bool canActivate = true;
		// Any player entry that has not spawned yet blocks activation; if the turn list contains
		// no players at all, activation succeeds at once.
		for (int i=0;i<MasterControl.instance.characterTurnList.Count;i++)
		{
			if (MasterControl.instance.characterTurnList[i] is PlayerStateControl && !MasterControl.instance.characterTurnList[i].isSpawned)
			{
				canActivate = false;
				break;
			}
		}
		return canActivate;
    }

    public override IEnumerator StartActivity()
    {
	    wasActivated = true;

	    bool atDestination = false;
	    Vector3 originalPosition = decorativeCharacter.transform.position;
	    decorativeCharacter.Walk();
	    // Only rotation and final placement are set here; forward travel comes from the Walk
	    // animation.
	    while (!atDestination)
	    {
		    Vector3 displacement = walkToThis.position - decorativeCharacter.transform.position;
		    displacement.y = 0;
		    // The turn factor is a fixed 5 per second, so at 60 fps the facing moves about 8%
		    // toward the target each frame.
		    decorativeCharacter.transform.rotation = Quaternion.Lerp(decorativeCharacter.transform.rotation, Quaternion.LookRotation(displacement), Time.deltaTime * 5);
		    if (displacement.sqrMagnitude < 0.1f)
		    {
			    // With looping on, arrival teleports the character back to its start and the loop
			    // never exits, so Idle and the scale-down are never reached.
			    if (looping)
			    {
				    decorativeCharacter.transform.position = originalPosition;
			    }
			    else
			    {
				    atDestination = true;
				    decorativeCharacter.transform.position = walkToThis.position;
			    }
		    }

		    yield return null;
	    }
	    decorativeCharacter.Idle();
	    
	    yield return StartCoroutine(decorativeCharacter.ScaleDownRoutine());
    }
}
