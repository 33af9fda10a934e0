/*
 * Melee weapon whose hit may stun the target for stunDuration, with an effect and a banner, and
 * which turns the power display off after each hit.
 */
using System.Collections;

using UnityEngine;



public class WeaponMeleeJusticeServitor : WeaponMelee {



   [Range(1F, 100F)] public float chanceToStun;

   public int stunDuration = 1;

   public TriggerStandard stunTrigger;  // FX



   protected override IEnumerator ApplyWeaponDamage(CharacterStateControl targetCharacter, int damage, string damageUIPrefix) {

      yield return new WaitForSeconds(weaponImpactDelay);

      // 3. status effect

      PersistentEffectSetupData[] persistentEffects = null;

      // Random.Range with int arguments excludes the upper bound, so the roll is 1 to 99. A
      // chanceToStun of 25 stuns on rolls 1 to 25, and a value of 99 or more always stuns.
      if (Random.Range(1, 100) <= chanceToStun) {

         if (stunTrigger) {

            stunTrigger.transform.position = targetCharacter.characterModelRef.preferredAttackTransform.position;

            stunTrigger.Activate();

         }

         persistentEffects = new PersistentEffectSetupData[] {

         new PersistentEffectSetupData(PersistentStateControl.PersistentEffectType.Stun, stunDuration) // special inspector stun

         };

         UIPowerInfoSwipe.instance.ActivateOnCharacter(characterControl.characterModelRef, I2.Loc.ScriptLocalization.Combat.NerveStrike);

      }

      // 4. add damage:

      int currHp = targetCharacter.currHealth;

      StartCoroutine(targetCharacter.ReceiveDamage(this, characterControl.characterModelRef.transform.position, damage, damageUIPrefix, true, true, true, true, persistentEffects));

      // Waits one frame after starting the damage coroutine, then turns the power display off
      // whether or not a stun happened.
      yield return null;



      // 5. status effect appears later.

      weaponRender.PowerDisplayOff();

   }

}
