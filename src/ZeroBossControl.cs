/*
 * Runs a boss enemy's turns by adding a charge cycle to the base enemy turn loop. When Zero stands
 * on a tile tagged "Recharge" next to a reactor pole at full health, it spends its turn charging.
 * A polling coroutine and incoming damage can unplug it before its next turn; if neither does, the
 * next evaluation completes the charge, which heals Zero and clears negative effects. A charged
 * Zero spends the charge on a knockback blast or a berserk charge, and the end phase returns
 * Unplugged to None. Separately, a turn counter triggers a ground pound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZeroBossControl : EnemyStateControl
{
    /// <summary>
    /// The cycle runs None to Charging (ChargeZero), then Charging to Charged (ChargeComplete) or
    /// to Unplugged (reactor drained or enough damage). Charged goes to Unplugged when a power
    /// spends it, and Unplugged goes back to None in EndPhaseCoroutine.
    /// </summary>
    public enum ChargeStatus { None, Charged, Charging, Unplugged }
    public ChargeStatus chargeStatus { get; private set; }

    public string knockbackBlastPath;
    public string beserkChargePath;

    /// <summary>
    /// This is the real health lost during the current charge, and ChargeZero resets it to 0.
    /// Example: hits that remove 25 and then 20 health give 45, which is at least 40, so the charge
    /// is unplugged.
    /// </summary>
    int damageReceivedWhileCharging;
    const int damageNeededToStopCharge = 40;

    /// <summary>
    /// ShouldBeginCharge and ChargeZero both set this to the adjacent pole, and UpdateChargingPower
    /// polls its health for as long as the charge lasts.
    /// </summary>
    ReactorPoleStateControl chargingFromReactor;

    public int initialTurnsBeforePound;
    /// <summary>
    /// StartPhaseCoroutine decrements this every turn, and the pound fires once it is at most 0,
    /// after which it is reset to subsequentTurnsBeforePound. Example: with an initial value of 3
    /// it goes 2, 1, 0, so the pound fires on turn 3. It then resets to 2 and goes 1, 0, so the
    /// next pound comes on turn 5.
    /// </summary>
    int turnsBeforePound;

    public int subsequentTurnsBeforePound = 2;


    SpecialKnockbackBlast knockbackBlast;
    SpecialBeserkCharge beserkCharge;
    SpecialZeroGroundPound specialZeroGroundPound;

    public bool useFinalLevelPowers;
    public bool immuneToToxicEnvironment;

    public override void Init(FieldElement spawnFieldElement)
    {
        base.Init( spawnFieldElement );
        
        GameObject obj = Instantiate(Resources.Load( knockbackBlastPath )) as GameObject;
        // The prefab's local scale is saved before reparenting because assigning transform.parent
        // keeps world scale, which would change localScale under a scaled parent. It is put back
        // afterwards.
        Vector3 scale = obj.transform.localScale;
        obj.transform.parent = this.transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;
        obj.transform.localScale = scale;
        knockbackBlast = obj.GetComponent<SpecialKnockbackBlast>();
        // The knockback reach is fixed at 10 here, replacing whatever value the prefab holds.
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

        // Unlike the two loaded powers, the ground pound must already exist as a child component,
        // because Init is called on the result directly.
        specialZeroGroundPound = this.GetComponentInChildren<SpecialZeroGroundPound>();
        specialZeroGroundPound.Init( this );

        turnsBeforePound = initialTurnsBeforePound;
    }

    // Calls from within the execution loop
    protected override IEnumerator StartPhaseCoroutine()
    {
        // The decrement happens before the base start phase, so the first evaluation already sees
        // initialTurnsBeforePound minus one.
        turnsBeforePound--;

        return base.StartPhaseCoroutine();
    }

    /// <summary>
    /// Each loop pass waits a frame and then checks the end conditions in order: requested end,
    /// death, level over, no actions left. Only after those checks does Zero charge, use powers,
    /// move or attack. On the first pass only a movement path is built and the loop exits, so the
    /// base loop can carry out the move.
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
                // Actions are still full only on the first pass of a turn. If the status is still
                // Charging here, nothing unplugged Zero during the other turns, so the charge
                // completes before anything else.
                if (numActionsRemainThisTurn == numActionsAllowedPerTurn)
                {
                    //only first turn
                    if (chargeStatus == ChargeStatus.Charging)
                    {
                        //resume charge because we are waiting till the end of the turn to do damage-based updates
                        yield return StartCoroutine( ChargeComplete() );
                    }
                }

                // With two or more actions left, Zero first attacks the closest hostile in range
                // and then charges. ChargeZero sets the actions to 0 and endTurnRequested, so the
                // block below is skipped and the next pass ends the turn.
                if (ShouldBeginCharge())
                {
                    if (numActionsRemainThisTurn > 1)
                    {
                        //priority to attack
                        CharacterStateControl hostile = characterVision.ClosestHostileInRange();
                        if (hostile != null && persistentStateControl.CanAttack())
                        {
                            yield return StartCoroutine(AttackActionCoroutine(hostile.characterFieldElement, hostile.characterModelRef));
                        }
                    }

                    //start charge
                    yield return StartCoroutine(ChargeZero());
                }

                if (numActionsRemainThisTurn > 0)
                {
                    //power logic
                    yield return StartCoroutine(DoSpecialPowers());

                    //one movement step at the start of the coroutine
                    if (!evaluatedMovement)
                    {
                        // Setting the flag first means later passes fall through to attacking or
                        // moving again instead of rebuilding this initial path.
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

                            // An empty path means there is nowhere left to go, so the turn ends.
                            // Otherwise a short pause lets the previous attack animation finish.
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

                        // Every branch here ends this evaluation pass, including the attack
                        // branch.
                        finishedEvaluateTurn = true;
                    }
                }
            }
            else
            {
                turnEnded = true;
                finishedEvaluateTurn = true;
            }
        }

        //make sure Zero is facing the player for better aesthetics
        if (IsAlive() && state != State.Exited && persistentStateControl.CanMove() && persistentStateControl.CanAttack() && chargeStatus != ChargeStatus.Charging)
        {
            List<PlayerStateControl> players = MasterControl.instance.GetActivePlayerControllers();
            if (players.Count > 0)
            {
                // This is a linear search for the smallest squared distance, which orders players
                // the same way as true distance without a square root. On a tie the earlier player
                // wins.
                int index = 0;
                float sqrDist = float.MaxValue;
                for (int i = 0; i < players.Count; i++)
                {
                    float test = (players[i].characterModelRef.transform.position - characterModelRef.transform.position).sqrMagnitude;
                    if (test < sqrDist)
                    {
                        sqrDist = test;
                        index = i;
                    }
                }
                yield return StartCoroutine( characterModelRef.FacePosition(players[index].characterModelRef.transform.position) );
            }
        }
    }

    protected override IEnumerator EndPhaseCoroutine()
    {
        // Unplugged lasts until the end of Zero's own turn, which blocks ShouldBeginCharge and the
        // path to "Recharge" tiles until then.
        if (chargeStatus == ChargeStatus.Unplugged)
        {
            //we only keep unplugged until end of the turn, then update to none
            chargeStatus = ChargeStatus.None;
        }

        return base.EndPhaseCoroutine();
    }

    // Calls from within EvaluateTurnPhaseCoroutine
    bool ShouldBeginCharge()
    {
        if (chargeStatus == ChargeStatus.None)
        {
            if (characterFieldElement.tags.Contains( "Recharge" ))
            {
                chargingFromReactor = FindReactorPole();
                if (chargingFromReactor != null && chargingFromReactor.currHealth >= chargingFromReactor.maxHealth)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// At most one power fires per call, in the order ground pound, knockback, berserk charge, with
    /// didPower gating the later ones. Only the pound spends an action here. Knockback and berserk
    /// require the Charged status and spend it.
    /// </summary>
    internal IEnumerator DoSpecialPowers()
    {
        if (persistentStateControl.CanUsePower() == false)
            yield break;

        bool didPower = false;

        //ground pound
        if (turnsBeforePound <= 0)
        {
            didPower = true;

            numActionsRemainThisTurn--;
            yield return StartCoroutine( specialZeroGroundPound.CharacterPowerActivated() );
            // The counter resets only when the pound fires, so if CanUsePower blocks it, the
            // counter keeps dropping and the pound fires on the next allowed call.
            turnsBeforePound = subsequentTurnsBeforePound;
        }

        //knockback blast
        if (chargeStatus == ChargeStatus.Charged && !didPower)
        {
            bool adjacentPlayer = false;
            // This checks the elements within distance 1 of Zero for any character controlled by a
            // player.
            List<FieldElement> fieldElements = GameField.instance.GetCustomGridAsList( characterFieldElement, 1 );
            for (int i = 0; i < fieldElements.Count; i++)
            {
                Character test = fieldElements[i].GetCharacter();
                if (test && test.characterStateControl is PlayerStateControl)
                {
                    adjacentPlayer = true;
                    break;
                }
            }

            if (adjacentPlayer)
            {
                didPower = true;
                // The status becomes Unplugged before the blast plays, so the charge counts as
                // spent even during the animation.
                ChargePowerUsed();
                yield return StartCoroutine( KnockbackBlast() );
            }
        }

        //beserk charge
        if (chargeStatus == ChargeStatus.Charged && !didPower)
        {
            // The target is the first player in the turn list who shares Zero's row or column, and
            // the row is checked first. Example: Zero at row 4, col 5 and a player at row 4, col 2
            // gives Left because 2 < 5. A player at row 7, col 5 gives Up because 7 > 4.
            int row = characterFieldElement.FieldElementRow;
            int col = characterFieldElement.FieldElementCol;

            bool directionKnown = false;
            GameFieldArrow.ArrowDirection direction = GameFieldArrow.ArrowDirection.Down;

            //is there a player forward in the row or column?
            for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
            {
                if (MasterControl.instance.characterTurnList[i] is PlayerStateControl)
                {
                    PlayerStateControl player = MasterControl.instance.characterTurnList[i] as PlayerStateControl;
                    int playerRow = player.characterFieldElement.FieldElementRow;
                    int playerCol = player.characterFieldElement.FieldElementCol;

                    if (row == playerRow)
                    {
                        //same row
                        directionKnown = true;
                        //get col        
                        if (playerCol < col)
                        {
                            direction = GameFieldArrow.ArrowDirection.Left;
                        }
                        else
                        {
                            direction = GameFieldArrow.ArrowDirection.Right;
                        }
                        break;
                    }
                    else if (col == playerCol)
                    {
                        //same col
                        directionKnown = true;
                        //get col        
                        if (playerRow < row)
                        {
                            direction = GameFieldArrow.ArrowDirection.Down;
                        }
                        else
                        {
                            direction = GameFieldArrow.ArrowDirection.Up;
                        }
                        break;
                    }
                }
            }

            if (directionKnown)
            {
                didPower = true;
                ChargePowerUsed();
                yield return StartCoroutine(BeserkCharge( direction ));
            }
        }

        yield return null;
    }

    // Calls from within internal class coroutines
    void ChargePowerUsed()
    {
        chargeStatus = ChargeStatus.Unplugged;
    }

    // Calls from within base.EvaluateTurnPhaseCoroutine
    protected override void CreateMovementPath()
    {
        // While Zero is uncharged it paths to a "Recharge" tile. The first path entry is dropped,
        // and a path shorter than 2 is cleared. Example: [A,B,C] becomes [B,C], while [A] becomes
        // empty and falls back to base movement. In any other status the old path is cleared and
        // the base path is used.
        if (movementPath != null)
        {
            movementPath.Clear();
        }

        if (chargeStatus == ChargeStatus.None)
        {
            movementPath = enemyPathFinder.GenerateMoveToTaggedElement( "Recharge", true );
            if (movementPath.Count >= 2)
            {
                movementPath.RemoveAt( 0 );
            }
            else
            {
                movementPath.Clear();
            }
        }

        if (movementPath == null || movementPath.Count == 0)
        {
            base.CreateMovementPath();
        }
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
        // The filter accepts only elements holding a ReactorPole. The first match within distance
        // 1 is returned, or null if there is none.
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

    // Charging coroutines
    IEnumerator ChargeZero()
    {
        chargingFromReactor = FindReactorPole();

        if (chargingFromReactor)
        {
            yield return StartCoroutine(characterModelRef.FacePosition( chargingFromReactor.reactorPole.transform.position ));

            UIPowerInfoSwipe.instance.ActivateOnCharacter( characterModelRef, "ABSORB ENERGY" );
            yield return new WaitForSeconds( 1f );

            chargeStatus = ChargeStatus.Charging;
            numActionsRemainThisTurn = 0;
            damageReceivedWhileCharging = 0; //base our interrupt on damage only for this turn
            endTurnRequested = true;

            StartCoroutine( UpdateChargingPower() );
             ( (Zero)characterModelRef ).SetAbsorbEnergyTrue( chargingFromReactor.reactorPole.uiHealthBarPosition );
        }
    }

    // While he is charging we must interrupt if the reactorPole has been emptied
    //  or if the player has damgaged zero directly past a threshold
    IEnumerator UpdateChargingPower()
    {
        while (chargeStatus == ChargeStatus.Charging)
        {
            if (chargingFromReactor == null || chargingFromReactor.currHealth < chargingFromReactor.maxHealth)
            {
                ChargingUnplugged();
            }
            yield return null;
        }
    }

    IEnumerator ChargeComplete()
    {
        (characterModelRef as Zero).SetAbsorbEnergyFalse(false);

        chargeStatus = ChargeStatus.Charged;
        UIPowerInfoSwipe.instance.ActivateOnCharacter( characterModelRef, "NITRIUM CHARGE" );

        // The heal is 10% of maximum health, rounded. Example: maxHealth 250 gives +25 HP, and the
        // text appears 1.5 seconds after the heal.
        int healAmount = Mathf.RoundToInt(maxHealth * 0.1f);
        ModifyHealth( healAmount );

        TriggerStandard trigger = EnvironmentControl.instance.GetHealthFlashFX();
        trigger.transform.position = characterModelRef.transform.position;
        trigger.Activate();

        persistentStateControl.RemoveNegativeEffects();

        yield return new WaitForSeconds( 1.5f );
        string info = "+" + healAmount.ToString() + " HP";
        characterModelRef.DisplayUIInfo(info);
    }

    void ChargingUnplugged()
    {
        chargeStatus = ChargeStatus.Unplugged;
        ((Zero)characterModelRef).SetAbsorbEnergyFalse(true);
    }

    public override IEnumerator ReceiveDamage(MonoBehaviour damageSource, Vector3 positionOfEnemy, int damage, string uiPrefex = "", bool rotateTowardsDamageDealer = true, bool useArmour = true, bool showUIInfo = true, bool showDamageAnimations = true, PersistentEffectSetupData[] optionalEffects = null, bool ignoreDifficultyAdjustment = false)
    {
        // Rotation and damage animations are turned off in the base call and decided here instead.
        // The damage counted is the drop in health, so reductions such as armour are already
        // applied. Example while charging: 300 to 270 adds 30, and 270 to 258 adds 12 for a total
        // of 42, which unplugs Zero. Once unplugged, later hits play the normal Damaged animation.
        int healthPrior = currHealth;
        yield return StartCoroutine( base.ReceiveDamage( damageSource, positionOfEnemy, damage, uiPrefex, false, useArmour, showUIInfo, false, optionalEffects, ignoreDifficultyAdjustment ) );

        if (IsAlive())
        {
            int damageTaken = healthPrior - currHealth;
            if (chargeStatus == ChargeStatus.Charging)
            {
                damageReceivedWhileCharging += damageTaken;
                if (damageReceivedWhileCharging >= damageNeededToStopCharge)
                {
                    ChargingUnplugged();
                    UIPowerInfoSwipe.instance.ActivateOnCharacter( characterModelRef, "UNPLUGGED" );
                }
            }
            else
            {
                yield return StartCoroutine( characterModelRef.Damaged( positionOfEnemy, rotateTowardsDamageDealer ) );
            }
        }
    }


}
