/*
 * Runs a spider bot enemy's turn, which is a special power first, then movement. At Init it picks
 * a random drain type, and collecting a pickup can change that type. Each turn,
 * StartPhaseCoroutine clears the per-turn flags. EvaluateTurnPhaseCoroutine then calls
 * DoSpecialPowers once per turn if powers are usable. That call either heals damaged allied cyber
 * characters (HealRobots) or fires a power drain at every active player (SetupPowerDrainAttack,
 * then PowerDrainAttack). Later evaluations in the same turn build a movement path.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class EnemySpiderBotStateControl : EnemyStateControl
{
    [Space(10)]
    [Header("Spider Bot vars")]

    public bool canHealSelf;
    /// <summary>
    /// Health given to each robot in one repair, applied separately to every listed robot.
    /// </summary>
    public int healAmount = 15;
    /// <summary>
    /// Threshold on total missing health among healable allies; DoSpecialPowers repairs only when
    /// the total reaches it.
    /// </summary>
    public int healIfThisMuchDamageDone = 15;

    [Space(10)]

    public ProjectilePowerDrain powerDrainProjectile;       // PowerDrain ranged projectile
    /// <summary>
    /// Set randomly in Init and overwritten by PickupCollected; SetupPowerDrainAttack maps it to
    /// the drained power types.
    /// </summary>
    public CollectibleType powerDrainType;                // poweDrain drain type


    private bool didSpecialPower;
    private bool evaluatedPowers;

    private SpiderBot model;

    public override void Init(FieldElement spawnFieldElement)
    {
        base.Init(spawnFieldElement);

        model = characterModelRef as SpiderBot;

        // get random drain power type
        int rand = Random.Range(1, 5);
        if (rand == 1)
        {
            powerDrainType = CollectibleType.Health;
        }
        else if (rand == 2)
        {
            powerDrainType = CollectibleType.Melee;
        }
        else if (rand == 3)
        {
            powerDrainType = CollectibleType.Ranged;
        }
        else
        {
            powerDrainType = CollectibleType.Will;
        }

        // grab model, set appropriate drain on our model
        (characterModelRef as SpiderBot).SetDrainMode(powerDrainType, true);

    }

    protected override IEnumerator StartPhaseCoroutine()
    {
        evaluatedPowers = false;
        // Reset along with evaluatedPowers so each new turn starts by considering powers again.
        evaluatedMovement = false;

        return base.StartPhaseCoroutine();
    }

    protected override IEnumerator PickupCollected(Collectible collectible)
    {
        // Takes the collected item's type, so a later drain uses it; this is how Nitrium, which
        // Init never picks, can be reached.
        powerDrainType = collectible.type;
        return base.PickupCollected(collectible);
    }

    protected override IEnumerator EvaluateTurnPhaseCoroutine()
    {
        state = State.EvaluateTurn;

        // gonna do power evalutae immediately

        bool finishedEvaluating = false;

        while (!finishedEvaluating)
        {
            // Waits one frame before each check, so every pass of the loop spans at least one
            // frame.
            yield return null;

            if (endTurnRequested)
            {
                turnEnded = true;
                finishedEvaluating = true;
                continue;
            }
            if (!IsAlive())
            {
                turnEnded = true;
                finishedEvaluating = true;
                continue;
            }

            if (MasterControl.instance.currLevelControl.isCompletedOrFailed())
            {
                turnEnded = true;
                finishedEvaluating = true;
                continue;
            }

            // only do if you can move
            if (numActionsRemainThisTurn > 0)
            {
                // always do special power before moving if possible
                if (!evaluatedPowers && persistentStateControl.CanUsePower())
                {
                    // Runs powers at most once per turn. It finishes this evaluation without
                    // ending the turn, so the next evaluation goes on to movement.
                    yield return StartCoroutine(DoSpecialPowers());
                    evaluatedPowers = true;
                    finishedEvaluating = true;
                    continue;
                }

                // didn't do special power, lets move
                movementPath = null;  // clear the path
                if (persistentStateControl.CanMove())
                {
                    CreateMovementPath();
                }
                evaluatedMovement = true;
                finishedEvaluating = true;

                // we couldnt't move, assume our turn is over
                if (movementPath == null || movementPath.Count == 0)
                {
                    // With no path, the turn ends even if actions remain.
                    turnEnded = true;
                    continue;
                }
                else
                {
                    continue;
                }
            }

            turnEnded = true;
            finishedEvaluating = true;
        }
    }

    // activated special power
    private IEnumerator HealRobots(List<CharacterStateControl> damageRobots)
    {
        // The action is spent before the animation and heals start.
        --numActionsRemainThisTurn;

        characterModelRef.animator.CrossFade("Special", 0.1f);

        yield return new WaitForSeconds(0.75f);

        UIPowerInfoSwipe.instance.ActivateOnCharacter(characterModelRef, I2.Loc.ScriptLocalization.Combat.RepairProtocol, false);
        yield return new WaitForSeconds(1f);

        for (int i = 0; i < damageRobots.Count; ++i)
        {
            TriggerStandard fx = EnvironmentControl.instance.GetHealthFlashFX();
            if (fx)
            {
                fx.transform.position = damageRobots[i].characterModelRef.transform.position;
                fx.Activate();
            }


            damageRobots[i].ModifyHealth(healAmount, true);
            yield return new WaitForSeconds(0.33f);
        }

        yield return new WaitForSeconds(1f);
    }

    private void SetupPowerDrainAttack()
    {
        // A fresh list each call, so types from an earlier drain never carry over.
        powerDrainProjectile.typesToDrain = new List<SpecialPower.SpecialType>();
        if (powerDrainType == CollectibleType.Health)
        {
            powerDrainProjectile.typesToDrain.Add(SpecialPower.SpecialType.Health);
            powerDrainProjectile.drainText = I2.Loc.ScriptLocalization.Combat.PowerDrainHealth;
        }
        else if (powerDrainType == CollectibleType.Melee)
        {
            powerDrainProjectile.typesToDrain.Add(SpecialPower.SpecialType.Melee);
            powerDrainProjectile.drainText = I2.Loc.ScriptLocalization.Combat.PowerDrainMelee;
        }
        else if (powerDrainType == CollectibleType.Ranged)
        {
            powerDrainProjectile.typesToDrain.Add(SpecialPower.SpecialType.Ranged);
            powerDrainProjectile.drainText = I2.Loc.ScriptLocalization.Combat.PowerDrainRanged;
        }
        else if (powerDrainType == CollectibleType.Will)
        {
            powerDrainProjectile.typesToDrain.Add(SpecialPower.SpecialType.Will);
            powerDrainProjectile.drainText = I2.Loc.ScriptLocalization.Combat.PowerDrainWill;
        }
        else if (powerDrainType == CollectibleType.Nitrium)
        {
            // Nitrium drains all four power types at once.
            powerDrainProjectile.typesToDrain.Add(SpecialPower.SpecialType.Health);
            powerDrainProjectile.typesToDrain.Add(SpecialPower.SpecialType.Melee);
            powerDrainProjectile.typesToDrain.Add(SpecialPower.SpecialType.Ranged);
            powerDrainProjectile.typesToDrain.Add(SpecialPower.SpecialType.Will);

            powerDrainProjectile.drainText = I2.Loc.ScriptLocalization.Combat.PowerDrainAll;
        }
    }

    // activated special power
    private IEnumerator PowerDrainAttack()
    {
        // Taken once before the loop, while the loop adds one back per player. With two players,
        // that is one decrement and two increments around the two attacks.
        --numActionsRemainThisTurn;

        List<PlayerStateControl> players = MasterControl.instance.GetActivePlayerControllers();
        for (int i = 0; i < players.Count; ++i)
        {
            yield return StartCoroutine(AttackActionCoroutine(players[i].characterFieldElement, players[i].characterModelRef));
            ++numActionsRemainThisTurn;  // slightly illogical, but we don't want it to count as an action.
        }

        yield return new WaitForSeconds(1f);

        yield return null;
    }

    private IEnumerator DoSpecialPowers()
    {
        didSpecialPower = false;

        // special power
        // powers he will do, depending on situation

        // heal robots if enough health damage is occuring
        List<CharacterStateControl> damageRobots = new List<CharacterStateControl>();
        List<CharacterStateControl> allCharacters = MasterControl.instance.characterTurnList;

        // Running total checked against healIfThisMuchDamageDone.
        int healthMissingInHealables = 0;

        for (int i = 0; i < allCharacters.Count; ++i)
        {
            // Power cores are never healed or counted.
            if (allCharacters[i] is PowerCoreStateControl)
            {
                continue;
            }
            else if (allCharacters[i] is PowerCoreWeakSpotStateControl && 
                allCharacters[i].currHealth < allCharacters[i].currMaxHealth)
            {
                // count as "full robot kit heal, cause its worth it"
                healthMissingInHealables = healIfThisMuchDamageDone;
                damageRobots.Add(allCharacters[i]);
            }
            else if (!IsHostile(allCharacters[i]) &&
                      allCharacters[i].characterRace == CharacterRace.CYBER && // no mithrill or organics
                      allCharacters[i].currHealth < allCharacters[i].currMaxHealth)
            {
                // Own missing health counts toward the threshold even when canHealSelf is false.
                // For example, with a threshold of 15, allies missing 10 and 8 give 18 and trigger
                // a repair.
                healthMissingInHealables += (allCharacters[i].currMaxHealth - allCharacters[i].currHealth);

                // Without canHealSelf, this enemy adds to the total but is left out of the list.
                // If it is the only damaged robot, the list stays empty and no repair happens.
                if (allCharacters[i] != this || canHealSelf)
                {
                    damageRobots.Add(allCharacters[i]);
                }
            }
        }

        // Both the list and the total must qualify.
        if (damageRobots != null && damageRobots.Count > 0 && healthMissingInHealables >= healIfThisMuchDamageDone)
        {
            didSpecialPower = true;
            yield return StartCoroutine(HealRobots(damageRobots));
        }

        // Whenever no repair happens, the power drain is the fallback, so one of the two powers
        // always runs.
        if (!didSpecialPower)
        {
            SetupPowerDrainAttack();
            didSpecialPower = true;
            yield return StartCoroutine(PowerDrainAttack());
        }

        yield return null;
    }
}
