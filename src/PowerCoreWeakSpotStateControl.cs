/*
 * A destructible barrier that, on death, first stops enemies, players and collectibles from
 * spawning on its field element, then runs the normal barrier death.
 */
using UnityEngine;

public class PowerCoreWeakSpotStateControl : DestructibleBarrierStateControl {
    public override void KillCharacter(MonoBehaviour killerIfKnown, Vector3 positionOfKiller, SpecialDeathType specialDeathType, bool informCharacterModel = true) {
        if (characterFieldElement) {
            characterFieldElement.allowEnemySpawn = false;
            characterFieldElement.allowPlayerSpawn = false;
            characterFieldElement.allowCollectibleSpawn = false;
        }
        base.KillCharacter(killerIfKnown, positionOfKiller, specialDeathType, informCharacterModel);
    }
}
