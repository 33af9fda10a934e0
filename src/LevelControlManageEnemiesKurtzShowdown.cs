/*
 * Manages a showdown level. Initial groups spawn first; once enough enemies have died, enemies are
 * topped up to a fixed total from a rotating list of backup types. Independently, when a Kurtz
 * enemy shows up in MasterControl's killed list, turrets are spawned. Each phase change returns
 * from PopulateEnemies immediately, so the new phase's work starts on the next call.
 */
using UnityEngine;

public class LevelControlManageEnemiesKurtzShowdown : ManageEnemies
{
    [System.Serializable]
    public class WaveData
    {
        public CharacterType enemyType;
        public int totalToSpawn;
        public int totalInLevelAtOnce;
        public string spawnAtTag;
        public bool prespawn;
    }

    public int numInitialEnemiesKilledBeforeNextGroup = 2;
    public bool doSpawnTurretsOnKurtzDeath = true;
    public int numberOfTurretsToSpawn = 2;

    public int totalNumberOfEnemiesAllowed = 5;

    public string backupSpawnTag = "Backup";

    [SerializeField]
    int debugWave;

    int wave;
    int spawnIndex;

    public WaveData[] initialEnemies;

    int numTurretsSpawned;

    public CharacterType[] backupTypesToSpawn;
    int currentBackupIndex;

    enum Phase
    {
        InitialEnemies,
        WaitForBackups,
        SpawnBackups
    }

    Phase phase;

    public override void PopulateEnemies(bool isEndOfRound = false)
    {
        // Each placed turret lowers numberOfTurretsToSpawn rather than raising numTurretsSpawned.
        // With 2 turrets both placed, the count drops to 0 and this check fails; a turret that
        // cannot be placed keeps the count above zero for a retry on a later call.
        if(doSpawnTurretsOnKurtzDeath && numTurretsSpawned < numberOfTurretsToSpawn)
        {
            bool turretSpawn = false;

            for(int i = 0; i < MasterControl.instance.charactersKilled.Count; i++)
            {
                if(MasterControl.instance.charactersKilled[i] is EnemyKurtzStateControl)
                {
                    turretSpawn = true;
                    break;
                }
            }

            if(turretSpawn)
            {
                // Computed once before the loop, so the decrements inside do not shorten this
                // call's attempts.
                int putativeTurrets = numberOfTurretsToSpawn - numTurretsSpawned;

                for(int i = 0; i < putativeTurrets; i++)
                {
                    if(SpawnEnemy(CharacterType.Turret))
                    {
                        numberOfTurretsToSpawn--;
                    }
                }
            }
        }


        if(phase == Phase.InitialEnemies)
        {
            bool spawnedAllEnemies = true;

            for(int i = 0; i < initialEnemies.Length; i++)
            {
                WaveData wd = initialEnemies[i];

                int numInitialEnemies = wd.totalToSpawn;

                for(int j = 0; j < numInitialEnemies; j++)
                {
                    // Only successful spawns lower the remaining count; the rest are retried next
                    // call.
                    if(SpawnEnemy(wd.enemyType, wd.prespawn, wd.spawnAtTag))
                    {
                        wd.totalToSpawn--;
                    }
                }

                if(wd.totalToSpawn > 0)
                    spawnedAllEnemies = false;
            }

            if(spawnedAllEnemies)
            {
                Debug.Log("Switching Phase!");
                phase = Phase.WaitForBackups;

                return;
            }    
        }

        else if(phase == Phase.WaitForBackups)
        {
            int numInitialEnemiesKilled = 0;

            // Counts every killed EnemyStateControl in the killed list, so with the default
            // threshold of 2 the backups start after any two enemy deaths.
            for(int i = 0; i < MasterControl.instance.charactersKilled.Count; i++)
            {
                if(MasterControl.instance.charactersKilled[i] is EnemyStateControl)
                {
                    numInitialEnemiesKilled++;
                }
            }

            if(numInitialEnemiesKilled >= numInitialEnemiesKilledBeforeNextGroup)
            {
                Debug.Log("Switching Phase to Backups!");
                phase = Phase.SpawnBackups;

                return;
            }
        }

        else if(phase == Phase.SpawnBackups)
        {
            int totalEnemies = 0;

            for(int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
            {
                if(MasterControl.instance.characterTurnList[i] is EnemyStateControl)
                {
                    totalEnemies++;
                }
            }

            // Tops up to the cap: with totalNumberOfEnemiesAllowed 5 and 3 enemies in the turn
            // list, two spawns are attempted.
            if(totalEnemies < totalNumberOfEnemiesAllowed)
            {
                int putativeEnemies = totalNumberOfEnemiesAllowed - totalEnemies;

                for(int i = 0; i < putativeEnemies; i++)
                {
                    CharacterType newEnemy = backupTypesToSpawn[currentBackupIndex];

                    if(SpawnEnemy(newEnemy, false, backupSpawnTag))
                    {
                        // The backup index advances only after a success, so a type that cannot be
                        // placed is tried again for the next slot. The advanced index is passed
                        // through Utilities.IntRepeat with the type count.
                        currentBackupIndex = Utilities.IntRepeat(currentBackupIndex+1, backupTypesToSpawn.Length);
                    }
                }
            }

        }
    }

    /// <summary>
    /// Returns whether an enemy was placed; prespawned enemies are turned to face the negative Z
    /// direction.
    /// </summary>
    bool SpawnEnemy(CharacterType enemyType, bool prespawn = false, string spawnAtTag = "")
    {
        FieldElement fE = GameField.instance.FindFieldElementForEnemy(enemyType, spawnAtTag);

        if(fE)
        {
            EnemyStateControl enemyController = InstantiateEnemy(enemyType);
            enemyController.preSpawned = prespawn;
            enemyController.Init(fE);

            if(enemyController.preSpawned)
            {
                enemyController.characterModelRef.SetRotationFromLookDirection(new Vector3(0f, 0f, -1f), true);
            }

            return true;
        }
        else
        {
            Debug.LogWarning("Couldn't find spawn position for enemy type: "+enemyType);
        }

        return false;
    }
}
