/*
 * Spawns enemies in ordered waves like the other wave manager, but without prespawning or round
 * deferral, and lets chosen character types be left out of certain counts. It runs the base
 * PopulateEnemies before its own wave logic. Types in ignoreTypes neither hold a wave open nor
 * count against a per-type cap. They do still count toward a global group's total and in complete.
 */
using UnityEngine;

public class LevelControlManageEnemiesWavesWithIgnoreType : ManageEnemies
{
    [System.Serializable]
    public class WaveData
    {
        public CharacterType enemyType;
        public int totalToSpawn;
        public int totalInLevelAtOnce;
        public string spawnAtTag;
        public bool respawnEndOfRoundOnly;
    }

    [System.Serializable]
    public struct EnemyWave
    {
        [HeaderAttribute("Set to true if the next wave can start before all the enemies are killed in the previous wave")]
        public bool nextWaveStartsBeforeEnemiesKilled;
        [HeaderAttribute("Set to true if you want one-enemy-out-another-in. The totalInLevelAtOnce var for each enemyType is added and used as the total number of enemies allowed")]
        public bool waveIsGlobalGroup;
        [SpaceAttribute(10f)]
        public WaveData[] waveData;
    }

    int wave;
    int spawnIndex;

    public EnemyWave[] enemyWaves;

    public CharacterType[] ignoreTypes;

    public override void PopulateEnemies(bool isEndOfRound = false)
    {
        // The base behaviour runs first, before this call's wave checks.
        base.PopulateEnemies(isEndOfRound);

        if(wave < enemyWaves.Length)
        {
            EnemyWave w = enemyWaves[wave];

            bool allEnemiesDead = true;

            // Only non-ignored enemies block the wave change; with Turret ignored, a wave whose
            // budgets are spent moves on while turrets still stand.
            if(!w.nextWaveStartsBeforeEnemiesKilled)
            {
                for(int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
                {
                    if(MasterControl.instance.characterTurnList[i] is EnemyStateControl && !IsIgnoringType(MasterControl.instance.characterTurnList[i].characterType))
                    {
                        allEnemiesDead = false;
                        break;
                    }
                }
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

            // One advance per call; the new wave's entries are handled straight away.
            if(allEnemiesDead)
            {
                wave++;

                if(wave >= enemyWaves.Length)
                    return;

                w = enemyWaves[wave];
            }

            for(int j = 0; j < w.waveData.Length; j++)
            {
                // spawnIndex persists between calls and waves and is re-applied against the
                // current entry count on each pass.
                spawnIndex = Utilities.IntRepeat(spawnIndex, w.waveData.Length);

                WaveData d = w.waveData[spawnIndex];

                // From round 1 on, end-of-round-only entries are skipped on other calls while the
                // index still moves on.
                if(MasterControl.instance.roundCount > 0 && d.respawnEndOfRoundOnly && !isEndOfRound)
                {
                    spawnIndex = Utilities.IntRepeat(spawnIndex+1, w.waveData.Length);
                    continue;
                }

                spawnIndex = Utilities.IntRepeat(spawnIndex+1, w.waveData.Length);


                if(d.totalToSpawn > 0)
                {
                    bool spawn = false;

                    // The global cap is the sum of every entry's totalInLevelAtOnce, checked
                    // against all enemies in the turn list, ignored types included.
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
                        int total = 0;

                        // If this entry's own type is ignored the count stays 0, so the entry
                        // spawns whenever its cap is above zero and its budget lasts.
                        for(int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
                        {
                            if(MasterControl.instance.characterTurnList[i].characterType == d.enemyType && !IsIgnoringType(MasterControl.instance.characterTurnList[i].characterType))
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

                        // A missing field element leaves the budget for a later call.
                        if(fE)
                        {
                            d.totalToSpawn--;
                            var enemyController = InstantiateEnemy(d.enemyType);
                            enemyController.Init(fE);
                        }
                    }

                }
            }
        }
    }

    /// <summary>
    /// Unlike the wave checks, ignored types still keep this false while they are alive.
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
    /// A null or empty ignoreTypes ignores nothing.
    /// </summary>
    bool IsIgnoringType(CharacterType t)
    {
        if(ignoreTypes != null && ignoreTypes.Length > 0)
        {
            for(int i = 0; i < ignoreTypes.Length; i++)
            {
                if(ignoreTypes[i] == t)
                    return true;
            }
        }

        return false;
    }
}
