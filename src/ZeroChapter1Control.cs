/*
 * Runs a chapter-one version of Zero built on JackalLieutenantStateControl. Separate countdowns
 * for the knockback blast, the berserk charge and the inherited crit power drop each start phase,
 * and DoSpecialPowers fires at most one due power per call. Reaching minimum health registers a
 * level activity once. Despawn takes Zero off the field and completes the kill bookkeeping.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZeroChapter1Control : JackalLieutenantStateControl
{
    public LevelActivityZeroKilled activityWhenKilled;

    public string knockbackBlastPath;
    public string beserkChargePath;

    int turnsBeforeKnockback;
    public int initialTurnsBeforeKnockback = 3;
    public int subsequentTurnsBeforeKnockback = 5;

    int turnsBeforeCharge;
    public int initialTurnsBeforeCharge = 2;
    public int subsequentTurnsBeforeCharge = 3;

    SpecialKnockbackBlast knockbackBlast;
    SpecialBeserkCharge beserkCharge;
    bool activitiesTriggered;

    public override void Init(FieldElement spawnFieldElement)
    {
        base.Init( spawnFieldElement );

        activityWhenKilled.Init( this );
        

        GameObject obj = Instantiate(Resources.Load( knockbackBlastPath )) as GameObject;
        Vector3 scale = obj.transform.localScale;
        obj.transform.parent = this.transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;
        obj.transform.localScale = scale;
        knockbackBlast = obj.GetComponent<SpecialKnockbackBlast>();
        
        // Unlike the bosses, maxKnockbackDistance is not set here, so the prefab's value applies.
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

        turnsBeforeKnockback = initialTurnsBeforeKnockback;
        turnsBeforeCharge = initialTurnsBeforeCharge;
        // The turnsBeforePower counter and its initial and subsequent values come from the base
        // class and drive the crit power in DoSpecialPowers.
        turnsBeforePower = initialTurnsBeforePower;
    }

    // Calls from within the execution loop
    protected override IEnumerator StartPhaseCoroutine()
    {
        // All three counters drop before the base start phase, and each power fires once its
        // counter is at most 0.
        turnsBeforeKnockback--;
        turnsBeforeCharge--;
        turnsBeforePower--;

        return base.StartPhaseCoroutine();
    }

    public override void OnReachedMinimumHealth()
    {
        // The flag makes sure the activity is registered only once, even if minimum health is
        // reached again.
        if (!activitiesTriggered)
        {
            activitiesTriggered = true;
            if (activityWhenKilled != null)
            {
                MasterControl.instance.RegisterTurnCompleteActivity( activityWhenKilled );
            }
        }
    }

    /// <summary>
    /// Zero is marked Killed and its field element is emptied, but it stays in the turn list.
    /// MasterControl is notified only after the despawn animation has finished, and then the
    /// effects, UI and persistent effects are cleaned up and collectibles respawn.
    /// </summary>
    public IEnumerator Despawn()
    {
        state = State.Killed;

        //remove from the field but not the turnlist
        characterFieldElement.RemoveObject();

        yield return StartCoroutine( ( (Gangster)characterModelRef ).DeSpawnRoutine() );

        //Moved this out of the DeSpawnRoutine because the dissapear animation now takes time
        MasterControl.instance.CharacterKilled( this );

        characterModelRef.SetDamageFX( false );
        characterModelRef.DeactivateAndDisableUI();

        persistentStateControl.TargetKilled( this );

        RespawnCollectibles( 0.5f );
    }

    /// <summary>
    /// The order of priority is knockback (needs an adjacent player), then berserk charge (needs a
    /// player in Zero's row or column), then crit power. None of these spends an action here. A
    /// counter resets only when its power fires, so a power that is blocked stays due.
    /// </summary>
    internal override IEnumerator DoSpecialPowers()
    {
        if (persistentStateControl.CanUsePower() == false)
            yield break;

        bool didPower = false;

        //knockback blast
        if (turnsBeforeKnockback <= 0)
        {
            bool adjacentPlayer = false;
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
                yield return StartCoroutine( KnockbackBlast() );
                turnsBeforeKnockback = subsequentTurnsBeforeKnockback;
            }
        }

        //beserk charge
        if (turnsBeforeCharge <= 0 && didPower == false)
        {
            // The direction is chosen as in the boss: the first player in the turn list who shares
            // Zero's row, otherwise its column. Example: Zero at row 3, col 6 and a player at row
            // 1, col 6 gives Down because 1 < 3.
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
                turnsBeforeCharge = subsequentTurnsBeforeCharge;
                yield return StartCoroutine(BeserkCharge( direction ));
            }
        }

        //critical chance up
        if (turnsBeforePower <= 0 && didPower == false)
        {
            didPower = true;
            turnsBeforePower = subsequentTurnsBeforePower;
            yield return StartCoroutine( ActivateCritPower() );
        }

        yield return null;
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
}
