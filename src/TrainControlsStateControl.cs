/*
 * Train controls start untargetable and undamageable, with no health bar, collider or info
 * messages and no collectible spawning on their element. SetVulnerable turns them into a live
 * power target with a bar and danger effects. Death always uses the explosive death type.
 */
using System.Collections;
using UnityEngine;

public class TrainControlsStateControl : DestructibleBarrierStateControl {
    bool isVulnerable;

    public override void InitAfterGrid() {
        base.InitAfterGrid();

        // Stays false until SetVulnerable; ReceiveDamage ignores every hit until then.
        isVulnerable = false;
        characterModelRef.uiHealthBar.DeactivateHealthBar(true);

        characterModelRef.m_Collider.enabled = false;
        disableUIInfoMessages = true;

        // Collectibles stay blocked on this element even after SetVulnerable.
        characterFieldElement.allowCollectibleSpawn = false;
    }

    public void SetVulnerable() {
        isVulnerable = true;
        // Marking it as a power target happens only on becoming vulnerable.
        isPowerTarget = true;
        characterModelRef.uiHealthBar.gameObject.SetActive(true);
        characterModelRef.uiHealthBar.ActivateHealthBar(this);
        characterModelRef.m_Collider.enabled = true;

        disableUIInfoMessages = false;

        ((TrainControls)characterModelRef).SetupDangerFX();
    }

    public bool GetVulnerable() {
        return isVulnerable;
    }

    public override IEnumerator ReceiveDamage(MonoBehaviour damageSource, Vector3 positionOfEnemy, int damage, string uiPrefex = "", bool rotateTowardsDamageDealer = true, bool useArmour = true, bool showUIInfo = true, bool showDamageAnimations = true, PersistentEffectSetupData[] optionalEffects = null, bool ignoreDifficultyAdjustment = false) {
        // Hits taken before SetVulnerable end at once with no health change.
        if (!isVulnerable) {
            yield break;
        }
        yield return StartCoroutine(base.ReceiveDamage(damageSource, positionOfEnemy, damage, uiPrefex, rotateTowardsDamageDealer, useArmour, showUIInfo, showDamageAnimations, optionalEffects, ignoreDifficultyAdjustment));
    }

    public override void KillCharacter(MonoBehaviour killerIfKnown, Vector3 positionOfKiller, SpecialDeathType specialDeathType, bool informCharacterModel = true) {
        // The requested death type is always replaced with Explosive.
        base.KillCharacter(killerIfKnown, positionOfKiller, SpecialDeathType.Explosive, informCharacterModel);
    }
}
