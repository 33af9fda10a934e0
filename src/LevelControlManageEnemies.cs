/*
 * Spawns enemies from a configurable list of enemy types each time PopulateEnemies runs. Each type
 * is checked for remaining budget, a random chance, an activation round and its on-field count in
 * MasterControl's turn list. The first call is the initial spawn: it keeps the inspector order,
 * can mark enemies as prespawned and can fill each type in a block. Later calls pass the list
 * through Utilities.ShuffleList and apply per-type respawn delays, which Init must have set up
 * first. Both stop methods work by zeroing totalToSpawn, which the spawn check treats as
 * exhausted.
 */
using UnityEngine;

public class LevelControlManageEnemies : ManageEnemies
{
    [HeaderAttribute("Turn on to stop all spawning after x enemies.")]
    public bool limitTotalEnemies;

    /// <summary>
    /// Only read when limitTotalEnemies is on; spawning stops once the running spawn count reaches
    /// this value, so with the default -1 the first spawn already meets it.
    /// </summary>
    public int limitEnemyCount = -1;

    public LevelEnemyTypes[] levelEnemyTypes;

    /// <summary>
    /// Counts every enemy this component has spawned across all calls, for comparison with
    /// limitEnemyCount.
    /// </summary>
    int totalNumEnemiesSpawned;

    public bool spawnInitialEnemiesInBlock;

    /// <summary>
    /// True until the end of the first PopulateEnemies call; gates prespawning, block spawning and
    /// the respawn delay.
    /// </summary>
    bool isInitialSpawn = true;

    [System.Serializable]
    public class LevelEnemyTypes
    {
        public CharacterType enemyType;
        public int totalToSpawn;
        [UnityEngine.Range(0f, 1f)]
        public float chanceToSpawn = 1.0f;
        public int totalInLevelAtOnce;
        [UnityEngine.Serialization.FormerlySerializedAs("activateAfterTurns")]
        [SerializeField]
        public int activateWhen;
        public string spawnAtTag;
        public bool preSpawned;

        public bool useSpawnLimitCounter;
        public int turnsToWaitBeforeRespawn;
        [HideInInspector]
        public int turnLimitCounter;
    }

    public override void Init()
    {
        base.Init();

        // Start every counter full, so a type using the delay waits its whole delay before its
        // first spawn after the initial call.
        foreach(LevelEnemyTypes l in levelEnemyTypes)
            l.turnLimitCounter = l.turnsToWaitBeforeRespawn;
    }

    public override void PopulateEnemies(bool isEndOfRound = false)
    {
        // After the first call the type order is handed to Utilities.ShuffleList; the initial
        // spawn uses the inspector order.
        if(!isInitialSpawn)
            Utilities.ShuffleList(levelEnemyTypes);

        for(int i = 0; i < levelEnemyTypes.Length; i++)
        {
            var e = levelEnemyTypes[i];
            bool loopThroughSpawns = false;

            // Runs once per type, unless block spawning on the initial call sends it round again
            // after a successful spawn.
            while(!loopThroughSpawns)
            {
                bool spawn = false;

                //Check to see if enough enemies in scene compared to totalInLevelAtOnce
                //Check to see if roundCount is above the value

                if(e.totalToSpawn > 0 && Random.value <= e.chanceToSpawn && MasterControl.instance.roundCount >= e.activateWhen)
                {
                    int total = 0;

                    for(int l = 0; l < MasterControl.instance.characterTurnList.Count; l++)
                    {
                        if(MasterControl.instance.characterTurnList[l].characterType == e.enemyType)
                            total++;
                    }

                    if(total < e.totalInLevelAtOnce)
                    {
                        spawn = true;
                    }
                }


                if(!isInitialSpawn)
                {
                    if(spawn && levelEnemyTypes[i].useSpawnLimitCounter)
                    {
                        // Only calls where the type would otherwise spawn touch the counter. With
                        // turnsToWaitBeforeRespawn 2 the counter goes 2 to 1 (no spawn), then 1 to
                        // 0 (no spawn), then at 0 it refills to 2 and the spawn goes ahead: one
                        // spawn per three qualifying calls.
                        if(levelEnemyTypes[i].turnLimitCounter <= 0)
                        {
                            levelEnemyTypes[i].turnLimitCounter = levelEnemyTypes[i].turnsToWaitBeforeRespawn;
                        }
                        else
                        {
                            levelEnemyTypes[i].turnLimitCounter--;
                            spawn = false;
                        }
                    }
                }

                bool spawnedEnemy = false;

                if(spawn)
                {
                    // With no free field element totalToSpawn is left untouched, so the type is
                    // retried on a later call.
                    FieldElement fE = GameField.instance.FindFieldElementForEnemy(e.enemyType, e.spawnAtTag);

                    if(fE)
                    {
                        e.totalToSpawn--;
                        var enemyController = InstantiateEnemy(e.enemyType);

                        // Prespawned state applies only on the initial call, even for types
                        // flagged preSpawned.
                        enemyController.preSpawned = levelEnemyTypes[i].preSpawned && isInitialSpawn;

                        enemyController.Init(fE);

                        if(enemyController.preSpawned && isInitialSpawn)
                        {
                            // Turns a prespawned enemy to a right-angle direction built from its
                            // spawn locator position and the world origin.
                            enemyController.characterModelRef.SetRotationFromLookDirection(Character.CreateDirectionVectorRightAngles(fE.GetLocator().position, Vector3.zero), false);
                        }

                        totalNumEnemiesSpawned++;

                        if(limitTotalEnemies && totalNumEnemiesSpawned >= limitEnemyCount)
                        {
                            // Zeroing every budget stops the remaining types too; break leaves
                            // only this type's loop, and the later types then fail the
                            // totalToSpawn check.
                            StopAllEnemiesSpawning();
                            break;
                        }

                        spawnedEnemy = true;
                    }
                }

                loopThroughSpawns = true;

                // Block mode repeats the same type until a spawn fails, for example when its count
                // reaches totalInLevelAtOnce, its budget runs out, the chance roll fails or no
                // field element is found.
                if(spawnedEnemy && isInitialSpawn && spawnInitialEnemiesInBlock)
                {
                    spawn = false;
                    loopThroughSpawns = false;
                }
                
            }
        }

        isInitialSpawn = false;
    }

    public void StopEnemySpawning(CharacterType characterType)
    {
        for(int i = 0; i < levelEnemyTypes.Length; i++)
        {
            // CharacterType.Clover matches every entry here and zeroes all budgets.
            if(levelEnemyTypes[i].enemyType == characterType || characterType == CharacterType.Clover)
                levelEnemyTypes[i].totalToSpawn = 0;
        }
    }

    public void StopAllEnemiesSpawning()
    {
        for(int i = 0; i < levelEnemyTypes.Length; i++)
        {
            levelEnemyTypes[i].totalToSpawn = 0;
        }
    }
}
