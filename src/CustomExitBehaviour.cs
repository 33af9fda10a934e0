using UnityEngine;

/// <summary>
/// Marks a special way of leaving the level, handed to characters by
/// LevelActivityAssignCustomExitBehaviour: a character that holds one beams out from the exit
/// instead of running off screen (CharacterStateControl.ExitLevelMoveOffScreen).
/// </summary>
public class CustomExitBehaviour : MonoBehaviour
{
}
