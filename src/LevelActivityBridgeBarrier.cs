/*
 * Tracks generator deaths for a bridge barrier. The first GeneratorStateControl killed starts the
 * first-stage effect and frees held mutant waves; any later generator kill hides that effect's
 * object. StartActivity does nothing, and all behaviour comes from CharacterKilled.
 */
using System.Collections;
using UnityEngine;

public class LevelActivityBridgeBarrier : LevelActivity
{
    public TriggerStandard firstStageFX;
    public LevelControlManageEnemiesWaves enemyspawner;

    enum Stage
    {
        On,
        Flickering,
        Off
    }

    /// <summary>
    /// Starts at On, the enum default; this class only ever moves it to Flickering.
    /// </summary>
    Stage stage;

    public override void CharacterKilled(CharacterStateControl characterStateControl)
    {
        if(characterStateControl is GeneratorStateControl)
        {
            if(stage == Stage.On)
            {
                firstStageFX.Activate();
                EnableMutantSpawns();
                stage = Stage.Flickering;
            }
            else if (stage == Stage.Flickering)
            {
                firstStageFX.gameObject.SetActive(false);
            }
        }
    }

    public override IEnumerator StartActivity()
    {
        yield break;
    }

    /// <summary>
    /// Rewrites every wave entry whose waitUntilRound is 999 to 1; entries with any other value
    /// keep it. A missing spawner only logs a warning.
    /// </summary>
    private void EnableMutantSpawns()
    {
        if (enemyspawner)
        {
            for (int i = 0; i < enemyspawner.enemyWaves.Length; i++)
            {
                for (int k = 0; k < enemyspawner.enemyWaves[i].waveData.Length; k++)
                {
                    if (enemyspawner.enemyWaves[i].waveData[k].waitUntilRound == 999)
                        enemyspawner.enemyWaves[i].waveData[k].waitUntilRound = 1;
                }
            }
        }
        else
            Debug.LogWarning("LevelActivityBridgeBarrier has no reference to enemy spawner!");
    }
}
