/*
 * A barrier variant that counts as hostile to players only, whereas its base is hostile to no one.
 */
using UnityEngine;

public class DestructibleNitriumBoxStateControl : DestructibleBarrierStateControl
{
    public override bool IsHostile(CharacterStateControl characterController)
    {
        if (characterController is PlayerStateControl)
        {
            return true;
        }
        return false;
    }
}
