/*
 * Ranged enemy that stays passive until it starts hunting. While isHunting is false its turn is
 * ZombotRangedStateControl's, and damage from a player's special power or projectile switches
 * hunting on. While hunting, it fires whenever a living player shares its row or column, and
 * otherwise it moves along the path finder's route. ReceiveDamage switches the mode as soon as it
 * is called, even before the returned coroutine runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZombotRangedAdvancedStateControl : ZombotRangedStateControl
{
    public bool isHunting = false; //when true, guy behaves like normal

    /// <summary>
    /// With the default true the hasAttacked check below never blocks, so the enemy fires at every
    /// evaluation while it is lined up and has actions left.
    /// </summary>
    public bool canShootTwice = true; //the zombie is allowed to shoot twice if he rotates onto the player after shooting

    private bool hasMoved = false;

    protected override IEnumerator EvaluateTurnPhaseCoroutine()
    {
        if (isHunting == true) //if the guy is hunting, behave like normal
        {
            state = State.EvaluateTurn;

            bool finishedEvaluateTurn = false;

            hasMoved = false;

            while (!finishedEvaluateTurn)
            {
                yield return 0;

                if (endTurnRequested)
                {
                    turnEnded = true;
                    finishedEvaluateTurn = true;
                }
                else
                {
                    if (!IsAlive())
                    {
                        turnEnded = true;
                        finishedEvaluateTurn = true;

                    }
                    else
                    {
                        if (MasterControl.instance.currLevelControl.isCompletedOrFailed())
                        {
                            turnEnded = true;
                            finishedEvaluateTurn = true;
                        }
                        else
                        {
                            if (numActionsRemainThisTurn > 0)
                            {
                                PlayerStateControl target = FindOrthoPlayer();
                                // Lined up means the same row or column at any distance; nothing
                                // between the two is checked. AttackActionCoroutine spends one
                                // action.
                                if (target != null && (!hasAttacked || canShootTwice)) //if the player is lined up with the zombie
                                {
                                    Vector3 lookDir = (target.characterModelRef.transform.position - characterModelRef.transform.position).normalized; //snap to holding the gun straight towards the player
                                    characterModelRef.SetLookDirection(lookDir);
                                    // Short pause after snapping to face the target, before
                                    // firing.
                                    yield return new WaitForSeconds(0.25f);

                                    hasAttacked = true;
                                    yield return StartCoroutine(AttackActionCoroutine()); //fire the gun

                                    finishedEvaluateTurn = true;
                                    // continue jumps to the loop test, which is now false, so the
                                    // evaluation ends after the shot.
                                    continue;
                                }

                                // After AttackActionCoroutine the state returns to its earlier
                                // value, so this test fails only while an attack is running.
                                if (state != State.Attack) //if we aren't attacking the player
                                {
                                    movementPath = enemyPathFinder.GenerateMove();
                                    // The first path cell is removed and the rest is walked. Fewer
                                    // than two cells means there is no move and the turn ends.
                                    if (movementPath.Count >= 2)
                                    {
                                        movementPath.RemoveAt(0);
                                        finishedEvaluateTurn = true;
                                    }
                                    else
                                    {
                                        movementPath.Clear();
                                        finishedEvaluateTurn = true;
                                        turnEnded = true;
                                    }
                                }
                            }
                            else
                            {
  
                                finishedEvaluateTurn = true;
                                turnEnded = true;
                                // hasAttacked is cleared when actions run out, ready for the next
                                // turn.
                                hasAttacked = false;
                            }
                        }
                    }
                }
            }
        }
        else //if he isn't hunting, just do default AI behavior. basically passive.
        {
            yield return StartCoroutine(base.EvaluateTurnPhaseCoroutine());
        }
    }

    private PlayerStateControl FindOrthoPlayer()
    {
        // Returns the first match in characterTurnList order, not the nearest.
        foreach(CharacterStateControl c in MasterControl.instance.characterTurnList)
        {
            if ((c is PlayerStateControl) == true && c.IsAlive() == true && IsOrthogonalTo(c) == true)
            {
                return c as PlayerStateControl;
            }
        }

        return null;
    }

    private bool IsOrthogonalTo(CharacterStateControl other)
    {
        return characterFieldElement.FieldElementRow == other.characterFieldElement.FieldElementRow || characterFieldElement.FieldElementCol == other.characterFieldElement.FieldElementCol;
    }

    public bool ObjectInRange(FieldElement targetFieldElement, FieldElement fromElement)
    {
        // Reports every target as in range and ignores both arguments.
        return true;
    }

    public override IEnumerator ReceiveDamage(MonoBehaviour damageSource, Vector3 positionOfEnemy, int damage, string uiPrefex = "", bool rotateTowardsDamageDealer = true, bool useArmour = true, bool showUIInfo = true, bool showDamageAnimations = true, PersistentEffectSetupData[] optionalEffects = null, bool ignoreDifficultyAdjustment = false)
    {
        // The method has no yield, so this check runs when the method is called, not when the
        // returned coroutine is stepped.
        if (isHunting == false)
        {
            if(damageSource is SpecialPower)
            {
                SpecialPower sp = damageSource as SpecialPower;
                if(sp.GetCharacterStateControl() is PlayerStateControl)
                {
                    // Only damage traced back to a player starts hunting; damage from any other
                    // source leaves the enemy passive.
                    SetHuntingTrue();
                    ((ZombotRanged)characterModelRef).ShowHuntingFXLightWeight();
                }
            }
            else if(damageSource is Projectile)
            {
                Projectile p = damageSource as Projectile;
                if(p.sourceCharacter is PlayerStateControl)
                {
                    SetHuntingTrue();
                    ((ZombotRanged)characterModelRef).ShowHuntingFXLightWeight();
                }
            }
        }
        // The UI prefix is blanked and rotateTowardsEnemyWhenHit replaces the caller's rotate flag
        // before forwarding.
        return base.ReceiveDamage(damageSource, positionOfEnemy, damage, "", rotateTowardsEnemyWhenHit, useArmour, showUIInfo, showDamageAnimations, optionalEffects, ignoreDifficultyAdjustment);
    }

    public void SetHuntingTrue()
    {
        isHunting = true;

        // Hunting also turns on the vision visuals.
        characterVision.disableVisuals = false;
    }
}
