/*
 * Character that treats every character as hostile except FiveStateControl instances, itself
 * included.
 */
using UnityEngine;

public class FiveStateControl : InitiateConfessorControl
{
    public override bool IsHostile(CharacterStateControl characterController)
    {
        if (characterController is FiveStateControl)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
}
