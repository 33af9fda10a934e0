using System.Collections;
using UnityEngine;

public class GhostFlamer : EnemyRootMotion
{
    public override void AttackInit(Character attackThisCharacter)
    {
        animator.CrossFade(characterStateControl.weapon.animatorAttackStateName, 0.01f);

        if (sfxHelper)
        {
            sfxHelper.PlaySFX(eSFX.ATTACK);

            sfxHelper.StopSFX(eSFX.MOVE_BEGIN);
        }
    }

    public void RotateTowardsEmptyGrid(System.Action finished)
    {
        StartCoroutine(RotateTowardsEmptyGridRoutine(finished));
    }

    /// <summary>
    /// Faces the chosen direction, waits half a second for the turn, then calls finished, which
    /// must not be null.
    /// </summary>
    private IEnumerator RotateTowardsEmptyGridRoutine(System.Action finished)
    {
        currentLookDirection = DirectionForLongestGridLine(characterStateControl.characterFieldElement);

        yield return new WaitForSeconds(0.5f);

        finished();
    }

    //checks between all four grid axis directions to find out
    //which has the longest open direction of elements
    private Vector3 DirectionForLongestGridLine(FieldElement startElement)
    {
        // If every direction counts the same, index 0 wins because only a strictly larger count
        // replaces the best.
        int bigestElements = 0;
        int currElements = 0;
        int biggestCurrLookDirIndex = 0;

        //go through all four possible directions
        for (int currLookDirIndex = 0; currLookDirIndex < Character.movementLookDirectionsRightAngles.Length; ++currLookDirIndex)
        {
            FieldElement iterElement = startElement;

            //set the counter
            currElements = 0;

            //iterate through the elements until its not valid anymore
            int iterElementRow = startElement.FieldElementRow;
            int iterElementCol = startElement.FieldElementCol;
            while (iterElement != null)
            {
                // The start element is counted too, so a direction blocked at once still scores 1.
                currElements++;

                //make sure not to look into enemy direction specially
                //moving into direction of a hostile character is the best direction
                iterElementRow += (int)Character.movementLookDirectionsRightAngles[currLookDirIndex].z;
                iterElementCol += (int)Character.movementLookDirectionsRightAngles[currLookDirIndex].x;
                // A null element means the line has left the grid, which ends the walk.
                iterElement = GameField.instance.GetElement(iterElementCol, iterElementRow);
                if (iterElement)
                {
                    if (iterElement.terrain == FieldElement.TerrainType.Wall)
                    {
                        // Walls end the line like the grid edge, but the wall itself was already
                        // counted.
                        iterElement = null;
                    }
                    else
                    {
                        FieldElementObject elementObj = iterElement.GetObject();

                        //enemy character found
                        if (elementObj is Character)
                        {
                            Character elementCharacterObj = elementObj as Character;
                            if (characterStateControl.IsHostile(elementCharacterObj.characterStateControl))
                            {
                                // A hostile on the line returns at once, ahead of any longer open
                                // line.
                                return Character.movementLookDirectionsRightAngles[currLookDirIndex];
                            }
                        }
                    }
                }
            }


            //current direction has the biggest amoun tof free field elements
            if (currElements > bigestElements)
            {
                bigestElements = currElements;
                biggestCurrLookDirIndex = currLookDirIndex;
            }
        }

        //no hostile element found
        return Character.movementLookDirectionsRightAngles[biggestCurrLookDirIndex];
    }
}
