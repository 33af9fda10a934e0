/*
 * Runs a final-level boss that has no charge cycle. Three countdowns for the ground pound, the
 * stunning blow and the seven-fold strike drop by one each start phase. During evaluation
 * DoSpecialPowers fires at most one due power, in that order of priority, before the usual
 * move-or-attack logic. Stun and strike target a randomly chosen active player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZeroBossFinalLevelControl : EnemyStateControl
{
    public string knockbackBlastPath;
    public string beserkChargePath;

    public int initialTurnsBeforePound;
    int turnsBeforePound;

    public int subsequentTurnsBeforePound = 2;

    SpecialKnockbackBlast knockbackBlast;
    SpecialBeserkCharge beserkCharge;
    SpecialZeroGroundPound specialZeroGroundPound;
    SpecialStunningBlow specialStunningBlow;
    SpecialSevenFoldStrike specialSevenFoldStrike;

    public int initialTurnsBeforeStun;
    int turnsBeforeStun;

    public int subsequentTurnsBeforeStun = 3;

    public int initialTurnsBeforeStrike;
    int turnsBeforeStrike;

    public int subsequentTurnsBeforeStrike = 3;

    /// <summary>
    /// Like the charging boss, this loads and parents the knockback and berserk prefabs. It also
    /// takes the pound, stun and strike powers from existing child components and sets each
    /// countdown to its initial value.
    /// </summary>
    public override void Init(FieldElement spawnFieldElement)
    {
        base.Init( spawnFieldElement );
        
        GameObject obj = Instantiate(Resources.Load( knockbackBlastPath )) as GameObject;
        Vector3 scale = obj.transform.localScale;
        obj.transform.parent = this.transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;
        obj.transform.localScale = scale;
        knockbackBlast = obj.GetComponent<SpecialKnockbackBlast>();
        knockbackBlast.maxKnockbackDistance = 10;
        knockbackBlast.hostileOnly = false;
        knockbackBlast.Init( this );

        GameObject chargeObject = Instantiate(Resources.Load( beserkChargePath )) as GameObject;
        Vector3 chargeScale = chargeObject.transform.localScale;
        chargeObject.transform.parent = this.transform;
        chargeObject.transform.localPosition = Vector3.zero;
        chargeObject.transform.localRotation = Quaternion.identity;
        chargeObject.transform.localScale = chargeScale;
        beserkCharge = chargeObject.GetComponent<SpecialBeserkCharge>();
        beserkCharge.useAutomaticDirection = true;
        beserkCharge.Init( this );

        specialZeroGroundPound = this.GetComponentInChildren<SpecialZeroGroundPound>();
        specialZeroGroundPound.Init( this );

        turnsBeforePound = initialTurnsBeforePound;

        specialStunningBlow = this.GetComponentInChildren<SpecialStunningBlow>();
        specialStunningBlow.Init( this );

        turnsBeforeStun = initialTurnsBeforeStun;

        specialSevenFoldStrike = this.GetComponentInChildren<SpecialSevenFoldStrike>();
        specialSevenFoldStrike.Init( this );

        turnsBeforeStrike = initialTurnsBeforeStrike;
    }

    // Calls from within the execution loop
    protected override IEnumerator StartPhaseCoroutine()
    {
        // All three counters drop before the base start phase. They are never clamped, so a power
        // that cannot fire keeps its counter negative until it does.
        turnsBeforePound--;
        turnsBeforeStun--;
        turnsBeforeStrike--;

        return base.StartPhaseCoroutine();
    }

    /// <summary>
    /// This is the same evaluation loop as the charging boss without the charge steps. Powers come
    /// first on each pass, and the first pass only builds the movement path. The loop does not turn
    /// Zero to face a player at the end.
    /// </summary>
    protected override IEnumerator EvaluateTurnPhaseCoroutine()
    {
        state = State.EvaluateTurn;

        bool finishedEvaluateTurn = false;
        while (!finishedEvaluateTurn)
        {
            yield return 0;

            if (endTurnRequested)
            {
                turnEnded = true;
                finishedEvaluateTurn = true;
            }
            else if (!IsAlive())
            {
                turnEnded = true;
                finishedEvaluateTurn = true;
            }
            else if (MasterControl.instance.currLevelControl.isCompletedOrFailed())
            {
                turnEnded = true;
                finishedEvaluateTurn = true;
            }
            else if (numActionsRemainThisTurn > 0)
            {
                //power logic
                yield return StartCoroutine(DoSpecialPowers());

                //one movement step at the start of the coroutine
                if (!evaluatedMovement)
                {
                    evaluatedMovement = true;
                    CreateMovementPath();
                    finishedEvaluateTurn = true;
                }
                else
                {
                    CharacterStateControl hostile = characterVision.ClosestHostileInRange();
                    if (hostile != null && persistentStateControl.CanAttack())
                    {
                        yield return StartCoroutine(AttackActionCoroutine(hostile.characterFieldElement, hostile.characterModelRef));
                    }
                    else if (useUpAllTurnsWithMovement)
                    {
                        CreateMovementPath();

                        if (movementPath == null || movementPath.Count == 0)
                        {
                            turnEnded = true;
                        }
                        else
                        {
                            //give time to the previous attack action animation fully complete
                            yield return new WaitForSeconds(0.5f);
                        }
                    }
                    else
                    {
                        numActionsRemainThisTurn = 0;
                        turnEnded = true;
                        finishedEvaluateTurn = true;
                    }

                    finishedEvaluateTurn = true;
                }
            }
            else
            {
                turnEnded = true;
                finishedEvaluateTurn = true;
            }
        }
    }

    internal IEnumerator DoSpecialPowers()
    {
        if (persistentStateControl.CanUsePower() == false)
            yield break;

        bool didPower = false;

        //ground pound
        if (turnsBeforePound < 0)
        {
            didPower = true;

            numActionsRemainThisTurn--;
            yield return StartCoroutine( specialZeroGroundPound.CharacterPowerActivated() );
            turnsBeforePound = subsequentTurnsBeforePound;
        }

        //stunning blow
        if (didPower == false && turnsBeforeStun < 0)
        {
            PlayerStateControl player = FindRandomPlayer();
            if (player)
            {
                didPower = true;

                numActionsRemainThisTurn--;
                yield return StartCoroutine( specialStunningBlow.ActivatePower(player) );
                turnsBeforeStun = subsequentTurnsBeforeStun;

            }
        }

        //7-fold strike
        if (specialSevenFoldStrike && didPower == false && turnsBeforeStrike < 0 && MasterControl.instance.GetActiveHostileCharacters( this ).Count > 1)
        {
            PlayerStateControl player = FindRandomPlayer();
            if (player)
            {
                didPower = true;
                yield return StartCoroutine( specialSevenFoldStrike.EnemyDoPower( player ) );
                turnsBeforeStrike = subsequentTurnsBeforeStrike;
                yield return new WaitForSeconds(1);
            }
        }

        yield return null;
    }

    /// <summary>
    /// The active player list is shuffled and its first entry is returned. The result is null when
    /// no player is active.
    /// </summary>
    PlayerStateControl FindRandomPlayer()
    {
        List<PlayerStateControl> players = MasterControl.instance.GetActivePlayerControllers();
        if (players.Count > 0)
        {
            Utilities.ShuffleList( players );
            return players[0];
        }
        return null;
    }

    // Power Coroutines
    IEnumerator KnockbackBlast()
    {
        UIPowerInfoSwipe.instance.ActivateOnCharacter( characterModelRef, "KNOCKBACK BLAST" );
        yield return new WaitForSeconds( 1f );
        yield return StartCoroutine( knockbackBlast.CharacterPowerActivated() );
    }

    IEnumerator BeserkCharge(GameFieldArrow.ArrowDirection direction)
    {
        UIPowerInfoSwipe.instance.ActivateOnCharacter( characterModelRef, "BESERK CHARGE" );
        yield return new WaitForSeconds( 1f );
        yield return StartCoroutine(beserkCharge.CharacterPowerActivatedAutoDirection( direction ));
    }

    IEnumerator GroundPound()
    {
        UIPowerInfoSwipe.instance.ActivateOnCharacter( characterModelRef, "GROUND SMASH" );
        yield return new WaitForSeconds( 1f );
        yield return StartCoroutine( specialZeroGroundPound.CharacterPowerActivated() );
    }

    // Calls from both start and turn phase coroutines
    ReactorPoleStateControl FindReactorPole()
    {
        GameField.IsValidFieldElement customTest = delegate (FieldElement test)
        {
            Character obj = test.GetCharacter();
            if (obj && obj is ReactorPole)
            {
                return true;
            }
            return false;
        };

        List<FieldElement> fieldElements = GameField.instance.GetCustomGridAsList(characterFieldElement, 1, customTest);
        if (fieldElements.Count > 0)
        {
            ReactorPole reactorPole = (fieldElements[0].GetCharacter()) as ReactorPole;
            return reactorPole.characterStateControl as ReactorPoleStateControl;
            
        }
        return null;
    }


}
