/*
 * Locks every unlocked ExitPoint in the scene, then after one second swaps the level's primary
 * objective to newPrimary and waits until the new-primary banner is no longer active.
 */
using System.Collections;
using UnityEngine;

public class LevelActivityDestroyExposedPowerCore : LevelActivity
{
    public MissionObjective newPrimary;

    public override IEnumerator StartActivity()
    {
        ExitPoint[] exitPoints = FindObjectsOfType<ExitPoint>();
        for (int i = 0; i < exitPoints.Length; i++)
        {
            // Exits that are already locked are left alone, so Lock is called only on unlocked
            // ones.
            if (!exitPoints[i].IsLocked())
            {
                exitPoints[i].Lock();
            }
        }

        yield return new WaitForSeconds(1f);

        MasterControl.instance.currLevelControl.SwapPrimaryObjective(newPrimary);
        UITransitionNewPrimary.instance.Activate(newPrimary.GetUIMissionName());
        while (UITransitionNewPrimary.instance.isActivated)
        {
            yield return null;
        }

        yield return null;
    }
}
