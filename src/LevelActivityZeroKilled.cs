/*
 * Plays a scripted sequence after a one-second pause: a conversation, Zero's beam-out through the
 * chapter control, then a second conversation. It then empties the first enemy wave and swaps in a
 * new primary objective. The activity finishes only once the new-objective banner is no longer
 * active. One completion callback serves both conversations because its captured flag is reset
 * between them.
 */
using System;
using System.Collections;
using UnityEngine;

public class LevelActivityZeroKilled : LevelActivity
{
    // Set
    public string conversationFileName;
    public string conversationPostBeamOut;
    public MissionObjective newPrimaryObjective;

    // Private
    private ZeroChapter1Control zeroChapter1Control;

    /// <summary>
    /// StartActivity calls Despawn on this reference, so Init must run before the activity starts.
    /// </summary>
    public void Init(ZeroChapter1Control zeroChapter1Control)
    {
        this.zeroChapter1Control = zeroChapter1Control;
    }

    // === ILevelActivity functions ==============================

    public override IEnumerator StartActivity()
    {
        yield return new WaitForSeconds(1f);

        bool dialogueComplete = false;
        Action dialogueEnd = () =>
        { dialogueComplete = true; };

        DialogueController2.instance.LoadDialogue(conversationFileName, dialogueEnd);

        while (!dialogueComplete)
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);

        // Beam out
        yield return StartCoroutine(zeroChapter1Control.Despawn());

        yield return new WaitForSeconds(0.25f);

        // Reset so the shared callback can signal the end of the second conversation, not the
        // first.
        dialogueComplete = false;

        DialogueController2.instance.LoadDialogue(conversationPostBeamOut, dialogueEnd);

        while (!dialogueComplete)
        {
            yield return null;
        }

        // Break enemy waves to end level fight
        var waveController = MasterControl.instance.currLevelControl.levelControlManageEnemies as LevelControlManageEnemiesWaves;

        // With every spawn count in wave 0 at zero and the next wave allowed to start early, that
        // wave stops producing enemies.
        foreach (var waveData in waveController.enemyWaves[0].waveData)
        {
            waveData.totalToSpawn = 0;
        }

        waveController.enemyWaves[0].nextWaveStartsBeforeEnemiesKilled = true;

        MasterControl.instance.currLevelControl.SwapPrimaryObjective(newPrimaryObjective);
        UITransitionNewPrimary.instance.Activate(newPrimaryObjective.GetUIMissionName());

        while (UITransitionNewPrimary.instance.isActivated)
        {
            yield return null;
        }
    }
}
