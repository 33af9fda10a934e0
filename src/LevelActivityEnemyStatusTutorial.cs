/*
 * Shows the enemy status tutorial once, and only on levels not already saved as complete.
 * CheckMidLevelActivation waits until every character in the turn list is spawned and the next
 * character to act is a player. StartActivity then marks the activity done and asks UIEnemyStatus
 * to show the tutorial.
 */
using System.Collections;
using UnityEngine;

public class LevelActivityEnemyStatusTutorial : LevelActivity
{
    bool wasActivated;
    public override bool CheckMidLevelActivation()
    {
		if (wasActivated)
        {
			return false;
        }

		// A completed level marks the activity done without showing anything, so later checks
		// return false at once.
		if(SaveControl.instance.GetLevelComplete(MasterControl.instance.currLevelControl.name))
        {
			wasActivated = true;
			return false;
        }

        for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
        {
            if(!MasterControl.instance.characterTurnList[i].isSpawned)
            {
                return false;
            }
        }

        return MasterControl.instance.nextCharacter && MasterControl.instance.nextCharacter is PlayerStateControl;
    }

    public override IEnumerator StartActivity()
    {
        wasActivated = true;

        if(UIEnemyStatus.instance)
        {
            UIEnemyStatus.instance.ShowTutorial();
        }

        yield break;
    }
}
