/*
 * Gives spawned characters in the turn list the CustomExitBehaviour of each matching assignment,
 * but never overwrites one already set. The work is done in CheckMidLevelActivation, which
 * re-scans the list on every call and always returns false. StartActivity does nothing.
 */
using System.Collections;
using UnityEngine;

public class LevelActivityAssignCustomExitBehaviour : LevelActivity
{
    public CustomExitAssignment[] customExitAssignments;

    public override bool CheckMidLevelActivation()
    {
        for(int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
        {
            if(MasterControl.instance.characterTurnList[i].isSpawned)
            {
                for(int k = 0; k < customExitAssignments.Length; k++)
                {
                    CharacterType requiredCharacterType = customExitAssignments[k].characterType;
                    // Player assignments must also match playerTypeIfPlayer; the as-cast gives
                    // null for a list entry that is not a PlayerStateControl, which skips it.
                    if(requiredCharacterType == CharacterType.Player_Char)
                    {
                        PlayerStateControl player = MasterControl.instance.characterTurnList[i] as PlayerStateControl;
                        if (player && player.playerType == customExitAssignments[k].playerTypeIfPlayer && player.customExitBehaviour == null)
                            player.customExitBehaviour = customExitAssignments[k].behaviour;
                    }
                    else if(requiredCharacterType == MasterControl.instance.characterTurnList[i].characterType)
                    {
                        // Because a set behaviour is kept, when several assignments match one
                        // character the earliest entry in the array wins.
                        if(MasterControl.instance.characterTurnList[i].customExitBehaviour == null)
                            MasterControl.instance.characterTurnList[i].customExitBehaviour = customExitAssignments[k].behaviour;
                    }
                }
            }
        }
        
        return false;
    }

    public override IEnumerator StartActivity()
    {
        yield break;
    }

    /// <summary>
    /// One inspector entry: the character type and, for Player_Char, the player type that receives
    /// the behaviour.
    /// </summary>
    [System.Serializable]
    public class CustomExitAssignment
    {
        public CharacterType characterType;
        public PlayerType playerTypeIfPlayer;
        public CustomExitBehaviour behaviour;
    }
}
