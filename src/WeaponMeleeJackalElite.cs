/*
 * Melee weapon that adds poison to each hit, with poison data carrying poisonDamage 10, until
 * Decontaminate turns it off.
 */
using System.Collections;

using UnityEngine;



public class WeaponMeleeJackalElite : WeaponMelee {



   public int poisonDuration = 2;

   public bool poisonEnabled = true;



   protected override IEnumerator ApplyWeaponDamage(CharacterStateControl targetCharacter, int damage, string damageUIPrefix) {

      yield return new WaitForSeconds(weaponImpactDelay);

      // Read after the impact delay, so a Decontaminate call during the delay already affects this
      // hit. Without poison, the same ReceiveDamage call is made with no effects.
      if (poisonEnabled) {

         PoisonEffectData poisonData = new PoisonEffectData();

         poisonData.poisonDamage = 10;

         PersistentEffectSetupData[] persistentEffects = new PersistentEffectSetupData[] {

         new PersistentEffectSetupData(PersistentStateControl.PersistentEffectType.Poison, poisonDuration, poisonData)

         };

         StartCoroutine(targetCharacter.ReceiveDamage(this, characterControl.characterModelRef.transform.position, damage, damageUIPrefix, true, true, true, true, persistentEffects));

      } else {

         StartCoroutine(targetCharacter.ReceiveDamage(this, characterControl.characterModelRef.transform.position, damage, damageUIPrefix, true, true, true, true));

      }

   }



   public override string GetWeaponType() {

      return "Melee 1";

   }



   /// <summary>
   /// Turns poison off for later hits. The render's poison effect is hidden only when the render is
   /// a WeaponRenderBasicSword.
   /// </summary>
   public void Decontaminate() {

      poisonEnabled = false;

      WeaponRenderBasicSword sword = weaponRender as WeaponRenderBasicSword;

      if(sword) {

         sword.PoisonFX(false);

      }

   }

}
