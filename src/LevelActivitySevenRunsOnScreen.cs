/*
 * Finds Seven and Doc in the turn list, runs Seven's model in from a set point to where the model
 * already stands, over a set number of seconds, and then turns Seven to face Doc. Nothing moves
 * unless both are present, but the activity still ends with a half-second wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelActivitySevenRunsOnScreen : LevelActivity
{
    // Init.

    public Transform runFromTransform;
    /// <summary>
    /// Duration of the run in seconds; its inverse is the rate at which the interpolation value
    /// grows each second.
    /// </summary>
    public float speedInSeconds = 2f;

    //==========================================

    //====================
    // START
    //====================

    public override IEnumerator StartActivity()
    {
        // Both start as null and stay null when no matching player is in the turn list.
        PlayerStateControl seven = null;
        PlayerStateControl doc = null;

        for(int i = 0; i < MasterControl.instance.characterTurnList.Count; i ++)
        {
            // Only entries whose type is Player_Char are cast to PlayerStateControl.
            if (MasterControl.instance.characterTurnList[i].characterType == CharacterType.Player_Char)
            {
                if (((PlayerStateControl)MasterControl.instance.characterTurnList[i]).playerType == PlayerType.Seven)
                {
                    seven = MasterControl.instance.characterTurnList[i] as PlayerStateControl;
                }

                if (((PlayerStateControl)MasterControl.instance.characterTurnList[i]).playerType == PlayerType.Doc)
                {
                    doc = MasterControl.instance.characterTurnList[i] as PlayerStateControl;
                }
            }
        }

        // If either is missing, the run is skipped and only the final wait happens.
        if (seven && doc)
        {
            seven.characterModelRef.animator.Play("Run");

            // Seven is turned to face along a direction worked out from its cell locator and the
            // origin before it starts running.
            Vector3 directionToMoveToDoc = Character.CreateDirectionVectorRightAngles(seven.characterFieldElement.GetLocator().position, Vector3.zero);

            seven.characterModelRef.SetRotationFromLookDirection(directionToMoveToDoc, true);

            // The model's current position is the target, so Seven ends where it was placed and
            // starts from runFromTransform.
            Vector3 endPosition = seven.characterModelRef.transform.position;
            Vector3 startPosition = runFromTransform.position;

            float lerp = 0f;
            // With speedInSeconds at 2 the rate is 0.5, so the run takes 2 seconds of frame time;
            // a value of 0 would divide by zero.
            float speed = 1f / speedInSeconds;

            while (lerp < 1f)
            {
                // Clamped so the last frame lands exactly on the end position.
                lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);

                seven.characterModelRef.transform.position = Vector3.Lerp(startPosition, endPosition, lerp);

                yield return null;
            }

            // The turn toward Doc is started but not awaited, so the half-second wait below
            // overlaps it.
            seven.characterModelRef.animator.CrossFade("Idle", 0.05f);

            // Rotate to Face DOC.
            StartCoroutine(LookAtDoc(seven, doc));
        }

        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Turns Seven to face Doc over about 0.25 s, turning off rotatesWhenMoving during the turn and
    /// turning it back on afterwards.
    /// </summary>
    private IEnumerator LookAtDoc(PlayerStateControl seven, PlayerStateControl doc)
    {
        seven.characterModelRef.rotatesWhenMoving = false;

        float lerp = 0f;
        float speed = 4f;

        Vector3 newDirection = doc.characterModelRef.transform.position;
        // The target is moved to Seven's root height so that Seven only turns about the vertical
        // axis.
        newDirection.y = seven.transform.position.y;

        Quaternion startRotation = seven.characterModelRef.transform.rotation;
        Quaternion endRotation = Quaternion.LookRotation(newDirection - seven.characterModelRef.transform.position);

        while (lerp < 1f)
        {
            lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);

            seven.characterModelRef.transform.rotation = Quaternion.Lerp(startRotation, endRotation, lerp);

            yield return null;
        }

        seven.characterModelRef.rotatesWhenMoving = true;
    }
}
