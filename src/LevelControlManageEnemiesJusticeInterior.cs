/*
 * Runs a level with a fixed set of initial enemies plus escalating waves of Engine_Avatar enemies.
 * The initial groups are retried on each call until every group's remaining count reaches zero.
 * Avatar waves begin only after CharacterDamaged reports a hit on a character that is not an
 * avatar. A wave of 1, then 2, then 4 avatars is topped up until full. Once all of that wave's
 * avatars are dead or destroyed, the next size is chosen and spawning waits for another such hit.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelControlManageEnemiesJusticeInterior : ManageEnemies
{
    [System.Serializable]
    public class InitialEnemy
    {
        public CharacterType enemyType;

        public int totalToSpawn;
        public string spawnAtTag;
    }

    public InitialEnemy[] initialEnemies;

    bool allEnemiesSpawned = false;

    bool doSpawnAvatars;

    int avatarSpawnIndex;

    /// <summary>
    /// Wave sizes indexed by avatarSpawnIndex, which is clamped to the last entry, so every wave
    /// after the third also has 4.
    /// </summary>
    int[] numAvatarsToSpawnSequence = {
        1, 2, 4
    };

    List<EnemyStateControl> avatars;

    public override void Init()
    {
        // Created here, so Init must run before PopulateEnemies or CharacterDamaged use the list.
        avatars = new List<EnemyStateControl>();
        base.Init();
    }

    public override void PopulateEnemies(bool isEndOfRound = false)
    {
        if(!allEnemiesSpawned)
        {
            bool spawnedAllEnemies = true;

            for(int i = 0; i < initialEnemies.Length; i++)
            {
                var ie = initialEnemies[i];

                int numInitialEnemies = ie.totalToSpawn;

                for(int j = 0; j < numInitialEnemies; j++)
                {
                    // Each successful spawn lowers the group's remaining count; failed ones stay
                    // counted and are retried next call.
                    if(SpawnEnemy(ie.enemyType, true, ie.spawnAtTag))
                    {
                        ie.totalToSpawn--;
                    }
                }

                if(ie.totalToSpawn > 0)
                    spawnedAllEnemies = false;
            }

            if(spawnedAllEnemies)
                allEnemiesSpawned = true;
        }

        int numAvatarsToSpawn = numAvatarsToSpawnSequence[avatarSpawnIndex];

        // Spawns only the shortfall, so avatars that failed to place are attempted again on later
        // calls. The death check in the other branch runs only once the wave is full.
        if(doSpawnAvatars && avatars.Count < numAvatarsToSpawn)
        {
            if(avatars.Count < numAvatarsToSpawn)
            {
                int spawnAmount = numAvatarsToSpawn - avatars.Count;

                for(int j = 0; j < spawnAmount; j++)
                {
                    var spawnedAvatar = SpawnEnemy(CharacterType.Engine_Avatar, false);

                    if(spawnedAvatar)
                    {
                        // Every avatar but the last of a batch gets a quick spawn: a batch of 1
                        // gets none, and a batch of 2 quick-spawns only the first.
                        if(spawnAmount > 0 && j < spawnAmount - 1) 
                        {
                            ((EngineAvatar)spawnedAvatar.characterModelRef).SetQuickSpawn();
                        }

                        avatars.Add(spawnedAvatar);
                    }

                    
                }
            }
        }

        else if(doSpawnAvatars && avatars.Count == numAvatarsToSpawn)
        {
            bool avatarsDead = true;

            for(int i = 0; i < avatars.Count; i++)
            {
                // A destroyed (null) avatar counts as dead.
                if(avatars[i] != null && avatars[i].state != CharacterStateControl.State.Killed)
                {
                    avatarsDead = false;
                    break;
                }
            }

            if(avatarsDead)
            {
                avatars.Clear();
                avatarSpawnIndex++;

                if(avatarSpawnIndex >= numAvatarsToSpawnSequence.Length)
                    avatarSpawnIndex = numAvatarsToSpawnSequence.Length - 1;

                // Starting the next wave needs another hit on a non-avatar character.
                doSpawnAvatars = false;
            }
        }
    }

    public override void CharacterDamaged(CharacterStateControl character)
    {
        if(!(character is EnemyEngineAvatarStateControl))
        {
            doSpawnAvatars = true;
        }
    }

    /// <summary>
    /// Returns the new controller, or null with a logged warning when no field element fits the
    /// type and tag.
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
}
