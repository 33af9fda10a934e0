/*
 * Makes every PotPlantStateControl in the scene a target that enemies try to attack and that can
 * take damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelActivitySetPotPlantsAsAttackTargets : LevelActivity
{
    public override IEnumerator StartActivity()
    {
        // FindObjectsOfType returns only active objects, so inactive pots are not changed.
        PotPlantStateControl[] pots = FindObjectsOfType<PotPlantStateControl>();

        for(int i = 0; i < pots.Length; i ++)
        {
            pots[i].enemiesTryToAttack = true;
            pots[i].invincible = false;
        }

        yield return null;
    }

}
