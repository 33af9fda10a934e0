/*
 * A destructible object that is hostile to no one and idles on its turn. When spawned it triggers
 * a bespoke tip. On death it plays an effect, spawns the enemy-kill pickups, runs the base kill
 * and optionally drops a heart on its tile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DestructibleBeaterStateControl : CharacterStateControl
{
    public TriggerStandard killedFX;
    public bool spawnHeartOnDestruction = true;

    public override float endPhaseDelayTime => 0f;
    public override void Init(FieldElement spawnFieldElement)
    {
        base.Init(spawnFieldElement);
        // Fires the tip on each Init, so every spawn of this object triggers it.
        TipsController.instance.TriggerBespokeTip("ROACHBEATER");
    }

    /// <summary>
    /// No actions; pauses 1.5 s only while persistent effects are active, then ends the turn.
    /// </summary>
    protected override IEnumerator EvaluateTurnPhaseCoroutine()
    {
        currTurnPhase = TurnPhase.EvaluateTurn;
        state = State.EvaluateTurn;
        if (persistentStateControl.PersistentEffectCount() > 0)
        {
            yield return new WaitForSeconds(1.5f);
        }
        turnEnded = true;
    }

    public override bool IsHostile(CharacterStateControl characterController)
    {
        return false;
    }

    public override void KillCharacter(
        MonoBehaviour killerIfKnown = null,
        Vector3 positionOfKiller = new Vector3(),
        SpecialDeathType specialDeathType = SpecialDeathType.None,
        bool informCharacterModel = true)
    {
        killedFX.transform.position = characterModelRef.transform.position;
        killedFX.Activate();


        PickupControl.instance.SpawnPickupsEnemyKilled(characterFieldElement);
        // Always passes SpecialDeathType.None to the base, whatever value was passed in.
        base.KillCharacter(killerIfKnown, positionOfKiller, SpecialDeathType.None, informCharacterModel);


        // The heart always lands on this object's tile; it is never awarded to the killer
        // directly.
        if (spawnHeartOnDestruction)
        {
            PickupControl.instance.SpawnPickup(
                PickupControl.PickupType.HealthHeart,
                characterFieldElement);
        }

    }


}
