/*
 * Replaces the bomb bot's explosion with a poisoning one. After a short countdown animation it
 * damages every other character in vision range, applies poison to them, and then destroys itself
 * with lethal self-damage. The damage coroutines are started without being awaited, so they run
 * alongside the rest of the routine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BombBotDirtyStateControl : BombBotStateControl
{
    public TriggerStandard poisonExplosionTrigger;
    public int poisonDuration = 5;

    protected override IEnumerator ExplodeRoutine()
    {
        yield return new WaitForSeconds(.5f);
        characterModelRef.animator.CrossFade("BombBotCountDown", .05f);
        yield return new WaitForSeconds(.4f);
        if(poisonExplosionTrigger)
        {
            poisonExplosionTrigger.transform.position = characterModelRef.preferredAttackTransform.position;
            poisonExplosionTrigger.Activate();
        }
        // Only characters whose field element is in this bot's vision range are hit. The local
        // characterModelRef shadows the field, and comparing it with this.characterModelRef skips
        // the bot itself.
        for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
        {
            if (this.characterVision.ObjectInRange(
                MasterControl.instance.characterTurnList[i].characterFieldElement))
            {
                Character characterModelRef = MasterControl.instance.characterTurnList[i].characterModelRef;
                if (characterModelRef != this.characterModelRef)
                {
                    int desiredDamage = this.damage;
                    PersistentEffectSetupData[] test = new PersistentEffectSetupData[]
                        { new PersistentEffectSetupData(
                            PersistentStateControl.PersistentEffectType.Poison, this.poisonDuration, true, 1) };
                    StartCoroutine(
                        characterModelRef.characterStateControl.ReceiveDamage(
                            this, this.characterModelRef.transform.position, desiredDamage, "",
                            true, true, true, true, test)
                        );
                }
            }
        }
        deathFXHandledByEvaluateTurn = true;
        // One more than current health guarantees death; for example, 12 health takes 13 damage.
        int healthDelta = this.currHealth + 1;
        StartCoroutine(
            ReceiveDamage(this, this.characterModelRef.transform.position, healthDelta, "", false, false, false, true, null)
            );
    }
}
