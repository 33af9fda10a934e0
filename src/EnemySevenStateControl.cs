using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

/// <summary>
/// Boss with five turn-counted powers; at most one power fires per turn, tried in a fixed priority
/// order.
/// </summary>
public class EnemySevenStateControl : EnemyStateControl
{
    [Space(10)]
    [Header("Seven vars ----------------------------------")]

    public int repulsionTimerInitial = 1;           // Repulsion, only if at least one hostile within 1 block. initializes on this amount
    public int repulsionTimerSubsequent = 4;        // if it happens, it resets on this amount;
    public int psychicScreamTimerInitial = 3;       // Psychic Scream, no matter what
    public int psychicScreamTimerSubsequent = 3;    // resets on this amount
    public int reflectiveTimerInitial = 4;          // Reflective Barrier, only if at least one hostile in chamber
    public int reflectiveTimerSubsequent = 4;       // resets on this amount
    public int teleportTimerInitial = 2;            // Teleport, no matter what
    public int teleportTimerSubsequent = 2;         // resets on this amount
    public int energyChainTimerInitial = 3;         // Energy Chain, no matter what
    public int energyChainTimerSubsequent = 3;      // resets on this amount
    
    [Space(10)]

    public SpecialPsychicScream psychicScream;
    public SpecialReflectiveBarrier reflectiveBarrier;
    public SpecialRepulsion repulsion;
    public SpecialEnergyChain energyChain;
    public TriggerStandard teleportFXOut;
    public TriggerStandard teleportFXIn;

    /// <summary>
    /// Reset only when the power actually fires, so a power whose condition fails stays ready and
    /// is retried every turn.
    /// </summary>
    private int repulsionTimer;
    private int psychicScreamTimer;
    private int reflectiveTimer;
    private int teleportTimer;
    private int energyChainTimer;

    private bool didSpecialPower;
    private bool evaluatedAttack;

    public override void Init(FieldElement spawnFieldElement)
    {
        base.Init(spawnFieldElement);

        psychicScream.Init(this);
        reflectiveBarrier.Init(this);
        repulsion.Init(this);
        energyChain.Init(this);

        repulsionTimer = repulsionTimerInitial;
        psychicScreamTimer = psychicScreamTimerInitial;
        reflectiveTimer = reflectiveTimerInitial;
        teleportTimer = teleportTimerInitial;
        energyChainTimer = energyChainTimerInitial;
    }

    protected override IEnumerator StartPhaseCoroutine()
    {
        // Decremented before evaluation, so a timer value is the number of turns until ready.
        --repulsionTimer;
        --psychicScreamTimer;
        --reflectiveTimer;
        --teleportTimer;
        --energyChainTimer;

        // Allows one attack evaluation per turn.
        evaluatedAttack = false;

        return base.StartPhaseCoroutine();
    }

    protected override IEnumerator EvaluateTurnPhaseCoroutine()
    {
        state = State.EvaluateTurn;

        // gonna do power evalutae immediately

        bool finishedEvaluating = false;

        // Cleared here so a power from the previous turn cannot end this one.
        didSpecialPower = false;
        while (!finishedEvaluating)
        {
            // Yields first so every check runs at least one frame after the phase starts.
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
                // Powers are tried before attacking; one that fires ends the turn.
                yield return StartCoroutine(DoSpecialPower());

                // do special power, end turn after if he did something
                // do ranged attack, no movement allowed after. otherwise movement

                if (didSpecialPower)
                {
                    finishedEvaluating = true;
                    continue;
                }

                // no special power this round
                // attempt to attack
                if (!evaluatedAttack)
                {
                    // Set before attacking so a repeated loop can only move, never attack twice.
                    evaluatedAttack = true; // just evaluate attack at max once a turn, and end
                    

                    CharacterStateControl closestHostile = characterVision.ClosestHostileInRange();
                    if (closestHostile != null && persistentStateControl.CanAttack())
                    {
                        yield return StartCoroutine(AttackActionCoroutine(closestHostile.characterFieldElement, closestHostile.characterModelRef));
                        finishedEvaluating = true;
                        continue;
                    }
                    else
                    {
                        // attempt movement? otherwise end?
                        movementPath = null;  // clear the path
                        if (persistentStateControl.CanMove())
                        {
                            CreateMovementPath();
                        }
                        // No path means nothing to do, so remaining actions are zeroed to close
                        // the turn.
                        if (movementPath == null || movementPath.Count == 0)
                        {
                            numActionsRemainThisTurn = 0;
                            turnEnded = true;
                        }
                        finishedEvaluating = true;
                        continue;
                    }
                }

                // try to move
                CreateMovementPath();
                finishedEvaluating = true;

                // we couldn't move, loop again and act as if we're done
                if (movementPath.Count == 0)
                {
                    // Spends an action when movement fails so later evaluations can stop.
                    --numActionsRemainThisTurn;
                }
                continue;
            }

            turnEnded = true;
            finishedEvaluating = true;
            continue;
        }
    }

    /// <summary>
    /// Priority is repulsion, then barrier, then teleport, then energy chain; the teleport timer
    /// firing means energy chain only runs when teleport is not ready.
    /// </summary>
    private IEnumerator DoSpecialPower()
    {
        didSpecialPower = false;

        // special power
        if (!persistentStateControl.CanUsePower())
        {
            yield break;
        }

        
        // repulsion if hostiles in a certain range
        if (!didSpecialPower && repulsionTimer <= 0)
        {
            // repulsion if anything within 1 block is a player
            List<CharacterStateControl> playersInRange = GetHostilesWithinRange(1);
            if (playersInRange != null && playersInRange.Count > 0)
            {
                CharacterStateControl mostThreateningCharacter = GetMostThreateningCharacterIn(playersInRange);

                yield return StartCoroutine(DoRepulsion(mostThreateningCharacter));
                didSpecialPower = true;

                repulsionTimer = repulsionTimerSubsequent;
            }
            
        }

        // reflective barrier, but only if a hostile is in the chamber
        if (!didSpecialPower && reflectiveTimer <= 0)
        {
            // Range 4 is used here for the chamber check.
            List<CharacterStateControl> playersInRange = GetHostilesWithinRange(4);
            if (playersInRange != null && playersInRange.Count > 0)
            {
                yield return StartCoroutine(DoReflectiveBarrier());
                didSpecialPower = true;

                reflectiveTimer = reflectiveTimerSubsequent;
            }
        }

        // teleport
        if (!didSpecialPower && teleportTimer <= 0)
        {
            // Teleport needs no target, so it always counts as done once ready.
            yield return StartCoroutine(DoTeleport());
            didSpecialPower = true;

            teleportTimer = teleportTimerSubsequent;
        }

        // energy chain
        if (!didSpecialPower && energyChainTimer <= 0)
        {
            // Marked done and the timer reset even when no hostile is found and nothing happens.
            yield return StartCoroutine(DoEnergyChain());
            didSpecialPower = true;

            energyChainTimer = energyChainTimerSubsequent;
        }

        yield return null;
    }

    private IEnumerator DoRepulsion(CharacterStateControl target)
    {
        UIPowerInfoSwipe.instance.ActivateOnCharacter(characterModelRef, 
            I2.Loc.ScriptLocalization.Power_Name.Repulsion.ToUpper(), false);
        yield return new WaitForSeconds(0.5f);

        yield return StartCoroutine(repulsion.ActivateOnCharacter(target));
        yield return new WaitForSeconds(0.33f);

        // Repulsion costs an action here; the barrier path does not.
        --numActionsRemainThisTurn;

        yield return null;
    }

    private IEnumerator DoScream()
    {
        UIPowerInfoSwipe.instance.ActivateOnCharacter(characterModelRef,
            I2.Loc.ScriptLocalization.Power_Name.PsychicScream.ToUpper(), false);
        yield return new WaitForSeconds(0.5f);


        yield return StartCoroutine(psychicScream.CharacterPowerActivated());
        yield return new WaitForSeconds(0.33f);

        yield return null;       
    }

    private IEnumerator DoEnergyChain()
    {
        // Overwritten by the out parameter; the starting 20 has no effect.
        float dist = 20;
        CharacterStateControl target = characterVision.ClosestHostileInRange(out dist, characterFieldElement);
        if (target != null)
        {
            UIPowerInfoSwipe.instance.ActivateOnCharacter(characterModelRef,
                 I2.Loc.ScriptLocalization.Power_Name.EnergyChain.ToUpper(), false);
            yield return new WaitForSeconds(0.5f);

            yield return StartCoroutine(energyChain.DoPowerAuto(target));
            // The action is only spent when a target existed.
            --numActionsRemainThisTurn;
            yield return new WaitForSeconds(0.33f);
        }

        yield return null;
    }

    private IEnumerator DoReflectiveBarrier()
    {
        UIPowerInfoSwipe.instance.ActivateOnCharacter(characterModelRef,
             I2.Loc.ScriptLocalization.Power_Name.ReflectiveBarrier.ToUpper(), false);
        yield return new WaitForSeconds(0.5f);

        yield return StartCoroutine(reflectiveBarrier.CharacterPowerActivated());
        yield return new WaitForSeconds(0.33f);

        yield return null;
    }

    private IEnumerator DoTeleport()
    {
        // tele to a random empty field element, and respawn collectibles
        GameField.IsValidFieldElement isValid = delegate (FieldElement fieldElement)
        {
            // must be an empty field element
            if (!characterVision.ObjectInRange(fieldElement))
            {
                return true;
            }
            return false;
        };

        MasterAudio.PlaySoundAndForget("SixTeleport");

        FieldElement targetElement = GameField.instance.GetRandomEmptyFieldElement(isValid);

        if (targetElement != null)
        {
            teleportFXOut.transform.position = characterModelRef.transform.position;
            teleportFXOut.Activate();
            yield return new WaitForSeconds(0.1f);

            // remove any collectible existing there
            Collectible collectible = targetElement.GetCollectible();
            // A collectible on the landing tile is picked up before the tile is cleared.
            if (collectible)
            {
                collectible.PickedUp();
            }

            // remove obstacles that may be in the way
            targetElement.RemoveObject();

            // remove anything at the location we are moving from
            characterFieldElement.RemoveObject();

            // move to new target element
            teleportFXIn.transform.position = targetElement.GetLocator().position;
            teleportFXIn.Activate();

            // The field element is updated before placing the model so other logic sees the new
            // tile.
            SetCharacterFieldElement(targetElement);
            yield return StartCoroutine(targetElement.PlaceObject(characterModelRef, true, true));

            // allow respawn
            CollectibleControl.instance.RespawnCollectibles();

            yield return new WaitForSeconds(1f);
        }
        else
        {
            Debug.LogWarning("Seven couldnt find a tile to teleport to. why?");
        }

        // Teleport costs an action even when no tile was found.
        --numActionsRemainThisTurn;

        yield return null;
    }

    private CharacterStateControl GetMostThreateningCharacterIn(List<CharacterStateControl> enemies)
    {
        // get attack scores of all of them, return the most harmful
        CharacterStateControl returnVal = null;
        // Starting at -1 lets a character with attack score 0 still be chosen; ties keep the first
        // one.
        int highestAttackScore = -1;

        for (int i = 0; i < enemies.Count; ++i)
        {
            if (enemies[i].attackScore > highestAttackScore)
            {
                highestAttackScore = enemies[i].attackScore;
                returnVal = enemies[i];
            }
        }

        return returnVal;
    }

    /// <summary>
    /// Chebyshev-style range: both row and column gaps must be within range; e.g. gaps 1 and 1 are
    /// within range 1.
    /// </summary>
    private bool FieldElementInRange(FieldElement testObject, FieldElement fromElement, int range)
    {
        // they are only within range if we can go to them within global cut off
        if (range > GameField.instance.GameFieldRows && range > GameField.instance.GameFieldCols)
        {
            return true;
        }

        int testCol = Mathf.Abs(testObject.FieldElementCol - fromElement.FieldElementCol);
        int testRow = Mathf.Abs(testObject.FieldElementRow - fromElement.FieldElementRow);

        return (testCol <= range && testRow <= range);
    }

    // grab everything within a certain distance away from US
    private List<CharacterStateControl> GetHostilesWithinRange(int range)
    {
        List<CharacterStateControl> returnVal = new List<CharacterStateControl>();

        List<CharacterStateControl> allCharacters = MasterControl.instance.characterTurnList;
        for (int i = 0; i < allCharacters.Count; ++i)
        {
            // we want to include enemies 
            if (allCharacters[i].IsHostile(this) &&
                !(allCharacters[i] is DestructibleBarrierStateControl))
            {
                if (FieldElementInRange(allCharacters[i].characterFieldElement, characterFieldElement, range))
                {
                    returnVal.Add(allCharacters[i]);
                }
            }
        }

        return returnVal;
    }

    public override void OnReachedMinimumHealth()
    {
        RCAchievements.instance.EnemyKilled(this, null);
        MasterControl.instance.CharacterKilled(this, true);
    }

    public IEnumerator Despawn()
    {
        // The state is set first so turn logic sees the boss as killed during the animation.
        state = State.Killed;

        // The tile is freed before the one-second animation wait.
        characterFieldElement.RemoveObject();

        characterModelRef.animator.CrossFade("Special", 0.1f);

        yield return new WaitForSeconds(1);

        if (teleportFXOut)
        {
            teleportFXOut.transform.position = characterModelRef.transform.position;
            teleportFXOut.Activate();
        }

        characterModelRef.gameObject.SetActive(false);
        characterModelRef.SetDamageFX(false);
        characterModelRef.DeactivateAndDisableUI();   // disable anything that can stick around after we've been killed (UI, power fx, ect)
        persistentStateControl.TargetKilled(this);

        RespawnCollectibles(0.5f);

        yield return null;
    }
}
