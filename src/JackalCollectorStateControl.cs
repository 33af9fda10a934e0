/*
 * Runs a gangster enemy that, on turns where it cannot attack, cancels its movement and uses a
 * tile-bomb power on the element of the next non-hostile character in turn order. Init
 * instantiates the power from a Resources path and parents it to this object. StartPhaseCoroutine
 * counts rushCounter down, and the evaluation loop resets it to turnsBeforeRush each time the
 * power is used.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JackalCollectorStateControl : EnemyStateControl
{
    public int turnsBeforeRush = 2;

    /// <summary>
    /// Zero after Init, so the power is available on the first eligible turn. Example with
    /// turnsBeforeRush 2: used on turn N, the counter reads 1 at N+1 and 0 at N+2, when the power
    /// can fire again.
    /// </summary>
    int rushCounter;

    public string meleeRushPowerPath;

    SpecialPowerTileBomb specialPowerMeleeRush;

    public override void Init(FieldElement spawnFieldElement)
    {
        base.Init(spawnFieldElement);
        rushCounter = 0;

        // Spawn the power prefab from resources
        GameObject go = Instantiate(Resources.Load(meleeRushPowerPath)) as GameObject;
        // Assigning a parent keeps the world scale and can change localScale, so the prefab's own
        // local scale is saved here and restored below.
        Vector3 powerLocalScale = go.transform.localScale;
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = powerLocalScale;
        specialPowerMeleeRush = go.GetComponent<SpecialPowerTileBomb>();
        specialPowerMeleeRush.Init(this);

    }
    protected override IEnumerator StartPhaseCoroutine()
    {
        if (rushCounter > 0)
            rushCounter--;

        return base.StartPhaseCoroutine();
    }
    protected override void CreateCharacter()
    {
        base.CreateCharacter();
        (characterModelRef as Gangster).SetHeadType(0);
    }

    protected override IEnumerator EvaluateTurnPhaseCoroutine()
    {
        state = State.EvaluateTurn;
        bool finishedEvaluateTurn = false;
        while(!finishedEvaluateTurn)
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
                if (!evaluatedMovement)
                {
                    evaluatedMovement = true;
                    // The path is always built first and is cleared later if the power is used
                    // this turn.
                    CreateMovementPath();
                    finishedEvaluateTurn = true;

                    // The power needs either no hostile in view or no ability to attack, together
                    // with an expired counter.
                    if ((!characterVision.AnyHostileInRange() || !persistentStateControl.CanAttack()) && rushCounter <= 0)
                    {
                        yield return new WaitForSeconds(1f);
                        movementPath.Clear();
                        rushCounter = turnsBeforeRush;

                        characterModelRef.ShowSpecialPowerFX(true, true);

                        bool isRangedTarget;
                        // isRangedTarget selects a Ranged tile when the chosen character holds a
                        // WeaponRanged, and a Melee tile otherwise.
                        FieldElement findNick = GetNextAllyFieldElement(out isRangedTarget);
                        if (findNick)
                        {
                            if (isRangedTarget)
                                specialPowerMeleeRush.tileType = CollectibleType.Ranged;
                            else
                                specialPowerMeleeRush.tileType = CollectibleType.Melee;

                            UIPowerInfoSwipe.instance.ActivateOnCharacter(characterModelRef, specialPowerMeleeRush.GetPowerName());
                            yield return StartCoroutine(specialPowerMeleeRush.CharacterPowerActivated( findNick));
                        }
                        // The turn ends whether or not a target element was found.
                        turnEnded = true;
                        finishedEvaluateTurn = true;
                    }
                }
                else
                {
                    // Later passes attack the closest visible hostile, or else move again, ending
                    // the turn on a null or empty path.
                    CharacterStateControl closestMeleeTarget = characterVision.ClosestHostileInRange();
                    if (closestMeleeTarget != null && persistentStateControl.CanAttack())
                    {
                        yield return StartCoroutine(AttackActionCoroutine(closestMeleeTarget.characterFieldElement, closestMeleeTarget.characterModelRef));
                    }
                    else
                    {
                        CreateMovementPath();

                        if (movementPath == null || movementPath.Count == 0)
                            turnEnded = true;
                        else
                            yield return new WaitForSeconds(0.5f);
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
    private FieldElement GetNextAllyFieldElement( out bool isRangedWeapon)
    {
        isRangedWeapon = false;
        // Scans the whole turn list once, starting just after the current turn index and wrapping
        // with Utilities.IntRepeat. The first entry that is not hostile to this enemy wins.
        int checkIndex = Utilities.IntRepeat((MasterControl.instance.characterTurnIndex + 1), MasterControl.instance.characterTurnList.Count);
        for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
        {
            if (IsHostile(MasterControl.instance.characterTurnList[checkIndex])) { }
            else
            {
                if (MasterControl.instance.characterTurnList[checkIndex].weapon && MasterControl.instance.characterTurnList[checkIndex].weapon is WeaponRanged)
                    isRangedWeapon = true;

                return MasterControl.instance.characterTurnList[checkIndex].characterFieldElement;
            }
            checkIndex = Utilities.IntRepeat((checkIndex + 1), MasterControl.instance.characterTurnList.Count);
        }
        // If every entry is hostile, this enemy's own element is returned.
        return characterFieldElement;
    }
}
