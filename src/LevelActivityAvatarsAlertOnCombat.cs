/*
 * On the first damage event, switches every Engine_Avatar in the turn list into attack mode and
 * clears avatarsSpawnPassive on the level's special data, if there is any.
 */
using System.Collections;
using UnityEngine;

public class LevelActivityAvatarsAlertOnCombat : LevelActivity
{
    /// <summary>
    /// Set before the coroutine starts, so later damage events in the same level do nothing.
    /// </summary>
    bool hasBeenRun;

    public override void CharacterDamaged(CharacterStateControl characterStateControl, MonoBehaviour damageSource)
    {
        if(!hasBeenRun)
        {
            hasBeenRun = true;
            StartCoroutine(StartActivity());
        }
    }

    public override IEnumerator StartActivity()
    {
        for(int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
        {
            if (MasterControl.instance.characterTurnList[i].characterType == CharacterType.Engine_Avatar)
            {
                (MasterControl.instance.characterTurnList[i] as EnemyEngineAvatarStateControl).SetAttackMode();
            }
        }

        // GetComponent gives null when MasterControl has no LevelControlSpecialData, and the flag
        // change is then skipped.
        LevelControlSpecialData specialData = MasterControl.instance.GetComponent<LevelControlSpecialData>();
        if(specialData)
        {
            specialData.avatarsSpawnPassive = false;
        }

        yield return null;
    }
}
