/*
 * Spawns enemies in ordered waves, each a set of WaveData entries with a remaining budget, an
 * on-field cap and optional round-based deferral. PopulateEnemies advances to the next wave once
 * the current one has nothing left to spawn and, unless overlap is allowed, no enemies remain in
 * MasterControl's turn list. It then walks the wave's entries from a carried-over start index,
 * spawning at most one enemy per entry per call. EnemyWave is a struct, but its local copies share
 * the same WaveData objects, so changes to counts and waits persist. complete reports the end of
 * the last wave, and ForceToWave and the stop methods override the schedule.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelControlManageEnemiesWaves : ManageEnemies
{
    [System.Serializable]
    public class WaveData
    {
        public CharacterType enemyType;
        public int totalToSpawn;
        public int totalInLevelAtOnce;
        public string spawnAtTag;
        public bool prespawn;
        public bool respawnEndOfRoundOnly;
        /// <summary>
        /// Deferral applies only while this is above zero, so the default -1 never defers.
        /// </summary>
        public int waitUntilRound = -1;
    }

    [System.Serializable]
    public struct EnemyWave
    {
        [HeaderAttribute("Set to true if the next wave can start before all the enemies are killed in the previous wave")]
        public bool nextWaveStartsBeforeEnemiesKilled;
        [HeaderAttribute("Set to true if you want one-enemy-out-another-in. The totalInLevelAtOnce var for each enemyType is added and used as the total number of enemies allowed")]
        public bool waveIsGlobalGroup;
        [HeaderAttribute("Set to true and once the previous group is complete all the wait times will be set to zero.")]
        public bool resetWaitToZeroNoEnemies;
        [SpaceAttribute(10f)]
        public WaveData[] waveData;
    }

    [SerializeField]
    int debugWave;

    int wave;
    /// <summary>
    /// Carried between calls and waves, so the entry examined first continues from where the
    /// previous call stopped.
    /// </summary>
    int spawnIndex;

    public EnemyWave[] enemyWaves;

    public override void Init()
    {
        base.Init();
    }

    public override void PopulateEnemies(bool isEndOfRound = false)
    {
        if(wave < enemyWaves.Length)
        {
            EnemyWave w = enemyWaves[wave];

            bool allEnemiesDead = true;
            int numEnemiesAlive = 0;

            for(int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
            {
                if(MasterControl.instance.characterTurnList[i] is EnemyStateControl)
                {
                    numEnemiesAlive++;
                }
            }

            // A wave that allows overlap counts as cleared even with enemies alive, leaving only
            // the remaining-budget check below.
            if(!w.nextWaveStartsBeforeEnemiesKilled)
            {
                if(numEnemiesAlive > 0)
                    allEnemiesDead = false;
            }

            if(allEnemiesDead)
            {
                for(int i = 0; i < w.waveData.Length; i++)
                {
                    if(w.waveData[i].totalToSpawn > 0)
                    {
                        allEnemiesDead = false;
                        break;
                    }
                }
            }

            // At most one wave advance per call; the new wave's entries are then processed in the
            // same call.
            if(allEnemiesDead)
            {
                wave++;

                if(wave >= enemyWaves.Length)
                    return;

                w = enemyWaves[wave];
            }

            // Uses the enemy count taken before this call's spawning. Zeroing waitUntilRound is
            // permanent and turns off deferral for the whole wave.
            if(w.resetWaitToZeroNoEnemies && numEnemiesAlive == 0)
            {
                for(int i = 0; i < w.waveData.Length; i++)
                {
                    w.waveData[i].waitUntilRound = 0;
                }
            }

            for(int j = 0; j < w.waveData.Length; j++)
            {
                // Re-applied on each pass because a new wave may have fewer entries than the index
                // left by the previous one.
                spawnIndex = Utilities.IntRepeat(spawnIndex, w.waveData.Length);

                WaveData d = w.waveData[spawnIndex];

                // From round 1 on, entries flagged respawnEndOfRoundOnly are skipped unless the
                // call comes at the end of a round; the index still moves on so the rotation stays
                // in step.
                if(MasterControl.instance.roundCount > 0 && d.respawnEndOfRoundOnly && !isEndOfRound)
                {
                    spawnIndex = Utilities.IntRepeat(spawnIndex+1, w.waveData.Length);
                    continue;
                }

                spawnIndex = Utilities.IntRepeat(spawnIndex+1, w.waveData.Length);

                bool waiting = false;

                // A deferred entry waits whenever active enemies remain or it is round 0. With
                // none active, it spawns early once due entries (waitUntilRound at or below the
                // current round, skipping index j) have nothing left. For example, waitUntilRound
                // 5 at round 3 spawns as soon as those due entries are at zero.
                if(d.waitUntilRound > 0 && MasterControl.instance.roundCount < d.waitUntilRound)
                {
                    //Defer the spawn
                    if(MasterControl.instance.GetActiveEnemyControllers().Count > 0 || MasterControl.instance.roundCount == 0)
                    {
                        waiting = true;
                    }
                    else
                    {
                        //Check if the other groups are finished
                        int numRemaining = 0;

                        for(int k = 0; k < w.waveData.Length; k++)
                        {
                            if(k != j && w.waveData[k].waitUntilRound <= MasterControl.instance.roundCount)
                            {
                                numRemaining += w.waveData[k].totalToSpawn;
                            }
                        }

                        if(numRemaining > 0)
                            waiting = true;
                    }
                }


                if(d.totalToSpawn > 0 && !waiting)
                {
                    bool spawn = false;

                    // In a global group the cap is the sum of every entry's totalInLevelAtOnce,
                    // and every enemy in the turn list counts against it. Caps of 2 and 3 allow 5,
                    // so with 4 enemies present one more may spawn, whatever this entry's type is.
                    if(w.waveIsGlobalGroup)
                    {
                        int totalEnemiesLimit = 0;
                        int totalEnemies = 0;

                        for(int i = 0; i < w.waveData.Length; i++)
                        {
                            totalEnemiesLimit += w.waveData[i].totalInLevelAtOnce;
                        }

                        for(int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
                        {
                            if(MasterControl.instance.characterTurnList[i] is EnemyStateControl)
                            {
                                totalEnemies++;
                            }
                        }

                        if(totalEnemies < totalEnemiesLimit)
                        {
                            spawn = true;
                        }
                    }
                    else
                    {
                        // Otherwise only characters of this entry's type count against its own
                        // cap.
                        int total = 0;

                        for(int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
                        {
                            if(MasterControl.instance.characterTurnList[i].characterType == d.enemyType)
                                total++;
                        }

                        if(total < d.totalInLevelAtOnce)
                        {
                            spawn = true;
                        }
                    }

                    

                    if(spawn)
                    {
                        FieldElement fE = GameField.instance.FindFieldElementForEnemy(d.enemyType, d.spawnAtTag);

                        // A missing field element leaves the budget untouched for a later try.
                        if(fE)
                        {
                            d.totalToSpawn--;
                            var enemyController = InstantiateEnemy(d.enemyType);
                            enemyController.preSpawned = d.prespawn;
                            enemyController.Init(fE);
                        }
                    }

                }
            }
        }
    }

    /// <summary>
    /// Zeroes every budget in every wave; each wave then counts as finished once its enemies are
    /// gone.
    /// </summary>
    public void StopAllSpawning()
    {
        for(int i = 0; i < enemyWaves.Length; i++)
        {
            for(int j = 0; j < enemyWaves[i].waveData.Length; j++)
            {
                enemyWaves[i].waveData[j].totalToSpawn = 0;
            }
        }
    }

    /// <summary>
    /// index must be a valid wave position. The struct copy still reaches the shared WaveData
    /// objects, so the zeroing persists.
    /// </summary>
    public void StopSpawningWave(int index)
    {
        EnemyWave w = enemyWaves[index];

        for(int j = 0; j < w.waveData.Length; j++)
        {
            w.waveData[j].totalToSpawn = 0;
        }
    }

    /// <summary>
    /// True only once the wave index has passed the last wave and no EnemyStateControl is left in
    /// the turn list; the wave index moves only inside PopulateEnemies.
    /// </summary>
    public bool complete
    {
        get
        {
            if(wave >= enemyWaves.Length)
            {
                for(int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
                {
                    if(MasterControl.instance.characterTurnList[i] is EnemyStateControl)
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Spawns every enemy still budgeted for newWave at once, ignoring caps, deferral and
    /// end-of-round rules, and leaves the current wave index unchanged. An out-of-range newWave
    /// spawns nothing, but stopAllSpawning still applies.
    /// </summary>
    public void ForceToWave(int newWave, bool forceSpawnAnim = false, bool stopAllSpawning = true)
    {
        if(newWave < enemyWaves.Length)
        {
            EnemyWave w = enemyWaves[newWave];

            List<EnemyStateControl> spawnedEnemyList = new List<EnemyStateControl>();
            List<FieldElement> spawnFE = new List<FieldElement>();

            foreach(var wd in w.waveData)
            {
                int numToSpawn = wd.totalToSpawn;

                // numToSpawn is read up front; a failed placement is skipped and its enemy stays
                // in the budget.
                for(int j = 0; j < numToSpawn; j++)
                {
                    FieldElement fE = GameField.instance.FindFieldElementForEnemy(wd.enemyType, wd.spawnAtTag);

                    if(fE)
                    {
                        var enemyController = InstantiateEnemy(wd.enemyType);

                        spawnedEnemyList.Add(enemyController);
                        spawnFE.Add(fE);

                        enemyController.Init(fE);
                        wd.totalToSpawn--;
                    }
                }
            }

            // Shows each new model and runs its ForceSpawn coroutine on this component.
            if(forceSpawnAnim)
            {
                for(int i = 0; i < spawnedEnemyList.Count; i++)
                {
                    spawnedEnemyList[i]. characterModelRef.gameObject.SetActive(true);

                    StartCoroutine(spawnedEnemyList[i]. characterModelRef.ForceSpawn(null));
                }
            }
        }

        // By default every budget is zeroed afterwards, so PopulateEnemies spawns nothing more and
        // only steps through the remaining waves.
        if(stopAllSpawning)
            StopAllSpawning();
    }

    /// <summary>
    /// Includes leftovers from waves already passed as well as future waves.
    /// </summary>
    public int CountUnSpawnedEnemies()
    {
        int n = 0;

        for(int i = 0; i < enemyWaves.Length; i++)
        {
            for(int j = 0; j < enemyWaves[i].waveData.Length; j++)
            {
                n += enemyWaves[i].waveData[j].totalToSpawn;
            }
        }

        return n;
    }

    /// <summary>
    /// Counts from MasterControl's active enemy controllers, not from the turn list used elsewhere
    /// in this class.
    /// </summary>
    public int CountEnemiesOfType(CharacterType ct)
    {
        int n = 0;

        var ecs = MasterControl.instance.GetActiveEnemyControllers();

        foreach(var e in ecs)
        {
            if(e.characterType == ct)
                n++;
        }

        return n;
    }
}
