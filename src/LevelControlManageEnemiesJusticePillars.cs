/*
 * Runs a level in three phases. First come the initial enemy groups, then a second group released
 * after CharacterDamaged reports a hit on the Malware Spike, then no further group spawning.
 * Alongside the phases, every call checks the tracked Engine_Avatar enemies and, once none is
 * alive, spawns a fresh batch of 2, then 4, then 6 avatars. Avatars spawned before the Malware
 * Spike is hit are put in patrol mode, and only the very first batch is prespawned.
 * disableAllSpawning halts both the phases and the avatars.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelControlManageEnemiesJusticePillars : ManageEnemies
{
    [System.Serializable]
    public class EnemyGroup
    {
        public CharacterType enemyType;

        public int totalToSpawn;
        public string spawnAtTag;
        public bool preSpawned;
    }

    public EnemyGroup[] initialEnemies;

    int avatarSpawnIndex;

    bool prespawnAvatars = true;

    public bool avatarsSpawnPassive = true;

    int[] numAvatarsToSpawnSequence = {
        2, 4, 6
    };

    List<EnemyEngineAvatarStateControl> avatars;

    public EnemyGroup[] enemiesPostAttack;

    enum Phase
    {
        InitialEnemies,
        AttackEnemies,
        Complete
    }

    Phase phase;

    bool malwareSpikeAttacked = false;

    public bool disableAllSpawning;

    public override void Init()
    {
        base.Init();
        avatars = new List<EnemyEngineAvatarStateControl>();

        prespawnAvatars = true;
    }

    public override void PopulateEnemies(bool isEndOfRound = false)
    {
        if(disableAllSpawning)
            return;

        if(phase == Phase.InitialEnemies)
        {
            bool spawnedAllEnemies = true;

            for(int i = 0; i < initialEnemies.Length; i++)
            {
                int numInitialEnemies = initialEnemies[i].totalToSpawn;

                for(int j = 0; j < numInitialEnemies; j++)
                {
                    if(SpawnEnemy(initialEnemies[i].enemyType, initialEnemies[i].preSpawned, initialEnemies[i].spawnAtTag))
                    {
                        initialEnemies[i].totalToSpawn--;
                    }

                    // Any group that still had enemies at the start of the call marks the phase
                    // unfinished. The phase therefore moves on only during a later call that finds
                    // every count already at zero.
                    spawnedAllEnemies = false;
                }
            }

            if(spawnedAllEnemies)
            {
                phase = Phase.AttackEnemies;
            }
        }
        else if(phase == Phase.AttackEnemies)
        {
            // The post-attack group waits for the Malware Spike flag and finishes the same way,
            // one call after its last enemy is placed.
            if(malwareSpikeAttacked)
            {
                bool spawnedAllEnemies = true;

                for(int i = 0; i < enemiesPostAttack.Length; i++)
                {
                    int numInitialEnemies = enemiesPostAttack[i].totalToSpawn;

                    for(int j = 0; j < numInitialEnemies; j++)
                    {
                        if(SpawnEnemy(enemiesPostAttack[i].enemyType, enemiesPostAttack[i].preSpawned, enemiesPostAttack[i].spawnAtTag))
                        {
                            enemiesPostAttack[i].totalToSpawn--;
                        }

                        spawnedAllEnemies = false;
                    }
                }

                if(spawnedAllEnemies)
                {
                    phase = Phase.Complete;
                }
            }
        }

        // An empty list counts as all killed, so the first call spawns a batch at once. If no
        // avatar of a batch could be placed, the next size is tried on the following call.
        if(AllAvatarsKilled())
        {
            avatars.Clear();

            int spawnAmount = numAvatarsToSpawnSequence[avatarSpawnIndex];

            // Advance and clamp, so sizes run 2, 4, 6, 6 and so on.
            avatarSpawnIndex = Mathf.Min(avatarSpawnIndex+1, numAvatarsToSpawnSequence.Length-1);

            for(int j = 0; j < spawnAmount; j++)
            {
                // The as cast yields null for a controller of another type, and that result is
                // then skipped.
                var spawnedAvatar = SpawnEnemy(CharacterType.Engine_Avatar, prespawnAvatars) as EnemyEngineAvatarStateControl;

                if(spawnedAvatar)
                {
                    // Later batches quick-spawn all but their last avatar; the prespawned first
                    // batch gets none.
                    if(spawnAmount > 0 && !prespawnAvatars && j < spawnAmount - 1) 
                    {
                        ((EngineAvatar)spawnedAvatar.characterModelRef).SetQuickSpawn();
                    }

                    avatars.Add(spawnedAvatar);

                    if(!malwareSpikeAttacked)
                        spawnedAvatar.SetPatrolMode();
                }
            }

            // Only the first batch is ever prespawned.
            prespawnAvatars = false;
        }
    }

    //Passive mode until the Malware Spike attacks

    bool AllAvatarsKilled()
    {
        bool killed = true;

        for(int i = 0; i < avatars.Count; i++)
        {
            // Null entries count as killed.
            if(avatars[i] != null && avatars[i].state != CharacterStateControl.State.Killed)
            {
                killed = false;
                break;
            }
        }

        return killed;
    }

    public override void CharacterDamaged(CharacterStateControl character)
    {
        // Only damage to the Malware Spike releases the post-attack group and stops new avatars
        // from being put in patrol mode.
        if(character is MalwareSpikeStateControl)
        {
            malwareSpikeAttacked = true;
        }
    }

    /// <summary>
    /// Returns the controller, or null with a logged warning when no field element fits the type
    /// and tag.
    /// </summary>
    EnemyStateControl SpawnEnemy(CharacterType enemyType, bool preSpawn, string spawnAtTag = "")
    {
        FieldElement fE = GameField.instance.FindFieldElementForEnemy(enemyType, spawnAtTag);

        if(fE)
        {
            EnemyStateControl enemyController = InstantiateEnemy(enemyType);

            enemyController.preSpawned = preSpawn;
            enemyController.Init(fE);

            return enemyController;
        }
        else
        {
            Debug.LogWarning("Couldn't find spawn position for enemy type: "+enemyType);
        }

        return null;
    }

    /// <summary>
    /// Sums the post-attack counts not yet spawned, so the figure falls as that group appears.
    /// </summary>
    public int GetNumberOfEnemiesInSecondGroup()
    {
        int n = 0;

        for(int i = 0; i < enemiesPostAttack.Length; i++)
        {
            n += enemiesPostAttack[i].totalToSpawn;
        }

        return n;
    }
}
