/*
 * A destructible core that starts inert and only becomes a player-hostile, damageable target once
 * SetAsHostile is called. While inert, its collider, health bar and info messages are off, its
 * floor item indicator is hidden, and ReceiveDamage does nothing. When several cores are in the
 * turn list, the first to initialize while no other has showHealthBar takes the flag, and only
 * that core shows a bar when it turns hostile.
 */
using System.Collections;
using UnityEngine;

public class PowerCoreStateControl : DestructibleBarrierStateControl {
    /// <summary>
    /// Stays false until SetAsHostile; it gates both ReceiveDamage and IsHostile.
    /// </summary>
    bool isHostile;
    bool showHealthBar;

    public override void InitAfterGrid() {
        base.InitAfterGrid();
        characterModelRef.uiHealthBarPosition.position = new Vector3(-0.5f, 0, -0.5f) + (Vector3.up * 1.75f);
        bool showBar = false;

        // If any core already in the turn list has showHealthBar, this one leaves its own flag
        // false.
        for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++) {
            if (MasterControl.instance.characterTurnList[i] is PowerCoreStateControl) {
                if (((PowerCoreStateControl)MasterControl.instance.characterTurnList[i]).showHealthBar) {
                    showBar = true;
                    break;
                }
            }
        }
        if (!showBar) {
            showHealthBar = true;
        }

        // The collider and info messages are also switched off while inert; SetAsHostile turns
        // them all back on.
        characterModelRef.uiHealthBar.DeactivateHealthBar(true);

        characterModelRef.m_Collider.enabled = false;
        disableUIInfoMessages = true;

        // DelayShowFloorPiece clears this again 4 seconds after SetAsHostile.
        characterFieldElement.floorPieceRef.hideItemOnMeIndicator = true;
        // Health is forced to 1 and the bar is refreshed, so one surviving point of damage after
        // activation kills it.
        currHealth = 1;
        characterModelRef.uiHealthBar.HealthChanged(this);
    }

    private IEnumerator DelayShowFloorPiece() {
        yield return new WaitForSeconds(4.0f);
        characterFieldElement.floorPieceRef.hideItemOnMeIndicator = false;
    }


    public override IEnumerator ReceiveDamage(MonoBehaviour damageSource, Vector3 positionOfEnemy, int damage, string uiPrefex = "", bool rotateTowardsDamageDealer = true, bool useArmour = true, bool showUIInfo = true, bool showDamageAnimations = true, PersistentEffectSetupData[] optionalEffects = null, bool ignoreDifficultyAdjustment = false) {
        // Until SetAsHostile, the coroutine ends at once, so health never changes.
        if (!isHostile) {
            yield break;
        }
        yield return StartCoroutine(base.ReceiveDamage(damageSource, positionOfEnemy, damage, uiPrefex, rotateTowardsDamageDealer, useArmour, showUIInfo, showDamageAnimations, optionalEffects, ignoreDifficultyAdjustment));
    }

    public override bool IsHostile(CharacterStateControl characterController) {
        // Hostile only to player characters, and only after SetAsHostile.
        if (characterController is PlayerStateControl && isHostile) {
            return true;
        }

        return false;
    }

    public void SetAsHostile() {
        isHostile = true;
        disableUIInfoMessages = false;
        characterModelRef.m_Collider.enabled = true;

        characterModelRef.uiHealthBar.gameObject.SetActive(true);

        // The bar object is always enabled, but it is only filled in on the core holding
        // showHealthBar.
        if (showHealthBar) {
            characterModelRef.uiHealthBar.ActivateHealthBar(this);
        }
        StartCoroutine(DelayShowFloorPiece());
    }
}
