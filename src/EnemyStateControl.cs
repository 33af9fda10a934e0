/*
 * Drives a grid enemy's turn on top of CharacterStateControl. Each start phase clears
 * evaluatedMovement; the evaluate coroutine then plans a move on its first pass, and on a later
 * pass either attacks the closest hostile in vision or, if useUpAllTurnsWithMovement is set, plans
 * another move. IsHostile picks targets, and FlipHostileLogic turns the enemy against other
 * enemies until a given number of turn-complete events have fired. Health changes are clamped at
 * minimumHealth and then call an overridable hook, and a kill spawns pickups plus an optional
 * heart. DrainTargetPowerCharge is a coroutine that empties one special power of a player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyStateControl : CharacterStateControl
{
    /// <summary>
    /// When set, an enemy that has already moved and cannot attack keeps planning new moves instead
    /// of giving up its remaining actions.
    /// </summary>
    public bool useUpAllTurnsWithMovement;

    protected EnemyPathFinder enemyPathFinder;

    /// <summary>
    /// Reset at each start phase; marks that this turn's first action has been spent on planning
    /// movement.
    /// </summary>
    protected bool evaluatedMovement;
    /// <summary>
    /// While true, IsHostile targets other enemies instead of players; set by FlipHostileLogic and
    /// cleared by ResetHostileLogic.
    /// </summary>
    protected bool flippedHostileLogic;

    public bool hasGobbledJusticeCoin;
    public bool spawnHeartOnDeath = true;

    /// <summary>
    /// Floor for currHealth: ModifyHealth raises health back to this value whenever a change leaves
    /// it lower, so with the default 0 it is never left negative there.
    /// </summary>
    public int minimumHealth;

    public override void Init(FieldElement spawnFieldElement)
    {
        base.Init(spawnFieldElement);

        enemyPathFinder = GetComponent<EnemyPathFinder>();

        // Resets the spawn tile's turnsSinceLastSpawn counter when an enemy is placed on it.
        spawnFieldElement.turnsSinceLastSpawn = 0;
    }

    protected override IEnumerator StartPhaseCoroutine()
    {
        evaluatedMovement = false;

        return base.StartPhaseCoroutine();
    }

    protected override IEnumerator EvaluateTurnPhaseCoroutine()
    {
        state = State.EvaluateTurn;
        bool evalLoopDone = false;
        while (!evalLoopDone)
        {
            // Waits a frame before every check, so each pass through the loop takes at least one
            // frame.
            yield return 0;
            if (endTurnRequested)
            {
                turnEnded = true;
                evalLoopDone = true;
            }
            else if (!IsAlive())
            {
                turnEnded = true;
                evalLoopDone = true;
            }
            else if (MasterControl.instance.currLevelControl.isCompletedOrFailed())
            {
                turnEnded = true;
                evalLoopDone = true;
            }
            else if (numActionsRemainThisTurn > 0)
            {
                if (!evaluatedMovement)
                {
                    // The first pass with actions left only plans a path and leaves the loop; the
                    // turn is not marked ended, so a later evaluation reaches the attack branch
                    // below.
                    evaluatedMovement = true;
                    CreateMovementPath();

                    evalLoopDone = true;
                }
                else
                {
                    // Once movement has been planned this turn, attacking takes priority over
                    // moving again.
                    CharacterStateControl closestCharInRange = characterVision.ClosestHostileInRange();
                    if (closestCharInRange != null && persistentStateControl.CanAttack())
                    {
                        yield return StartCoroutine(AttackActionCoroutine(closestCharInRange.characterFieldElement, closestCharInRange.characterModelRef));
                    }
                    else
                    {
                        if (useUpAllTurnsWithMovement)
                        {
                            CreateMovementPath();

                            // An empty path means no move is possible, so the turn ends; otherwise
                            // a half-second pause follows before the loop is left.
                            if (movementPath == null || movementPath.Count == 0)
                            {
                                turnEnded = true;
                            }
                            else
                            {
                                yield return new WaitForSeconds(0.5f);
                            }
                        }
                        else
                        {
                            numActionsRemainThisTurn = 0;
                            turnEnded = true;
                            evalLoopDone = true;
                        }
                    }

                    // Every branch after the first movement leaves the loop after one action,
                    // whether it attacked, planned a move or ended the turn.
                    evalLoopDone = true;
                }
            }
            else
            {
                turnEnded = true;
                evalLoopDone = true;
            }
        }
    }

    /// <summary>
    /// The path from GenerateMove loses its first entry, and a path with fewer than two entries is
    /// cleared so nothing is left to walk; for example 3 entries become 2, while 1 entry becomes 0.
    /// </summary>
    protected virtual void CreateMovementPath()
    {
        movementPath = enemyPathFinder.GenerateMove();
        if (movementPath.Count >= 2)
        {
            movementPath.RemoveAt(0);
        }
        else
        {
            movementPath.Clear();
        }
    }

    public override void KillCharacter(MonoBehaviour killerIfKnown, Vector3 positionOfKiller, SpecialDeathType specialDeathType, bool informCharacterModel = true)
    {
        // Pickups are spawned before the base kill runs and the heart after it, both on the tile
        // the enemy occupied.
        PickupControl.instance.SpawnPickupsEnemyKilled(characterFieldElement);

        base.KillCharacter(killerIfKnown, positionOfKiller, specialDeathType, informCharacterModel);

        if (spawnHeartOnDeath)
        {
            PickupControl.instance.SpawnPickup(PickupControl.PickupType.HealthHeart, characterFieldElement);
        }

    }

    public override bool IsHostile(CharacterStateControl characterController)
    {
        // With the logic flipped, only other enemies count as hostile; this one never does, and
        // players are not hostile either.
        if (flippedHostileLogic)
        {
            if (characterController is EnemyStateControl && characterController != this)
            {
                return true;
            }
        }
        else
        {
            // Normally players are hostile, nitrium boxes are not, psychic wards are only when not
            // enemy-owned, pot plants follow their enemiesTryToAttack flag, and every other
            // character is not.
            if (characterController is PlayerStateControl)
            {
                return true;
            }
            else if (characterController is DestructibleNitriumBoxStateControl)
            {
                return false;
            }
            else if (characterController is PsychicWardStateControl)
            {
                return !(characterController as PsychicWardStateControl).enemyOwned;
            }
            else if(characterController is PotPlantStateControl)
            {
                return (characterController as PotPlantStateControl).enemiesTryToAttack;
            }
        }

        return false;
    }

    /// <summary>
    /// Starts a coroutine that clears the flip after resetInTurns turn-complete events; a value
    /// below 1 clears it at once.
    /// </summary>
    public void FlipHostileLogic(int resetInTurns)
    {
        flippedHostileLogic = true;

        StartCoroutine(ResetHostileLogic(resetInTurns));
    }

    private IEnumerator ResetHostileLogic(int numberOfTurns)
    {
        if (numberOfTurns < 1)
        {
            flippedHostileLogic = false;
            yield break;
        }
            
        var flippedFX = EnvironmentControl.instance.GetFlippedHostileFX();
        flippedFX.Activate(characterModelRef.gameObject);

        bool turnComplete = false;

        // Each turn-complete event counts down; for example, resetInTurns 2 ends the wait after
        // the second event.
        CharacterEvent CompletedTurnDelegate = characterControl => {
            numberOfTurns--;
            if (numberOfTurns <= 0)
                turnComplete = true;
        };

        turnCompleteEvents += CompletedTurnDelegate;
        
        // Polls once per frame until the countdown reaches zero, then removes the effect and the
        // handler before clearing the flag.
        while (!turnComplete)
            yield return null;

        flippedFX.Deactivate();

        turnCompleteEvents -= CompletedTurnDelegate;
        flippedHostileLogic = false;
    }

    public override void JusticeCoinCollected()
    {
        base.JusticeCoinCollected();
        // Marks the enemy with the Gobbled_Justice persistent effect after the base collection
        // logic has run.
        persistentStateControl.AddEffectToCharacter(PersistentStateControl.PersistentEffectType.Gobbled_Justice, -1, false);
    }

    public override void ModifyHealth(int amount, bool displayDamageFX = true)
    {
        base.ModifyHealth(amount, displayDamageFX);

        // Example: with minimumHealth 5, if the base change leaves currHealth at 3, health is set
        // to 5 and OnReachedMinimumHealth runs; this happens on every change that dips below the
        // floor, not just the first.
        if (currHealth < minimumHealth)
        {
            SetHealth(minimumHealth);

            OnReachedMinimumHealth();
        }
    }

    /// <summary>
    /// Empty by default; subclasses override it to react when the health floor is hit.
    /// </summary>
    public virtual void OnReachedMinimumHealth()
    {
        
    }

    public IEnumerator DrainTargetPowerCharge(PlayerStateControl targetPlayer, SpecialPower.SpecialType drainPower)
    {
        // A reflect or shield effect on the player blocks the drain entirely.
        if (targetPlayer.persistentStateControl.HasReflectOrShield())
            yield break;

        // Takes the first non-null special power of the requested type; nothing happens if there
        // is none or if it holds no charge.
        var power = System.Array.Find(targetPlayer.specialPowerControl.specialPowers, p => p != null && p.GetPowerType() == drainPower);

        if (power != null && power.percentReadyToActivate > 0)
        {
            power.Drain();

            var tileDrainFX = EnvironmentControl.instance.GetTileDrainFX();
            // The drain effect is placed at the player's preferred attack point.
            tileDrainFX.transform.position = targetPlayer.characterModelRef.preferredAttackTransform.transform.position;
            tileDrainFX.Activate();

            // Shows a label for the four listed power types; any other type gets no label.
            switch (drainPower)
            {
                case SpecialPower.SpecialType.Health:
                    targetPlayer.characterModelRef.DisplayUIInfo("HEART POWER DRAINED");
                    break;
                case SpecialPower.SpecialType.Melee:
                    targetPlayer.characterModelRef.DisplayUIInfo("HAND POWER DRAINED");
                    break;
                case SpecialPower.SpecialType.Ranged:
                    targetPlayer.characterModelRef.DisplayUIInfo("EYE POWER DRAINED");
                    break;
                case SpecialPower.SpecialType.Will:
                    targetPlayer.characterModelRef.DisplayUIInfo("MIND POWER DRAINED");
                    break;
            }
                
            // The one-second wait runs only when a drain happened, so a blocked or empty drain
            // returns at once.
            yield return new WaitForSeconds(1);
        }
    }
}
