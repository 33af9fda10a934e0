/*
 * Runs a boss enemy's turn with three cooldown powers and a melee fallback. Counters set in Init
 * and decremented at each start phase gate the skull cannon, which fires at active players on the
 * first evaluation before a movement path is built. They also gate concentrate fire and vomit,
 * which DoSpecialPowers tries on later evaluations. Concentrate fire collects ranged allied
 * enemies of listed types into the shared thugs list, which ConcentrateFire orders to attack and
 * then clears. An adjacent hostile draws one melee attack per turn; otherwise a fresh movement
 * path is built.
 */
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using I2.Loc;
using UnityEngine;

public class EnemyMadDogBossControl : EnemyStateControl
{
    public Projectile projectileVomit;

    public TriggerStandard concentrateFireFX;
    public TriggerStandard teleportOutFX;

    public bool canLaserEye = true;
    public int initialTurnsBeforeLaserEye = 2;
    public int subsequentTurnsBeforeLaserEye = 3;
    private int turnsBeforeLaserEye;

    public bool canVomit = true;
    /// <summary>
    /// Vomit is allowed only while currHealthNormalized is below this fraction: with 0.6, a
    /// normalized health of 0.5 qualifies and 0.7 does not.
    /// </summary>
    [Range(0f, 1f)]
    public float damageThresholdBeforeVomit = 0.6f;
    public int subsequentTurnsBeforeVomit = 3;
    private int turnsBeforeVomit;

    public bool canConcentrateFire = true;
    public int initialTurnsBeforeConcentrateFire = 2;
    public int subsequentTurnsBeforeConcentrateFire = 3;
    private int turnsBeforeConcentrateFire;

    /// <summary>
    /// Only enemies whose type is listed here, that are not this boss and that carry a ranged
    /// weapon, can join a concentrate fire.
    /// </summary>
    public List<CharacterType> concentrateFireTypes;

    /// <summary>
    /// SkullCannon pairs these with active players by index, so players beyond the array's length
    /// get no projectile.
    /// </summary>
    public Projectile[] skullCannonProjectiles;

    public int nitriumTileHealAmount = 10;

    public float vomitRange;
    public float laserRange;

    /// <summary>
    /// Set when a power fires; reset at the start of each evaluation and again inside
    /// DoSpecialPowers.
    /// </summary>
    private bool didSpecialPower;

    /// <summary>
    /// Limits melee to one per turn; cleared at the start phase and whenever the boss builds a path
    /// instead.
    /// </summary>
    private bool didMeleeAttack;

    /// <summary>
    /// Filled by CheckConcentrateFireAndBuildTargetList and consumed, then cleared, by
    /// ConcentrateFire, so the check must run right before it.
    /// </summary>
    private List<EnemyStateControl> thugs;

    public override void Init(FieldElement spawnFieldElement)
    {
        base.Init(spawnFieldElement);
        turnsBeforeLaserEye = initialTurnsBeforeLaserEye;
        turnsBeforeConcentrateFire = initialTurnsBeforeConcentrateFire;
        // Vomit starts with no cooldown: after the first start phase the counter is -1, so only
        // health and range gate the first vomit.
        turnsBeforeVomit = 0;
    }

    protected override IEnumerator StartPhaseCoroutine()
    {
        // Cleared at the start of every turn so the boss may melee once in each new turn.
        didMeleeAttack = false;

        //This must run at start of each turn, otherwise it will occur on move phase that player doesn't see
        turnsBeforeVomit--;
        turnsBeforeLaserEye--;
        turnsBeforeConcentrateFire--;
        return base.StartPhaseCoroutine();
    }

    protected override IEnumerator EvaluateTurnPhaseCoroutine()
    {
        didSpecialPower = false;
        state = State.EvaluateTurn;

        bool finishedEvaluateTurn = false;
        while (finishedEvaluateTurn == false)
        {
            yield return 0; //wait for next frame
            if (endTurnRequested == true)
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
                if (evaluatedMovement == false)
                {
                    // The skull cannon can only fire on the first evaluation of a turn. If
                    // SkullCannon spends the last action, the check below skips movement and the
                    // next loop pass ends the turn through the zero-actions branch.
                    if (canLaserEye
                     && turnsBeforeLaserEye <= 0
                     && characterVision.AnyHostileInRange(characterFieldElement, laserRange))
                    {
                        // The action is spent inside SkullCannon when attacking is allowed.
                        UIPowerInfoSwipe.instance.ActivateOnCharacter(characterModelRef, ScriptLocalization.Power_Name.SkullGun.ToUpper());
                        yield return new WaitForSeconds(1f);
                        // The cooldown is reloaded even when attacking is blocked and nothing
                        // fires.
                        turnsBeforeLaserEye = subsequentTurnsBeforeLaserEye;
                        yield return StartCoroutine(SkullCannon());
                        yield return new WaitForSeconds(1f);
                        didSpecialPower = true;
                    }

                    if (numActionsRemainThisTurn > 0)
                    {
                        evaluatedMovement = true;
                        CreateMovementPath();
                        finishedEvaluateTurn = true;
                    }
                }
                else
                {
                    if (!didSpecialPower)
                    {
                        yield return StartCoroutine(DoSpecialPowers());
                    }

                    // Melee happens at most once per turn and only with a hostile directly next to
                    // the boss. If no target is found or attacking is blocked, the evaluation
                    // still ends without moving.
                    if (GetNumAdjacentEnemies() > 0 && !didMeleeAttack)
                    {
                        didMeleeAttack = true;
                        //Melee attack						
                        float dist = 0;
                        CharacterStateControl attackTarget = characterVision.ClosestHostileInRange(out dist, 1f, characterFieldElement);
                        if (attackTarget != null && persistentStateControl.CanAttack())
                        {
                            yield return StartCoroutine(AttackActionCoroutine(attackTarget.characterFieldElement, attackTarget.characterModelRef));
                            finishedEvaluateTurn = true;
                        }
                    }
                    else
                    {
                        // Reached when no hostile is adjacent or melee was already used this turn.
                        // An empty path ends the turn, and clearing didMeleeAttack allows melee
                        // again after moving.
                        CreateMovementPath();
                        finishedEvaluateTurn = true;
                        if (movementPath == null || movementPath.Count == 0)
                        {
                            numActionsRemainThisTurn = 0;
                            turnEnded = true;
                        }
                        didMeleeAttack = false;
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

    /// <summary>
    /// Counts hostile, not-killed characters on the tiles GetCustomGridAsList returns for a radius
    /// of 1 around the boss; a null list counts as 0.
    /// </summary>
    private int GetNumAdjacentEnemies()
    {
        int enemiesAdjacent = 0;
        List<FieldElement> list = GameField.instance.GetCustomGridAsList(characterFieldElement, 1);
        List<CharacterStateControl> temp = new List<CharacterStateControl>();
        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].GetCharacter() != null
                   && IsHostile(list[i].GetCharacter().characterStateControl)
                   && list[i].GetCharacter().characterStateControl.state != State.Killed)
                {
                    temp.Add(list[i].GetCharacter().characterStateControl);
                    enemiesAdjacent++;
                }
            }
        }
        return enemiesAdjacent;
    }

    private CharacterStateControl FindBestTargetForConcentrateFire()
    {
        //well, for now, just hitting closest player
        return MasterControl.instance.GetNearestPlayerToPosition(characterModelRef.transform.position);
    }

    /// <summary>
    /// Concentrate fire is tried first, only when no hostile is adjacent, and spends its action
    /// here. Vomit is tried only if concentrate fire did not run, and spends its action inside
    /// Vomit only when attacking is allowed. Both cooldowns are reloaded as soon as their power is
    /// chosen.
    /// </summary>
    private IEnumerator DoSpecialPowers()
    {
        didSpecialPower = false;
        int numAdjacentEnemies = GetNumAdjacentEnemies();
        if (canConcentrateFire
           && turnsBeforeConcentrateFire <= 0
           && numAdjacentEnemies == 0
           && CheckConcentrateFireAndBuildTargetList())
        {
            numActionsRemainThisTurn--;
            turnsBeforeConcentrateFire = subsequentTurnsBeforeConcentrateFire;
            yield return StartCoroutine(ConcentrateFire());
            didSpecialPower = true;
        }
        yield return null;

        if (canVomit
            && !didSpecialPower
            && turnsBeforeVomit <= 0
           && currHealthNormalized < damageThresholdBeforeVomit
           && characterVision.AnyHostileInRange(characterFieldElement, vomitRange))
        {
            // Like the skull cannon, vomit spends its action inside Vomit.
            turnsBeforeVomit = subsequentTurnsBeforeVomit;
            UIPowerInfoSwipe.instance.ActivateOnCharacter(characterModelRef, ScriptLocalization.Power_Name.NitriumVomit.ToUpper());
            yield return new WaitForSeconds(1f);
            yield return StartCoroutine(Vomit());
            didSpecialPower = true;
        }
        yield return null;
    }

    /// <summary>
    /// Targets the closest hostile within vomitRange. With no target, or with attacking blocked,
    /// nothing is fired and no action is spent, but the 0.75 s wait still runs.
    /// </summary>
    IEnumerator Vomit()
    {
        float dist = 0f;
        CharacterStateControl closestCharacter = characterVision.ClosestHostileInRange(out dist, vomitRange, characterFieldElement);
        if (closestCharacter != null)
        {
            if (persistentStateControl.CanAttack())
            {
                numActionsRemainThisTurn--;
                yield return StartCoroutine(characterModelRef.FacePosition(closestCharacter.characterModelRef.transform.position));
                UIPowerInfoSwipe.instance.ActivateOnCharacter(characterModelRef, ScriptLocalization.Power_Name.NitriumVomit.ToUpper());
                yield return new WaitForSeconds(0.3f);
                characterModelRef.animator.CrossFade("Vomit", 0.05f);
                yield return new WaitForSeconds(0.5f);
                projectileVomit.Activate(characterModelRef.preferredAttackTransform,
                   this,
                   closestCharacter,
                   20,
                   "",
                    0f,
                   6);
            }
        }
        yield return new WaitForSeconds(0.75f);
        yield return null;
    }

    /// <summary>
    /// Needs at least two qualifying thugs, more than one of which has a hostile in its own range:
    /// three thugs where only one sees a hostile returns false. The list is rebuilt on every call
    /// and stays filled even when the result is false.
    /// </summary>
    private bool CheckConcentrateFireAndBuildTargetList()
    {
        thugs = new List<EnemyStateControl>();

        List<EnemyStateControl> enemies = MasterControl.instance.GetActiveEnemyControllers();
        for (int i = 0; i < enemies.Count; i++)
        {
            if (enemies[i] != this
               && enemies[i].weapon != null
              && enemies[i].weapon is WeaponRanged
              && concentrateFireTypes.Contains(enemies[i].characterType))
            {
                thugs.Add(enemies[i]);
            }
        }
        if (thugs.Count <= 1)
        {
            return false;
        }
        else
        {
            int numWithTargets = 0;
            for (int i = 0; i < thugs.Count; i++)
            {
                if (thugs[i].characterVision.AnyHostileInRange())
                {
                    numWithTargets++;
                }
            }
            if (numWithTargets > 1)
            {
                return true;
            }
        }
        return false;
    }

    private IEnumerator ConcentrateFire()
    {
        UIPowerInfoSwipe.instance.ActivateOnCharacter(characterModelRef, ScriptLocalization.Power_Name.ConcentrateFire.ToUpper());
        yield return new WaitForSeconds(1.5f);
        CharacterStateControl target = characterVision.ClosestHostileAny();
        if (target)
        {
            Vector3 direction = target.characterModelRef.transform.position - characterModelRef.transform.position;
            characterModelRef.SetRotationFromLookDirection(direction, false);
            characterModelRef.SetRotationSpeedMax();
        }
        characterModelRef.animator.CrossFade("Special", 0.02f);
        MasterAudio.PlaySoundAndForget("ThugGhostLtRally");
        concentrateFireFX.transform.position = characterModelRef.preferredAttackTransform.position;
        concentrateFireFX.Activate();
        yield return new WaitForSeconds(1f);
        // Each living thug that may attack and has a hostile in range starts its attack as a
        // separate coroutine, so attacks overlap, staggered by 0.4 s; thugs without a target add
        // no delay. The acknowledgement sound plays only if the first thug in the list attacks.
        for (int i = 0; i < thugs.Count; i++)
        {
            if (thugs[i].IsAlive()
                && thugs[i].persistentStateControl.CanAttack())
            {
                CharacterStateControl newTarget = thugs[i].characterVision.ClosestHostileInRange();
                if (newTarget)
                {
                    if (i == 0)
                    {
                        MasterAudio.PlaySoundAndForget("ThugGhostAck");
                    }
                    StartCoroutine(GetThugToAttackTarget(thugs[i], newTarget.characterModelRef));
                    yield return new WaitForSeconds(.4f);
                }
            }
        }
        // Cleared so that a later concentrate fire has to rebuild the list through the check.
        thugs.Clear();
        yield return new WaitForSeconds(2.5f);
    }

    /// <summary>
    /// Starts the attack on the thug's model and weapon, waits, then plays the executed attack to
    /// completion. The wait uses this boss's own weapon impact delay, not the thug's.
    /// </summary>
    IEnumerator GetThugToAttackTarget(EnemyStateControl thug, Character attackThisCharacter)
    {
        thug.characterModelRef.AttackInit(attackThisCharacter);
        float dt = weapon.weaponImpactDelay;
        if (thug.weapon)
        {
            thug.weapon.CharacterAttackInit(attackThisCharacter.characterStateControl, thug.weapon.GetWeaponAttackStrength());
        }
        yield return new WaitForSeconds(dt);
        yield return StartCoroutine(thug.characterModelRef.AttackExecuted(attackThisCharacter));
    }

    /// <summary>
    /// Each nitrium tile adds a point and heals by nitriumTileHealAmount. The text shows only when
    /// health is below the current maximum, while ModifyHealth is called either way.
    /// </summary>
    protected override void NitriumCollected(Collectible collectible)
    {
        roundNitriumPoints++;
        if (currHealth < currMaxHealth)
        {
            characterModelRef.DisplayUIInfo("+" + nitriumTileHealAmount + " HP!");
        }
        ModifyHealth(nitriumTileHealAmount, true);
    }

    /// <summary>
    /// Fires at active players paired by index with the projectiles; the sixth argument grows by
    /// 0.1 per shot, giving 0, 0.1 and 0.2 for three players. Before launch, each projectile has
    /// ricochet turned off and a Fire effect registered for its next hit. Nothing fires if
    /// attacking is blocked.
    /// </summary>
    IEnumerator SkullCannon()
    {
        if (persistentStateControl.CanAttack())
        {
            numActionsRemainThisTurn--;
            UIPowerInfoSwipe.instance.ActivateOnCharacter(characterModelRef, ScriptLocalization.Power_Name.SkullGun.ToUpper());
            yield return new WaitForSeconds(0.3f);
            characterModelRef.animator.CrossFade("GangsterLaserEye", 0.05f);
            yield return new WaitForSeconds(0.5f);
            List<PlayerStateControl> players = MasterControl.instance.GetActivePlayerControllers();
            for (int i = 0; i < players.Count && i < skullCannonProjectiles.Length; i++)
            {
                Projectile p = skullCannonProjectiles[i];
                p.isRicochetBullet = false;
                p.RegisterPersistentEffectForNextHit(PersistentStateControl.PersistentEffectType.Fire, 4);
                p.Activate(characterModelRef.preferredAttackTransform,
                       this,
                       players[i],
                       10,
                       "",
                       0.1f * (float)i,
                       6);
            }
        }
    }

    /// <summary>
    /// The kill is reported as soon as minimum health is reached; removal from the board and the
    /// exit effects are left to Despawn.
    /// </summary>
    public override void OnReachedMinimumHealth()
    {
        MasterControl.instance.CharacterKilled(this, true);
    }

    /// <summary>
    /// Clears state and tile at once and plays the special animation for 1 s. It then plays the
    /// teleport effect if one is assigned and hides the model; unlike OnReachedMinimumHealth, it
    /// does not report the kill.
    /// </summary>
    public IEnumerator Despawn()
    {
        state = State.Killed;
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
        RespawnCollectibles(.5f);
        yield return null;
    }
}
