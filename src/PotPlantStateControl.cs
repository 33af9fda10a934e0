/*
 * A passive field character that takes turns but does nothing in them: its evaluate phase waits
 * 1.5 seconds only when persistent effects are present, then ends. It is never hostile and has no
 * end-phase delay. While invincible, damage only plays the hit reaction. On death it plays an
 * optional effect and spawns the same pickups as a killed enemy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PotPlantStateControl : CharacterStateControl 
{
    public bool invincible = true;
    public TriggerStandard killedFX;

    private bool volumeDamageCalculated;

    public bool enemiesTryToAttack;

    public override float endPhaseDelayTime {
        get {
            return 0.0f;
        }
    }

    public override void Init(FieldElement spawnFieldElement)
    {
        // The Easy bonus is added before base.Init, so base.Init sees the raised maximum.
        int maxHealthBonus = 5;

        if(SaveControl.instance.GetDifficulty() == SaveControl.Difficulty.Easy) {
            maxHealth += maxHealthBonus;
        }

        base.Init(spawnFieldElement);

        volumeDamageCalculated = false;

    }

    protected override IEnumerator EvaluateTurnPhaseCoroutine()
    {
        currTurnPhase = TurnPhase.EvaluateTurn;
        state = State.EvaluateTurn;

        if (persistentStateControl.PersistentEffectCount() > 0) {
            yield return new WaitForSeconds(1.5f);
        }

        turnEnded = true;
    }

    public override bool IsHostile(CharacterStateControl characterController)
    {
        return false;
    }

    public override IEnumerator ReceiveDamage(MonoBehaviour damageSource, Vector3 positionOfEnemy, int damage, string uiPrefex = "", bool rotateTowardsDamageDealer = true, bool useArmour = true, bool showUIInfo = true, bool showDamageAnimations = true, PersistentEffectSetupData[] optionalEffects = null, bool ignoreDifficultyAdjustment = false)
    {
        if(!invincible) {
            yield return StartCoroutine(base.ReceiveDamage(damageSource, positionOfEnemy, damage, uiPrefex, rotateTowardsDamageDealer, useArmour, showUIInfo, showDamageAnimations, optionalEffects, ignoreDifficultyAdjustment));
        } else {
            // The damage reaction starts without being awaited, and health is left untouched.
            StartCoroutine(characterModelRef.Damaged(damageSource.transform.position, false));
            yield break;
        }
    }

    public override void KillCharacter(MonoBehaviour killerIfKnown, Vector3 positionOfKiller, SpecialDeathType specialDeathType, bool informCharacterModel = true)
    {
        if (killedFX) {
            killedFX.transform.position = characterModelRef.transform.position;
            killedFX.Activate();
        }

        PickupControl.instance.SpawnPickupsEnemyKilled(characterFieldElement);
        // Whatever death type is requested, the death is forwarded with SpecialDeathType.None.
        base.KillCharacter(killerIfKnown, positionOfKiller, SpecialDeathType.None, informCharacterModel);
    }
}
