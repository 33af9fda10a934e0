/*
 * An enemy with three special powers, each on its own turn countdown: converting collectibles to
 * Nitrium, a blind attack and a teleport. StartPhaseCoroutine decrements every countdown once per
 * turn. Using a power resets its countdown to the subsequent value, and at most one power or plain
 * attack happens per turn. The first evaluation of a turn plans movement. The next tries a power,
 * then an attack on the closest hostile, then movement, and later evaluations keep moving until
 * the path is empty. Init expects the model to be an Elevated, because rotation and power effects
 * go through elevatedModelRef.
 */
using DarkTonic.MasterAudio;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;

public class EnemyElevatedHumanStateControl : EnemyStateControl
{
    public TriggerStandard teleportFXOut;
    public TriggerStandard teleportFXIn;
    [Space(10)]
    public int blindAttackRange = 3;
    public int blindDuration = 2;
    public TriggerStandard blindsightFX;
    /// <summary>
    /// Countdowns are counted in turns. With an initial value of 2, the first turn start leaves 1
    /// and the second leaves 0, so the power is first ready on the second turn; after use it resets
    /// to the subsequent value, here 3.
    /// </summary>
    public int initialTurnsBeforeBlindAttack = 2;
    public int subsequentTurnsBeforeBlindAttack = 3;
    public int initialTurnsBeforeNitriumTileAttack = 2;
    public int subsequentTurnsBeforeNitriumTileAttack = 3;
    public int initialTurnsBeforeTeleport = 2;
    public int subsequentTurnsBeforeTeleport = 3;

    /// <summary>
    /// Live countdowns; they keep falling below zero while a ready power waits, for example a blind
    /// attack with no target in range.
    /// </summary>
    private int turnsBeforeBlindAttack;
    private int turnsBeforeNitriumTileAttack;
    private int turnsBeforeTeleport;

    /// <summary>
    /// Also set after a plain attack, so that the same evaluation does not plan movement as well.
    /// </summary>
    private bool didSpecialPower = false;

    /// <summary>
    /// Scratch lists that are filled and cleared within BlackNitriumAttackRoutine.
    /// </summary>
    List<FieldElement> meleeTiles;
    List<FieldElement> rangedTiles;
    List<FieldElement> healthTiles;
    List<FieldElement> willTiles;

    //not ideal: cache version of characterModelref
    private Elevated elevatedModelRef;
    public override void Init(FieldElement spawnFieldElement)
    {
        base.Init(spawnFieldElement);
        elevatedModelRef = characterModelRef as Elevated;
        turnsBeforeBlindAttack = initialTurnsBeforeBlindAttack;
        turnsBeforeNitriumTileAttack = initialTurnsBeforeNitriumTileAttack;
        turnsBeforeTeleport = initialTurnsBeforeTeleport;

        meleeTiles = new List<FieldElement>();
        rangedTiles = new List<FieldElement>();
        healthTiles = new List<FieldElement>();
        willTiles = new List<FieldElement>();
    }

    //PHASE A: CHECK FOR REMOVAL
    protected override IEnumerator StartPhaseCoroutine()
    {
        // Clearing evaluatedMovement makes the first evaluation of each turn plan movement before
        // any power is tried.
        didSpecialPower = false;
        evaluatedMovement = false;
        // Each power countdown is decremented once per turn.
        turnsBeforeBlindAttack--;
        turnsBeforeNitriumTileAttack--;
        turnsBeforeTeleport--;
        return base.StartPhaseCoroutine();
    }

    //PHASE B: EVALUATE TURN
    protected override IEnumerator EvaluateTurnPhaseCoroutine()
    {
        state = State.EvaluateTurn;
        bool turnJobDone = false;
        while (!turnJobDone)
        {
            yield return null;

            //FIRST: if end turn requested -> turnEnded
            if (endTurnRequested)
            {
                turnEnded = true;
                turnJobDone = true;
            }
            //SECOND: if dead -> turnEnded
            else if (!IsAlive())
            {
                turnEnded = true;
                turnJobDone = true;
            }
            //THIRD: if mission complete or failed -> turnEnded
            else if (MasterControl.instance.currLevelControl.isCompletedOrFailed())
            {
                turnEnded = true;
                turnJobDone = true;
            }
            //FOURTH: if numActions remain -> Evaluate movement, closest, ranged, etc.
            else if (numActionsRemainThisTurn > 0)
            {
                if (!evaluatedMovement)
                {
                    evaluatedMovement = true;
                    CreateMovementPath();
                    turnJobDone = true;
                }
                else if (!didSpecialPower)
                {
                    //Watch this order: it ruins the flow
                    yield return StartCoroutine(DoSpecialPower());

                    if (!didSpecialPower)
                    {
                        CharacterStateControl closestCharacter = characterVision.ClosestHostileInRange();
                        if (closestCharacter != null && persistentStateControl.CanAttack())
                        {

                            yield return StartCoroutine(elevatedModelRef.RotateTowards(closestCharacter.characterModelRef));
                            yield return StartCoroutine(AttackActionCoroutine(closestCharacter.characterFieldElement, closestCharacter.characterModelRef));
                            characterModelRef.rotatesWhenMoving = false;  //So we retain attack facing direction (set in AttackActionCoroutine)
                            didSpecialPower = true;
                        }
                    }

                    //Now move
                    if (!didSpecialPower)
                    {
                        // When the enemy cannot move, or the planned path is empty, an action is
                        // spent so that the turn still runs out.
                        if (persistentStateControl.CanMove())
                        {
                            CreateMovementPath();
                            if (movementPath.Count == 0)
                            {
                                numActionsRemainThisTurn--;
                            }
                        }
                        else
                        {
                            numActionsRemainThisTurn--;
                        }
                    }


                    turnJobDone = true;
                }
                else if (persistentStateControl.CanMove())
                {
                    CreateMovementPath();
                    turnJobDone = true;
                    if (movementPath.Count == 0)
                    {
                        numActionsRemainThisTurn = 0;
                        turnEnded = true;
                    }
                }
                else
                {
                    numActionsRemainThisTurn = 0;
                    turnEnded = true;
                    turnJobDone = true;
                }
            }
            //LAST: Set turnEnded -> turnEnded
            else
            {
                turnEnded = true;
                turnJobDone = true;
            }
        }
        yield return null;
    }

    /// <summary>
    /// Does nothing if powers are blocked. Only the first ready countdown, in the order Nitrium,
    /// blind, teleport, is considered. So a ready blind attack with no target skips a ready
    /// teleport this turn and tries again next turn.
    /// </summary>
    IEnumerator DoSpecialPower()
    {
        if (!persistentStateControl.CanUsePower())
        {
            yield break;
        }

        if (turnsBeforeNitriumTileAttack <= 0)
        {
            didSpecialPower = true;
            // The action is spent before the routine runs, and the countdown is reset after it
            // finishes.
            numActionsRemainThisTurn--;
            yield return StartCoroutine(BlackNitriumAttackRoutine());
            turnsBeforeNitriumTileAttack = subsequentTurnsBeforeNitriumTileAttack;
        }
        else if (turnsBeforeBlindAttack <= 0)
        {

            CharacterStateControl targetChar = GetValidBlindAttackTarget();
            if (targetChar != null)
            {
                didSpecialPower = true;
                numActionsRemainThisTurn--;
                yield return StartCoroutine(BlindAttackRoutine(targetChar));
                turnsBeforeBlindAttack = subsequentTurnsBeforeBlindAttack;
            }
        }
        else if (turnsBeforeTeleport <= 0)
        {
            didSpecialPower = true;
            numActionsRemainThisTurn--;
            yield return StartCoroutine(DoTeleport());
            // The countdown resets even when DoTeleport found no tile and refunded the action.
            turnsBeforeTeleport = subsequentTurnsBeforeTeleport;
        }

        yield return null;
    }

    /// <summary>
    /// Returns the first character in the range list that counts this enemy as hostile (the check
    /// is made from the target's side), or null if there is none.
    /// </summary>
    CharacterStateControl GetValidBlindAttackTarget()
    {
        List<FieldElement> detectionList = GameField.instance.GetCustomGridAsList(
            characterFieldElement,
            blindAttackRange);
        if (detectionList != null)
        {
            for (int i = 0; i < detectionList.Count; i++)
            {
                CharacterStateControl charControl = detectionList[i].GetCharacterStateControl();
                if (charControl != null && charControl.IsHostile(this))
                {
                    return charControl;
                }
            }
        }
        return null;
    }


    /// <summary>
    /// Raises the power effect, turns toward the target, shows the blindsight effect at the
    /// target's attack point and deals damage. It then applies Blind for blindDuration turns.
    /// Rotation while moving is switched on only for the duration of this routine.
    /// </summary>
    IEnumerator BlindAttackRoutine(CharacterStateControl target)
    {
        Debug.Log("Blind Attack");
        elevatedModelRef.ShowSpecialPowerFX(true, true);
        yield return new WaitForSeconds(0.2f);
        characterModelRef.rotatesWhenMoving = true;
        yield return StartCoroutine(elevatedModelRef.RotateTowards(target.characterModelRef));
        yield return new WaitForSeconds(0.4f);
        if (blindsightFX != null)
        {
            blindsightFX.transform.position = target.characterModelRef.preferredAttackTransform.position;
            blindsightFX.Activate();
        }

        UIPowerInfoSwipe.instance.ActivateOnCharacter(characterModelRef, ScriptLocalization.Combat.BlindSight);
        yield return new WaitForSeconds(0.33f);
        // The damage equals this enemy's own Willpower stat; for example, Willpower 4 deals 4.
        int damageVal = GetStat(CharacterStat.Willpower);

        StartCoroutine(target.ReceiveDamage(this, elevatedModelRef.transform.position, damageVal));
        yield return new WaitForSeconds(0.33f);
        target.persistentStateControl.AddEffectToCharacter(
            PersistentStateControl.PersistentEffectType.Blind,
            blindDuration);

        characterModelRef.rotatesWhenMoving = false;

        yield return new WaitForSeconds(0.33f);
        yield return null;
    }


    /// <summary>
    /// Scans every tile, sorts its collectibles into the four lists by type, and turns every
    /// collectible in the largest list into Nitrium, 0.05 s apart. Ties go to melee, then ranged,
    /// then health, then will. For example, 3 melee, 3 ranged and 1 will pick melee.
    /// </summary>
    IEnumerator BlackNitriumAttackRoutine()
    {
        Debug.Log("Nitrium Tiles Attack");
        UIPowerInfoSwipe.instance.ActivateOnCharacter(characterModelRef, ScriptLocalization.Combat.PathOfDarkness);
        yield return new WaitForSeconds(2.0f);
        elevatedModelRef.ShowSpecialPowerFX(true, true);
        yield return new WaitForSeconds(0.6f);
        meleeTiles.Clear();
        rangedTiles.Clear();
        healthTiles.Clear();
        willTiles.Clear();
        GameField gameField = GameField.instance;
        List<FieldElement> freeSpaces = new List<FieldElement>();

        int numSpaceCols = gameField.GameFieldCols;
        int numSpaceRows = gameField.GameFieldRows;
        FieldElement currentFieldElement = null;

        for (int i = 0; i < numSpaceRows; i++)
        {
            for (int j = 0; j < numSpaceCols; j++)
            {
                // fieldElements is indexed as [column, row], so the outer loop runs over rows.
                currentFieldElement = gameField.fieldElements[j, i];
                if (currentFieldElement != null)
                {
                    Collectible collectible = currentFieldElement.GetCollectible();
                    if (collectible)
                    {
                        if (collectible.type == CollectibleType.Health)
                        {
                            healthTiles.Add(currentFieldElement);
                        }
                        else if (collectible.type == CollectibleType.Melee)
                        {
                            meleeTiles.Add(currentFieldElement);
                        }
                        else if (collectible.type == CollectibleType.Ranged)
                        {
                            rangedTiles.Add(currentFieldElement);
                        }
                        else if (collectible.type == CollectibleType.Will)
                        {
                            willTiles.Add(currentFieldElement);
                        }
                    }
                }
            }
        }

        var briefWait = new WaitForSeconds(0.05f);
        List<FieldElement> largestList;
        // If all four lists are empty, melee is chosen, and the conversion loop then does nothing.
        if (meleeTiles.Count >= rangedTiles.Count &&
            meleeTiles.Count >= healthTiles.Count &&
            meleeTiles.Count >= willTiles.Count)
        {
            largestList = meleeTiles;
        }
        else if (
            rangedTiles.Count >= meleeTiles.Count &&
            rangedTiles.Count >= healthTiles.Count &&
            rangedTiles.Count >= willTiles.Count)
        {
            largestList = rangedTiles;
        }
        else if (
            healthTiles.Count >= meleeTiles.Count &&
            healthTiles.Count >= rangedTiles.Count &&
            healthTiles.Count >= willTiles.Count)
        {
            largestList = healthTiles;
        }
        else
        {
            largestList = willTiles;
        }

        if (largestList != null)
        {
            if (largestList.Count > 0)
            {
                for (int i = 0; i < largestList.Count; i++)
                {
                    Collectible collectToChange = largestList[i].GetCollectible();
                    if (collectToChange != null)
                    {
                        collectToChange.Spawn(CollectibleType.Nitrium);
                        yield return briefWait;
                    }
                }
            }
            largestList.Clear();
        }
        // All lists are emptied afterwards, so no FieldElement references remain between uses.
        meleeTiles.Clear();
        rangedTiles.Clear();
        healthTiles.Clear();
        willTiles.Clear();
        yield return null;
    }

    /// <summary>
    /// Picks a random empty tile that is out of this enemy's vision range. It picks up any
    /// collectible there, clears both tiles, plays the out and in effects, moves the enemy and
    /// respawns collectibles. If no tile is found, didSpecialPower is cleared and the action
    /// refunded, so the turn falls back to an attack or movement.
    /// </summary>
    IEnumerator DoTeleport()
    {
        Debug.Log("Teleport");
        GameField.IsValidFieldElement isValidFieldElement = delegate (FieldElement fieldElement) {
            return !characterVision.ObjectInRange(fieldElement);
        };

        FieldElement targetElement = GameField.instance.GetRandomEmptyFieldElement(isValidFieldElement);

        if (targetElement != null)
        {
            MasterAudio.PlaySoundAndForget("SixTeleport");
            teleportFXOut.transform.position = characterModelRef.transform.position;
            teleportFXOut.Activate();
            yield return new WaitForSeconds(0.1f);
            Collectible collectible = targetElement.GetCollectible();
            if (collectible)
            {
                collectible.PickedUp();
            }
            targetElement.RemoveObject();
            characterFieldElement.RemoveObject();
            teleportFXIn.transform.position = targetElement.GetLocator().position;
            teleportFXIn.Activate();
            // The field element is set before PlaceObject runs, so the character already refers to
            // its new tile while the model is being placed.
            SetCharacterFieldElement(targetElement);
            yield return StartCoroutine(targetElement.PlaceObject(characterModelRef));
            CollectibleControl.instance.RespawnCollectibles();
            yield return new WaitForSeconds(1.0f);
        }
        else
        {
            Debug.Log("Elevated couldnt find a tile to teleport to. why?");
            didSpecialPower = false;
            numActionsRemainThisTurn++;
        }
        yield return null;
    }
}
