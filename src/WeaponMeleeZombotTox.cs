/*
 * Melee weapon that poisons the target for poisonDuration on every hit until Decontaminate clears
 * poisonEnabled.
 */
using System.Collections;

using UnityEngine;



public class WeaponMeleeZombotTox : WeaponMelee {



   public int poisonDuration = 5;

   public bool poisonEnabled = true;

   protected override IEnumerator ApplyWeaponDamage(CharacterStateControl targetCharacter, int damage, string damageUIPrefix) {

      yield return new WaitForSeconds(weaponImpactDelay);

      // The flag is read after the impact delay, so a Decontaminate call during the delay already
      // removes the poison from that hit.
      if (poisonEnabled) {

         PersistentEffectSetupData[] consumableEffects = new PersistentEffectSetupData[] {

            new PersistentEffectSetupData(PersistentStateControl.PersistentEffectType.Poison, poisonDuration)

         };

         StartCoroutine(targetCharacter.ReceiveDamage(this, characterControl.characterModelRef.transform.position, damage, damageUIPrefix, true, true, true, true, consumableEffects));

      } else {

         StartCoroutine(targetCharacter.ReceiveDamage(this, characterControl.characterModelRef.transform.position, damage, damageUIPrefix, true, true, true, true));

      }

   }



   /// <summary>
   /// Only clears the flag and leaves the render's effects unchanged.
   /// </summary>
   public void Decontaminate() {

      poisonEnabled = false;

   }

}
