/*
 * Mortar enemy whose behaviour is a phase machine carried across turns in hammerTurnPhase. It
 * first walks a path toward the centre generated by the path finder, then turns toward the world
 * origin and sets up its mortar. Next it aims at a tile near the nearest hostile, and on a later
 * evaluation fires only if a hostile is still next to that tile, returning to aiming either way.
 * Aiming and shooting each spend all of the turn's actions, so the aim is set in one turn and the
 * shot comes in a later one. ResetToAimPhase cancels a pending shot from outside.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class GhostHammerStateControl : EnemyStateControl
{
    enum HammerTurnPhase
    {
        FindPosition,
        SetupGun,
        AimGun,
        ShootGun,
    }

    /// <summary>
    /// Tile chosen by SetTarget when aiming; the shot goes to this tile, and null means no hostile
    /// was found.
    /// </summary>
    private FieldElement targetFieldElement;

    HammerTurnPhase hammerTurnPhase;
    /// <summary>
    /// True once the mortar is set up, that is in the AimGun and ShootGun phases.
    /// </summary>
    public bool hasSetupGun
    {
        get
        {
            return !(hammerTurnPhase == HammerTurnPhase.FindPosition || hammerTurnPhase == HammerTurnPhase.SetupGun);
        }
    }

    public override void Init(FieldElement spawnFieldElement)
    {
        base.Init(spawnFieldElement);

        hammerTurnPhase = HammerTurnPhase.FindPosition;
    }

    #region Hammer Stuff

    protected override IEnumerator EvaluateTurnPhaseCoroutine()
    {
        state = State.EvaluateTurn;
        bool evalLoopDone = false;
        while (!evalLoopDone)
        {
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
                if (hammerTurnPhase == HammerTurnPhase.FindPosition)
                {
                    if (persistentStateControl.CanMove())
                    {
                        evalLoopDone = true;
                        // Moving toward the centre does not zero the actions, so if actions remain
                        // the next evaluation continues with setup.
                        CreateMovementPathToCenter();

                        hammerTurnPhase = HammerTurnPhase.SetupGun;
                    }
                    else
                    {
                        evalLoopDone = true;
                        // A hammer that cannot move stays in FindPosition and gives up the turn,
                        // trying again next turn.
                        numActionsRemainThisTurn = 0;
                    }
                }
                else if (hammerTurnPhase == HammerTurnPhase.SetupGun)
                {
                    yield return new WaitForSeconds(0.2f);

                    GhostHammer ghostGunner = characterModelRef as GhostHammer;

                    // Direction from the hammer to the world origin, flattened to the horizontal
                    // plane; standing at the origin gives a zero vector after Normalize, and the
                    // turn is skipped.
                    Vector3 dirToFieldCenter = Vector3.zero - ghostGunner.transform.position;
                    dirToFieldCenter.y = 0;
                    dirToFieldCenter.Normalize();

                    if (dirToFieldCenter.sqrMagnitude > 0)
                    {
                        // rotatesWhenMoving is cleared before the turn and is not restored here.
                        ghostGunner.rotatesWhenMoving = false;
                        yield return StartCoroutine(ghostGunner.TurnInPlace(dirToFieldCenter));
                    }

                    yield return new WaitForSeconds(0.5f);

                    yield return StartCoroutine(ghostGunner.SetupMortar());

                    evalLoopDone = true;
                    hammerTurnPhase = HammerTurnPhase.AimGun;
                }
                else if (hammerTurnPhase == HammerTurnPhase.AimGun)
                {
                    if (persistentStateControl.CanAttack())
                    {
                        // If attacking is blocked, the phase still advances to ShootGun with
                        // targetFieldElement left over from the last aim.
                        yield return StartCoroutine(AimGun());
                    }

                    evalLoopDone = true;
                    numActionsRemainThisTurn = 0;
                    hammerTurnPhase = HammerTurnPhase.ShootGun;
                }
                else if (hammerTurnPhase == HammerTurnPhase.ShootGun)
                {
                    bool foundAdjacentTarget = false;

                    // The shot needs a hostile within the radius-1 grid around the aimed tile; a
                    // hostile that has moved away since aiming is not fired at.
                    if (targetFieldElement)
                    {
                        var surroundElements = GameField.instance.GetCustomGridAsList(targetFieldElement, 1);
                        for (int i = 0; i < surroundElements.Count; i++)
                        {
                            var character = surroundElements[i].GetCharacter();
                            if (character && IsHostile(character.characterStateControl))
                            {
                                foundAdjacentTarget = true;
                                break;
                            }
                        }
                    }

                    if (foundAdjacentTarget)
                    {
                        if (persistentStateControl.CanAttack())
                        {
                            yield return StartCoroutine(ShootGun());
                        }

                        evalLoopDone = true;
                        numActionsRemainThisTurn = 0;
                        // After a shot, the next turn aims again.
                        hammerTurnPhase = HammerTurnPhase.AimGun;
                    }
                    else
                    {
                        var ghostHammer = characterModelRef as GhostHammer;
                        ghostHammer.mortarStatic.DeactivateTrajectory();
                        // Without a hostile near the aimed tile, the trajectory is hidden and the
                        // actions are not zeroed, so if any remain the next evaluation re-aims in
                        // the same turn.
                        hammerTurnPhase = HammerTurnPhase.AimGun;
                        evalLoopDone = true;
                    }

                }
                else
                {
                    // All four phases are handled above, so this branch is reached only if a phase
                    // is added without a case; it restarts from FindPosition and ends the turn.
                    Debug.LogWarning("Shouldn't have ended up here, really!?? Did you define a new phase?");
                    hammerTurnPhase = HammerTurnPhase.FindPosition;
                    turnEnded = true;
                    numActionsRemainThisTurn = 0;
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

    public void ResetToAimPhase()
    {
        // Only a pending shot is cancelled; other phases are left unchanged.
        if(hammerTurnPhase == HammerTurnPhase.ShootGun)
        {
            hammerTurnPhase = HammerTurnPhase.AimGun;
            var ghostHammer = characterModelRef as GhostHammer;
            ghostHammer.mortarStatic.DeactivateTrajectory();
        }
    }

    protected void CreateMovementPathToCenter()
    {
        // Trimmed like CreateMovementPath: the first entry is removed, and paths under two entries
        // are cleared.
        movementPath = enemyPathFinder.GenerateMoveToCenter();
        if (movementPath.Count >= 2)
        {
            movementPath.RemoveAt(0);
        }
        else
        {
            movementPath.Clear();
        }
    }


    bool NextToHostile()
    {
        List<FieldElement> surroundElements = GameField.instance.GetCustomGridAsList(characterFieldElement, 1);
        for (int i = 0; i < surroundElements.Count; i++)
        {
            if (surroundElements[i] != null)
            {
                FieldElementObject obj = surroundElements[i].GetObject();

                if (obj is Character)
                {
                    Character charCheck = obj as Character;
                    if (IsHostile(charCheck.characterStateControl))
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    IEnumerator AimGun()
    {
        yield return new WaitForSeconds(0.2f);

        // SetTarget may leave targetFieldElement null, in which case no turning or aiming happens
        // and only the waits run.
        SetTarget();

        if (targetFieldElement)
        {
            //Rotate to face the target
            Vector3 targetlocation = (Vector3)targetFieldElement.GetLocator().position;

            var ghostHammer = characterModelRef as GhostHammer;

            MountedWeaponRender weaponRender = weapon.weaponRender;

            // The hammer turns toward the target tile's locator before the mortar is aimed at the
            // tile itself.
            yield return StartCoroutine(ghostHammer.TurnInPlaceMortar(targetlocation));

            yield return new WaitForSeconds(0.5f);

            yield return StartCoroutine(ghostHammer.mortarStatic.AimGun(targetFieldElement));

        }

        yield return new WaitForSeconds(0.4f); //Just enough to register something has happened to the player 
    }

    private void SetTarget()
    {
        targetFieldElement = null;

        // An index of -1 marks that no hostile has been found yet, so the first hostile is taken
        // whatever its distance.
        int indexOfClosestEnemy = -1;
        float minSqrdDist = 0;
        for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
        {
            // Scans every character in the turn order, skipping this one and any that IsHostile
            // rejects, and keeps the one with the smallest squared distance between models.
            CharacterStateControl possibleEnemy = MasterControl.instance.characterTurnList[i];

            if (possibleEnemy != this && IsHostile(possibleEnemy))
            {
                var dir = characterModelRef.transform.position - possibleEnemy.characterModelRef.transform.position;
                float sqrDist = dir.sqrMagnitude; //avoids sqrt

                if (sqrDist < minSqrdDist || indexOfClosestEnemy == -1)
                {
                    minSqrdDist = sqrDist;
                    indexOfClosestEnemy = i;
                }
            }
        }

        if (indexOfClosestEnemy == -1)
        {
            Debug.Log("No enemy found!");
            return;
        }
        
        targetFieldElement = MasterControl.instance.characterTurnList[indexOfClosestEnemy].characterFieldElement;

        //Can we find a better target?
        bool foundAdjacentTile = false;
        // If the hammer's own tile is in the radius-1 grid around the nearest hostile's tile, the
        // target becomes the tile of that grid farthest from the hammer instead.
        List<FieldElement> surroundElements = GameField.instance.GetCustomGridAsList(targetFieldElement, 1);
        for (int i = 0; i < surroundElements.Count; i++)
        {
            if (surroundElements[i] == characterFieldElement)
            {
                foundAdjacentTile = true;
                break;
            }
        }

        if (foundAdjacentTile)
        {
            // bestTargetIndex starts at 0, so if no tile is farther than distance 0 the first grid
            // entry is used.
            int bestTargetIndex = 0;
            float maxDistance = 0;

            // Example in tile units: with the hammer at offset (-1,0) from the target, tile (1,1)
            // scores 5, more than (1,0) at 4, so a far corner is picked; among equal distances the
            // first in list order wins.
            for (int i = 0; i < surroundElements.Count; i++)
            {
                var dir = surroundElements[i].GetLocator().position - characterModelRef.transform.position;
                float sqrDist = dir.sqrMagnitude; //avoids sqrt

                if(sqrDist > maxDistance)
                {
                    maxDistance = sqrDist;
                    bestTargetIndex = i;
                }
            }

            targetFieldElement = surroundElements[bestTargetIndex];
        }

    }

    IEnumerator ShootGun()
    {
        WaitForSeconds shortBeat = new WaitForSeconds(0.2f);

        MountedWeaponRender weaponRender = weapon.weaponRender;

        yield return shortBeat;

        var ghostHammer = characterModelRef as GhostHammer;
        // The trajectory is hidden before firing; with no target, only the pauses run.
        ghostHammer.mortarStatic.DeactivateTrajectory();

        yield return shortBeat;  

        if (targetFieldElement)
        {
            characterModelRef.animator.CrossFade("GangsterShootMortar", 0.02f);
            yield return new WaitForSeconds(1.3f);

            // The projectile is launched 1.3 seconds after the shooting animation starts, at the
            // tile chosen when aiming rather than at the hostile's current tile.
            ghostHammer.mortarStatic.ShootProjectile(targetFieldElement);
        }

        yield return new WaitForSeconds(0.5f); //Just enough to register something has happened to the player 
    }

    #endregion
}
