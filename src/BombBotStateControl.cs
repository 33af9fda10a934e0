/*
 * A bomb-carrying enemy moves toward hostiles and, once one is in vision range and it is allowed
 * to attack, locks into an explode mode that spends each later turn counting down, then detonates.
 * Init copies the configured countdown into a working counter and creates the on-screen countdown.
 * EvaluateTurnPhaseCoroutine drives each turn: it handles movement first, then the hostile check,
 * then a countdown tick or the explosion. ExplodeRoutine damages every other character in vision
 * range, kills the bot itself and sets a flag that KillCharacter reads so that only one death
 * effect plays.
 */
using System.Collections;
using UnityEngine;

public class BombBotStateControl : EnemyStateControl
{
    public int damage = 50;
    public int damageToCyber = 5;
    public int damageRange = 3;
    /// <summary>
    /// Configured fuse length; with a value of 3 the countdown shows 3, 2 and 1 on three turns, and
    /// the bot explodes on the next turn.
    /// </summary>
    public int turnsTillExplode;
    /// <summary>
    /// Working copy of the fuse, decremented once per countdown tick; the explosion fires when it
    /// reads zero at the start of an explode-mode turn.
    /// </summary>
    private int turnsTillExplodeCounter;

    private UICharacterCountDown uiCharacterCountDown;

    /// <summary>
    /// Set by ExplodeRoutine before the bot damages itself, so KillCharacter skips the
    /// non-explosive death effect.
    /// </summary>
    protected bool deathFXHandledByEvaluateTurn;
    public TriggerStandard explodeFX;
    public TriggerStandard deathFXNonExplosive;

    /// <summary>
    /// Set when a hostile is first found and never cleared in this class, so after that every turn
    /// is a countdown tick or the explosion.
    /// </summary>
    public bool isInExplodeMode { get; private set; }

    private int layerMask;

    public override void Init(FieldElement spawnFieldElement)
    {
        base.Init(spawnFieldElement);

        turnsTillExplodeCounter = turnsTillExplode;

        uiCharacterCountDown = UICharacterCountDown.InstantiateCounter(this);
        uiCharacterCountDown.Init(this);

        layerMask = (1 << LayerMask.NameToLayer("Occluder")) | (1 << LayerMask.NameToLayer("Character"));
    }

    protected override IEnumerator EvaluateTurnPhaseCoroutine()
    {
        state = State.EvaluateTurn;

        bool evaluateTurnFinished = false;

        while (!evaluateTurnFinished)
        {
            // Waits one frame before each pass, so the checks run once per frame.
            yield return 0;

            // Any of these three conditions ends the turn without spending an action.
            if (endTurnRequested)
            {
                turnEnded = true;
                evaluateTurnFinished = true;
                continue;
            }

            if (!IsAlive())
            {
                turnEnded = true;
                evaluateTurnFinished = true;
                continue;
            }

            if (MasterControl.instance.currLevelControl.isCompletedOrFailed())
            {
                turnEnded = true;
                evaluateTurnFinished = true;
                continue;
            }

            if (numActionsRemainThisTurn > 0)
            {
                if (isInExplodeMode)
                {
                    if (turnsTillExplodeCounter == 0)
                    {
                        yield return StartCoroutine(ExplodeRoutine());
                    }
                    else
                    {
                        yield return StartCoroutine(CountDownRoutine());
                    }

                    // A countdown tick or the explosion uses up the bot's whole turn.
                    numActionsRemainThisTurn = 0;
                    evaluateTurnFinished = true;
                    continue;
                }

                // The first pass only builds the path and leaves evaluation; because the flag
                // stays set, a later pass goes straight to the hostile check.
                if (!evaluatedMovement)
                {
                    evaluatedMovement = true;

                    CreateMovementPath();

                    evaluateTurnFinished = true;
                    continue;
                }

                CharacterStateControl enemy = characterVision.ClosestHostileInRange();
                if ((enemy != null) && persistentStateControl.CanAttack())
                {
                    // Weapon and vision range shrink to damageRange, so ExplodeRoutine's
                    // ObjectInRange test covers exactly the blast radius.
                    isInExplodeMode = true;
                    weapon.weaponRange = damageRange;
                    characterVision.SetCustomViewDistance(damageRange);

                    // The first tick happens on the same turn the hostile is found.
                    yield return StartCoroutine(CountDownRoutine());
                }

                numActionsRemainThisTurn = 0;
                evaluateTurnFinished = true;
            }
            else
            {
                turnEnded = true;
                evaluateTurnFinished = true;
            }
        }
    }

    private IEnumerator CountDownRoutine()
    {
        yield return new WaitForSeconds(0.5f);

        // Shows the value before the decrement, so a fuse of 3 displays 3 first.
        uiCharacterCountDown.Activate(turnsTillExplodeCounter);

        if (characterModelRef.sfxHelper)
        {
            characterModelRef.sfxHelper.PlaySFX(eSFX.ATTACK);
        }

        characterModelRef.animator.CrossFade("BombBotCountDown", .05f);

        turnsTillExplodeCounter--;

        // On the last tick the warning effect plays and vision is forced on.
        if (turnsTillExplodeCounter == 0)
        {
            ((BombBot)characterModelRef).countDownFX.Activate();
            yield return StartCoroutine(characterVision.ForceKeepActiveOnAndYield());
        }

        yield return new WaitForSeconds(2f);
    }

    protected virtual IEnumerator ExplodeRoutine()
    {
        yield return new WaitForSeconds(.5f);

        characterModelRef.animator.CrossFade("BombBotCountDown", .05f);

        yield return new WaitForSeconds(.4f);

        explodeFX.transform.position = characterModelRef.preferredAttackTransform.position;
        explodeFX.Activate();
        deathFXHandledByEvaluateTurn = true;

        //determine damage
        for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
        {
            if (characterVision.ObjectInRange(MasterControl.instance.characterTurnList[i].characterFieldElement))
            {
                Character character = MasterControl.instance.characterTurnList[i].characterModelRef;

                if (character != characterModelRef)
                {
                    int adjustedDamage = damage;
                    if (character.characterStateControl.characterRace == CharacterRace.CYBER)
                    {
                        // CYBER characters take damageToCyber in place of damage.
                        adjustedDamage = damageToCyber;
                    }
                    StartCoroutine(character.characterStateControl.ReceiveDamage(this, characterModelRef.transform.position, adjustedDamage, "", true,
                        true,
                        true,
                        true,
                        null,
                        false));
                }
            }
        }

        //kill myself
        int currentHealthModified = currHealth + 1; //current health +1 since we need to account for the shields immunity to any incoming attacks
        // Because deathFXHandledByEvaluateTurn is already true, the resulting KillCharacter skips
        // the non-explosive effect.
        StartCoroutine(ReceiveDamage(this, characterModelRef.transform.position, currentHealthModified, "", false,
            false,
            false,
            true,
            null,
            false));
    }

    protected override void CreateMovementPath()
    {
        base.CreateMovementPath();

        // Drops a final path step that holds a Character, so the bot stops one tile short instead
        // of moving onto an occupied tile.
        if (movementPath.Count > 0)
        {
            FieldElementObject lastElement = movementPath[movementPath.Count - 1].GetObject();

            if (lastElement is Character)
            {
                movementPath.RemoveAt(movementPath.Count - 1);
            }
        }
    }

    public override void KillCharacter(MonoBehaviour killerIfKnown, Vector3 positionOfKiller, SpecialDeathType specialDeathType, bool informCharacterModel = true)
    {
        // Plays the non-explosive effect only when the bot dies without having exploded.
        if (!deathFXHandledByEvaluateTurn)
        {
            deathFXNonExplosive.transform.position = characterModelRef.transform.position;
            deathFXNonExplosive.Activate();
        }

        base.KillCharacter(killerIfKnown, positionOfKiller, specialDeathType, informCharacterModel);
    }

}
