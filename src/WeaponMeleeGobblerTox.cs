/*
 * Melee weapon whose hit also poisons the target for poisonDuration, and which deals only 1 damage
 * to OUTSIDER targets.
 */
using System.Collections;

using UnityEngine;



public class WeaponMeleeGobblerTox : WeaponMelee {



   public int poisonDuration = 5;

   protected override IEnumerator ApplyWeaponDamage(CharacterStateControl targetCharacter, int damage, string damageUIPrefix) {

      // The damage is lowered before the impact delay. Every hit then passes one poison setup
      // entry to ReceiveDamage, with no chance roll.
      if (targetCharacter.characterRace == CharacterRace.OUTSIDER) {

         damage = 1;   //  !! Tush is immune to damage in Special Mode

      }

      yield return new WaitForSeconds(weaponImpactDelay);

      PersistentEffectSetupData[] persistentEffects = new PersistentEffectSetupData[] {

            new PersistentEffectSetupData(PersistentStateControl.PersistentEffectType.Poison, poisonDuration)

      };

      StartCoroutine(targetCharacter.ReceiveDamage(this, characterControl.characterModelRef.transform.position, damage, damageUIPrefix, true, true, true, true, persistentEffects));

   }

}
