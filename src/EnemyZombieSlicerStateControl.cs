/*
 * Enemy that starts passive with a short path range and turns active after a countdown of start
 * phases or on taking damage. Init enters the passive state and subscribes to damage events. Each
 * start phase counts turnsUntilRage down. When it reaches zero while the enemy is alive, passive
 * and able to both attack and move, the rage sequence runs and raises the path range and animation
 * speed.
 */
using UnityEngine;
using System.Collections;

public class EnemyZombieSlicerStateControl : EnemyStateControl
{
    public enum SlicerState
    {
        PASSIVE,
        ACTIVE,
    }

    [Space(10)]
    [Header("Slicer vars------------------")]

    public SlicerState slicerState = SlicerState.PASSIVE;

    public int pathLimitPassive = 2;
    public int pathLimitActive = 10;
    public int turnsUntilRage = 2;
    public float animSpeedPassive = 1f;
    public float animSpeedActive = 1.1f;

    ZombieSlicer slicerModel;

    public override void Init(FieldElement spawnFieldElement)
    {
        base.Init(spawnFieldElement);

        slicerModel = characterModelRef as ZombieSlicer;

        StartCoroutine(GoPassive());

        receiveDamageEvents += ActiveOnReceiveDamage;
    }

    protected override IEnumerator StartPhaseCoroutine()
    {
        yield return StartCoroutine( base.StartPhaseCoroutine() );

        // Example: with turnsUntilRage 2, the second start phase brings it to 0 and triggers rage
        // if the other conditions hold; the count stops at 0 rather than going negative.
        if (turnsUntilRage > 0)
            turnsUntilRage--;

        if (IsAlive() && slicerState == SlicerState.PASSIVE && turnsUntilRage <= 0 && persistentStateControl.CanAttack() && persistentStateControl.CanMove() )
        {
            yield return StartCoroutine(GoActive());
        }
    }

    IEnumerator GoPassive()
    {
        characterModelRef.animator.speed = animSpeedPassive;

        slicerState = SlicerState.PASSIVE;

        enemyPathFinder.rangeLimit = pathLimitPassive;

        slicerModel.Docile();

        yield return null;
    }

    IEnumerator GoActive()
    {

        PlayerStateControl nearestPlayer = MasterControl.instance.GetNearestPlayerToPosition(characterModelRef.transform.position);
        if (nearestPlayer)
            yield return StartCoroutine(characterModelRef.FacePosition(nearestPlayer.characterModelRef.transform.position));

        // The state switches to ACTIVE before the rage animation, so damage taken during it no
        // longer resets the countdown.
        slicerState = SlicerState.ACTIVE;

        yield return StartCoroutine(slicerModel.Rage());

        enemyPathFinder.rangeLimit = pathLimitActive;

        characterModelRef.animator.speed = animSpeedActive;

        yield return new WaitForSeconds(0.5f);
    }

    public void ActiveOnReceiveDamage(CharacterStateControl characterDamaged, MonoBehaviour damageSource, int damage)
    {
        if (IsAlive() && slicerState == SlicerState.PASSIVE)
        {
            // Damage while passive makes the next start phase trigger rage, provided the enemy can
            // then attack and move.
            turnsUntilRage = 0;
        }
    }
}
