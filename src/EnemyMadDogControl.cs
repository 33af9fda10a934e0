/*
 * Runs this enemy's turn: each phase it melees an adjacent hostile once, otherwise tries one
 * special power, otherwise moves along a path. Concentrate Fire, Laser Eye and Vomit each have a
 * countdown. Init loads it with its initial value, each StartPhaseCoroutine lowers it by one, and
 * it resets to its subsequent value only when that power is actually used.
 * EvaluateTurnPhaseCoroutine calls DoSpecialPowers, which checks the powers in that fixed priority
 * order and runs at most one. Concentrate Fire depends on CheckConcentrateFireAndBuildTargetList
 * filling the shared thugs list before ConcentrateFire orders each listed ranged ally to shoot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using I2.Loc;
using UnityEngine;

/// <summary>
/// The inherited weapon field is swapped among the three serialized weapons before each attack and
/// keeps whichever was set last until another branch changes it.
/// </summary>
public class EnemyMadDogControl : EnemyStateControl
{
    /// <summary>
    /// When false, DoSpecialPowers never fires Laser Eye, whatever its countdown says.
    /// </summary>
    public bool canLaserEye = true;

    /// <summary>
    /// Countdowns count phases: with initial 2, StartPhaseCoroutine brings the counter to 1 and
    /// then 0, so the power is first allowed in the second phase; after use, a subsequent value of
    /// 3 means it is next allowed three phases later (3 to 2, 1, 0).
    /// </summary>
    public int initialTurnsBeforeLaserEye = 2;
    public int subsequentTurnsBeforeLaserEye = 3;

    public bool canVomit = true;

    /// <summary>
    /// Same countdown scheme as Laser Eye, but Vomit has no adjacent-hostile restriction in
    /// DoSpecialPowers.
    /// </summary>
    public int initialTurnsBeforeVomit = 2;
    public int subsequentTurnsBeforeVomit = 3;

    public bool canConcentrateFire = true;

    /// <summary>
    /// Same countdown scheme; Concentrate Fire also needs no adjacent hostiles and at least two
    /// qualifying ranged allies that each see a hostile.
    /// </summary>
    public int initialTurnsBeforeConcentrateFire = 2;
    public int subsequentTurnsBeforeConcentrateFire = 3;

    /// <summary>
    /// Health added per collected Nitrium tile, also shown in the floating "+N HP!" text.
    /// </summary>
    public int nitriumTileHealAmount = 10;

    /// <summary>
    /// All three are initialised in CreateWeapon, with weaponMelee as the starting weapon.
    /// </summary>
    [SerializeField] protected Weapon weaponMelee;
    [SerializeField] protected Weapon weaponRangedVomit;
    [SerializeField] protected Weapon weaponRangedLaserEye;

    /// <summary>
    /// Moved to the model's preferredAttackTransform and activated when Concentrate Fire is cast.
    /// </summary>
    public TriggerStandard concentrateFireFX;
    /// <summary>
    /// Optional; Despawn skips it when unassigned.
    /// </summary>
    public TriggerStandard teleportOutFX;


    /// <summary>
    /// Live countdowns: a value at or below zero means the power is ready, and they keep falling
    /// past zero while a power waits for a valid target.
    /// </summary>
    int turnsBeforeLaserEye;
    int turnsBeforeVomit;
    int turnsBeforeConcentrateFire;
    
    /// <summary>
    /// Character types of other enemies that may join Concentrate Fire, provided their current
    /// weapon is a WeaponRanged.
    /// </summary>
    public List<CharacterType> concentrateFireTypes;

    /// <summary>
    /// Radii passed to characterVision both for the readiness check in DoSpecialPowers and for
    /// picking the target in Vomit and LaserEye.
    /// </summary>
    public float vomitRange;
    public float laserRange;

    /// <summary>
    /// Cleared at the start of each evaluation and by DoSpecialPowers; set only when a power
    /// actually ran, which stops later powers and movement in the same pass.
    /// </summary>
    bool didSpecialPower;

    /// <summary>
    /// Cleared in StartPhaseCoroutine, so there is at most one melee attempt per phase; it is set
    /// before the attack even when no target is found.
    /// </summary>
    bool didMeleeAttack;

    /// <summary>
    /// Shared state: CheckConcentrateFireAndBuildTargetList rebuilds it, ConcentrateFire reads it
    /// and clears it afterwards.
    /// </summary>
    List<EnemyStateControl> thugs;

    /// <summary>
    /// Loads each countdown with its initial value after the base initialisation.
    /// </summary>
    public override void Init(FieldElement spawnFieldElement)
    {
        base.Init(spawnFieldElement);

        turnsBeforeLaserEye = initialTurnsBeforeLaserEye;
        turnsBeforeConcentrateFire = initialTurnsBeforeConcentrateFire;
        turnsBeforeVomit = initialTurnsBeforeVomit;
    }

    /// <summary>
    /// The cast requires characterModelRef to be an EnemyMadDog, otherwise it throws; the vomit
    /// weapon fires from that model's vomitAttachmentPoint.
    /// </summary>
    protected override void CreateWeapon()
    {
        weapon = weaponMelee;
        weaponRangedLaserEye.Init(this);

        weaponRangedVomit.Init(this);
        weaponRangedVomit.SetupCustomAttachmentPoint(((EnemyMadDog) characterModelRef).vomitAttachmentPoint);
        weaponMelee.Init(this);
    }

    /// <summary>
    /// Runs once per phase before evaluation: it re-arms the melee attempt and ticks every
    /// countdown, including those already at or below zero, then returns the base coroutine
    /// unchanged.
    /// </summary>
    protected override IEnumerator StartPhaseCoroutine()
    {
        didMeleeAttack = false;

        turnsBeforeVomit--;
        turnsBeforeLaserEye--;
        turnsBeforeConcentrateFire--;

        return base.StartPhaseCoroutine();
    }

    /// <summary>
    /// Loops one frame at a time until a pass decides something. While movement is unevaluated, an
    /// adjacent hostile gets one melee attack; otherwise a special power is tried and, failing
    /// that, a movement path is built, and the turn ends if the path is empty. Once movement is
    /// evaluated, the same melee check runs, else a new path is built. Any exit condition ends the
    /// turn.
    /// </summary>
    protected override IEnumerator EvaluateTurnPhaseCoroutine()
    {
        didSpecialPower = false;

        state = State.EvaluateTurn;

        bool finishedEvaluateTurn = false;

        while (!finishedEvaluateTurn)
        {
            // Waiting a frame per pass keeps the loop from spinning within a single frame.
            yield return 0;

            // Check exit conditions.
            if (endTurnRequested == true)
            {
                turnEnded = true;
                finishedEvaluateTurn = true;
            }
            else if (IsAlive() == false)
            {
                turnEnded = true;
                finishedEvaluateTurn = true;
            }
            else if (MasterControl.instance.currLevelControl.isCompletedOrFailed() == true)
            {
                turnEnded = true;
                finishedEvaluateTurn = true;
            }
            else
            {
                // If this enemy has action, evaluate its actions and perform them.
                if (numActionsRemainThisTurn > 0)
                {
                    // Do an attack or path following.
                    // Attack = 1 action point, move = 1 action point.
                    // Attack if can attack hostile in attack range.
                    // IF no attack, move.

                    if (!evaluatedMovement)
                    {
                        // If the melee target is null or attacks are blocked, finishedEvaluateTurn
                        // stays false; didMeleeAttack is already true, so the next pass falls
                        // through to special powers and movement.
                        if (GetNumAdjacentEnemies() > 0 && !didMeleeAttack)
                        {
                            didMeleeAttack = true;

                            weapon = weaponMelee;

                            float distance;
                            // Range 1 limits the target to the adjacent hostiles just counted.
                            CharacterStateControl character =
                                characterVision.ClosestHostileInRange(out distance, 1, characterFieldElement);

                            if (character != null && persistentStateControl.CanAttack())
                            {
                                yield return StartCoroutine(AttackActionCoroutine(character.characterFieldElement,
                                    character.characterModelRef));

                                finishedEvaluateTurn = true;
                            }
                        }
                        else
                        {
                            // Set before the powers run so that a later pass takes the
                            // evaluated-movement branch instead of retrying powers.
                            evaluatedMovement = true;

                            if (!didSpecialPower)
                            {
                                // Precompute special power use
                                yield return StartCoroutine(DoSpecialPowers());
                                if (didSpecialPower)
                                {
                                    finishedEvaluateTurn = true;
                                }
                            }

                            if (!didSpecialPower)
                            {
                                // Make a movement path and follow it.

                                if (numActionsRemainThisTurn > 0)
                                {
                                    CreateMovementPath();

                                    finishedEvaluateTurn = true;

                                    // A missing or empty path leaves nothing to follow, so the
                                    // turn ends here.
                                    if (movementPath == null || movementPath.Count == 0)
                                    {
                                        turnEnded = true;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if (GetNumAdjacentEnemies() > 0 && !didMeleeAttack)
                        {
                            didMeleeAttack = true;

                            weapon = weaponMelee;

                            float distance;
                            CharacterStateControl character =
                                characterVision.ClosestHostileInRange(out distance, 1, characterFieldElement);

                            if (character != null && persistentStateControl.CanAttack())
                            {
                                yield return StartCoroutine(AttackActionCoroutine(character.characterFieldElement,
                                    character.characterModelRef));

                                finishedEvaluateTurn = true;
                            }
                        }
                        else
                        {
                            // Make a movement path and follow it.

                            CreateMovementPath();

                            finishedEvaluateTurn = true;

                            if (movementPath == null || movementPath.Count == 0)
                            {
                                numActionsRemainThisTurn = 0; // Stop using actions if no action taken.
                                turnEnded = true;
                            }
                        }

                        // Set whichever branch ran, so a failed melee attempt in this branch still
                        // ends the evaluation, unlike the unevaluated-movement branch.
                        finishedEvaluateTurn = true;
                    }
                }
                else
                {
                    turnEnded = true; // Can't do any more actions.
                    finishedEvaluateTurn = true;
                }
            }
        }
    }
    
    /// <summary>
    /// Counts hostile characters in the cells GetCustomGridAsList returns for radius 1 around this
    /// character, skipping any in the Killed state; a null list gives 0. Only the count is
    /// returned.
    /// </summary>
    int GetNumAdjacentEnemies()
    {
        int numEnemies = 0;
            
        List<FieldElement> fieldElements = GameField.instance.GetCustomGridAsList(characterFieldElement, 1);
        List<CharacterStateControl> enemies = new List<CharacterStateControl>();

        if (fieldElements != null)
        {
            for (int i = 0; i < fieldElements.Count; i++)
            {
                if (fieldElements[i].GetCharacter() != null)
                {
                    if (IsHostile(fieldElements[i].GetCharacter().characterStateControl))
                    {
                        if (fieldElements[i].GetCharacter().characterStateControl.state != State.Killed)
                        {
                            enemies.Add(fieldElements[i].GetCharacter().characterStateControl);
                            numEnemies++;
                        }
                    }
                }
            }
        }
        return numEnemies;
    }

    /// <summary>
    /// Returns MasterControl's nearest player to the model's world position, with no range check.
    /// </summary>
    CharacterStateControl FindBestTargetForConcentrateFire()
    {
        // Target the closest to Mad Dog.
        return MasterControl.instance.GetNearestPlayerToPosition(characterModelRef.transform.position);
    }

    /// <summary>
    /// Powers are tried in fixed priority: Concentrate Fire, then Laser Eye, then Vomit. Each is
    /// guarded by its flag and by a countdown at or below zero, and the later two also need
    /// didSpecialPower to still be false, so at most one runs. The adjacent count is taken once,
    /// before anything runs. A ready power that finds no valid target leaves its countdown
    /// untouched and is retried next phase.
    /// </summary>
    IEnumerator DoSpecialPowers()
    {
        didSpecialPower = false;

        int numAdjacentEnemies = GetNumAdjacentEnemies();

        if (canConcentrateFire && turnsBeforeConcentrateFire <= 0 && numAdjacentEnemies == 0)
        {
            if (CheckConcentrateFireAndBuildTargetList())
            {
                // Concentrate Fire spends an action explicitly here because the allies do the
                // shooting; the countdown is reset before the cast starts.
                numActionsRemainThisTurn--;
                turnsBeforeConcentrateFire = subsequentTurnsBeforeConcentrateFire;
                yield return StartCoroutine(ConcentrateFire());

                didSpecialPower = true;
            }
        }

        yield return null;

        if (canLaserEye && !didSpecialPower && turnsBeforeLaserEye <= 0 && numAdjacentEnemies == 0)
        {
            // The power is only used when a hostile is within laser range; otherwise the counter
            // stays at or below zero and the power is retried next phase. Its attack spends the action.
            if (characterVision.AnyHostileInRange(characterFieldElement, laserRange))
            {
                UIPowerInfoSwipe.instance.ActivateOnCharacter(characterModelRef,
                    ScriptLocalization.Power_Name.SkullGun.ToUpper(), false);
                yield return new WaitForSeconds(1f);

                turnsBeforeLaserEye = subsequentTurnsBeforeLaserEye;
                yield return StartCoroutine(LaserEye());
                
                yield return new WaitForSeconds(1f);
                
                didSpecialPower = true;
            }
        }

        // Vomit has no adjacent-hostile condition, so it can still fire at close quarters after
        // the phase's melee attempt.
        if (canVomit && !didSpecialPower && turnsBeforeVomit <= 0)
        {
            if (characterVision.AnyHostileInRange(characterFieldElement, vomitRange))
            {
                turnsBeforeVomit = subsequentTurnsBeforeVomit;

                UIPowerInfoSwipe.instance.ActivateOnCharacter(characterModelRef,
                    ScriptLocalization.Power_Name.NitriumVomit.ToUpper(), false);
                yield return new WaitForSeconds(1f);
                
                yield return StartCoroutine(Vomit());
                
                didSpecialPower = true;
            }
        }

        yield return null;
    }

    /// <summary>
    /// Switches to the vomit weapon and attacks the closest hostile within vomitRange; with no
    /// target or attacks blocked it only waits. The weapon stays on vomit until a melee branch sets
    /// it back.
    /// </summary>
    IEnumerator Vomit()
    {
        weapon = weaponRangedVomit;
            
        float dist;
        CharacterStateControl closest = characterVision.ClosestHostileInRange(out dist, vomitRange, characterFieldElement);

        if (closest != null && persistentStateControl.CanAttack())
        {
            yield return StartCoroutine(AttackActionCoroutine(closest.characterFieldElement, closest.characterModelRef));
        }

        yield return new WaitForSeconds(0.75f);

        yield return null;
    }

    /// <summary>
    /// Same flow as Vomit using the laser weapon and laserRange; the 0.75 s pause runs whether or
    /// not an attack happened.
    /// </summary>
    IEnumerator LaserEye()
    {
        weapon = weaponRangedLaserEye;
            
        float dist;
        CharacterStateControl closest = characterVision.ClosestHostileInRange(out dist, laserRange, characterFieldElement);

        if (closest != null && persistentStateControl.CanAttack())
        {
            yield return StartCoroutine(AttackActionCoroutine(closest.characterFieldElement, closest.characterModelRef));
        }

        yield return new WaitForSeconds(0.75f);

        yield return null;
    }

    /// <summary>
    /// Rebuilds thugs from active enemies, skipping this character and any whose weapon is null or
    /// not a WeaponRanged, and keeping those whose characterType is in concentrateFireTypes. It
    /// succeeds only when there are at least two such allies and at least two of them see a
    /// hostile: three allies with only one seeing a hostile returns false. On false the list stays
    /// filled.
    /// </summary>
    bool CheckConcentrateFireAndBuildTargetList()
    {
        thugs = new List<EnemyStateControl>();

        List<EnemyStateControl> enemies = MasterControl.instance.GetActiveEnemyControllers();
        for (int i = 0; i < enemies.Count; i++)
        {
            if (enemies[i] == this)
            {
                continue;
            }

            if (enemies[i].weapon == null)
            {
                continue;
            }

            if (enemies[i].weapon is WeaponRanged == false)
            {
                continue;
            }

            if (concentrateFireTypes.Contains(enemies[i].characterType))
            {
                thugs.Add(enemies[i]);
            }
        }
        
        if (thugs.Count <= 1)
        {
            return false;
        }

        // Need more than 1 firing unit to cast Concentrate Fire.
        int countHostile = 0;

        for (int i = 0; i < thugs.Count; i++)
        {
            if (thugs[i].characterVision.AnyHostileInRange())
            {
               countHostile++;
            }
        }

        return countHostile > 1;
    }
    
    /// <summary>
    /// Announces the power, turns to face the closest hostile at any range, and plays the Special
    /// animation, sound and FX. It then orders each living ally that can attack and has a hostile
    /// in range to shoot. Each ally's attack is started without being awaited and spaced 0.4 s
    /// apart, so the attacks overlap. The closing 2.5 s wait covers them, after thugs is cleared.
    /// </summary>
    IEnumerator ConcentrateFire()
    {
        UIPowerInfoSwipe.instance.ActivateOnCharacter(characterModelRef,
            ScriptLocalization.Power_Name.ConcentrateFire.ToUpper(), false);
        yield return new WaitForSeconds(1.5f);

        CharacterStateControl closest = characterVision.ClosestHostileAny();

        if (closest)
        {
            Vector3 toTarget = closest.characterModelRef.transform.position - characterModelRef.transform.position;

            characterModelRef.SetRotationFromLookDirection(toTarget);
            characterModelRef.SetRotationSpeedMax();
        }

        characterModelRef.animator.CrossFade("Special", 0.02f);
        MasterAudio.PlaySoundAndForget("ThugGhostLtRally");

        concentrateFireFX.transform.position = characterModelRef.preferredAttackTransform.position;
        concentrateFireFX.Activate();

        yield return new WaitForSeconds(1f);

        for (int i = 0; i < thugs.Count; i++)
        {
            if (thugs[i].IsAlive() && thugs[i].persistentStateControl.CanAttack())
            {
                CharacterStateControl closestChar = thugs[i].characterVision.ClosestHostileInRange();
                if (closestChar)
                {
                    // The acknowledgement sound plays only when the first listed ally fires; if
                    // that one is skipped, no sound plays.
                    if (i == 0)
                    {
                        MasterAudio.PlaySoundAndForget("ThugGhostAck");
                    }
                    StartCoroutine(GetThugToAttackTarget(thugs[i], closestChar.characterModelRef));
                    yield return new WaitForSeconds(0.4f);
                }
            }
        }

        thugs.Clear();

        yield return new WaitForSeconds(2.5f);
    }

    /// <summary>
    /// Starts the ally's attack animation and weapon setup, waits, then awaits the ally model's
    /// AttackExecuted. The wait comes from this character's own current weapon, not the ally's, and
    /// weapon setup is skipped when the ally has no weapon.
    /// </summary>
    IEnumerator GetThugToAttackTarget(EnemyStateControl thug, Character attackThisCharacter)
    {
        thug.characterModelRef.AttackInit(attackThisCharacter);

        float impactDelay = weapon.weaponImpactDelay;

        if (thug.weapon)
        {
            thug.weapon.CharacterAttackInit(attackThisCharacter.characterStateControl, thug.weapon.GetWeaponAttackStrength());
        }
        
        yield return new WaitForSeconds(impactDelay);
        yield return StartCoroutine(thug.characterModelRef.AttackExecuted(attackThisCharacter));
    }
    
    /// <summary>
    /// Always counts the point and applies the heal; the text, "+10 HP!" with the default amount,
    /// appears only when health is below its maximum.
    /// </summary>
    protected override void NitriumCollected(Collectible collectible)
    {
        roundNitriumPoints++;

        if (currHealth < currMaxHealth)
        {
            characterModelRef.DisplayUIInfo("+" + nitriumTileHealAmount + " HP!", false);
        }
        ModifyHealth(nitriumTileHealAmount, true);
    }

    /// <summary>
    /// Reports the kill to MasterControl directly.
    /// </summary>
    public override void OnReachedMinimumHealth()
    {
        MasterControl.instance.CharacterKilled(this, true);
    }

    /// <summary>
    /// Marks the character Killed and takes it off the field at once, then plays the Special
    /// animation. After 1 s it hides the model, plays teleportOutFX if set, clears damage FX and
    /// UI, notifies persistent effects and respawns collectibles. It does not call
    /// MasterControl.CharacterKilled itself.
    /// </summary>
    public IEnumerator Despawn()
    {
        state = State.Killed;
        // Removing it first frees the field cell before the one-second animation plays.
        characterFieldElement.RemoveObject();
        
        characterModelRef.animator.CrossFade("Special", 0.1f);
        yield return new WaitForSeconds(1f);

        if (teleportOutFX)
        {
            teleportOutFX.transform.position = characterModelRef.transform.position;
            teleportOutFX.Activate();
        }
        characterModelRef.gameObject.SetActive(false);

        characterModelRef.SetDamageFX(false);
        characterModelRef.DeactivateAndDisableUI();

        persistentStateControl.TargetKilled(this);

        RespawnCollectibles(0.5f);

        yield return null;
    }
}
