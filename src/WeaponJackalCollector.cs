/*
 * Melee weapon that stuns the target when its shock is charged, then needs
 * roundsBeforeShockRecharge further hits before it can stun again. The render's power display
 * shows when the shock is charged.
 */
using System.Collections;

using UnityEngine;



public class WeaponJackalCollector : WeaponMelee {



   public TriggerStandard stunTrigger;  // FX

   public int roundsBeforeShockRecharge = 3;

   /// <summary>
   /// Zero means charged. It is set to roundsBeforeShockRecharge when the charge is spent, and
   /// lowered by one on each later hit, not on each turn.
   /// </summary>
   private int shockRoundsCounter;



   public override void Init(CharacterStateControl characterControl) {

      base.Init(characterControl);

      shockRoundsCounter = 0;

   }



   public override void CharacterSpawnComplete() {

      base.CharacterSpawnComplete();

      // The counter is zero right after Init, so the charged display shows at spawn.
      if (shockRoundsCounter == 0) {

         weaponRender.PowerDisplayOn();

      }

   }

   

   public override string GetWeaponType() {

      return "ElectroKnux";

   }



   protected override IEnumerator ApplyWeaponDamage(CharacterStateControl targetCharacter, int damage, string damageUIPrefix) {

      yield return new WaitForSeconds(weaponImpactDelay);

      // 3. add status effect

      bool causeStunDamage = false;

      // Only a hit that deals damage can stun. A zero-damage hit while charged takes the next
      // branch, which spends the charge without a stun.
      if (damage > 0) {

         if (shockRoundsCounter <= 0) {

            causeStunDamage = true;

         }

      }

      PersistentEffectSetupData[] persistentEffects = null;

      if (causeStunDamage) {

         persistentEffects = new PersistentEffectSetupData[] {

               new PersistentEffectSetupData(PersistentStateControl.PersistentEffectType.Stun, 1)

            };

         if(stunTrigger) {

            stunTrigger.Activate();

         }

         UIPowerInfoSwipe.instance.ActivateOnCharacter(characterControl.characterModelRef, I2.Loc.ScriptLocalization.Combat.ElectroKnux);



         shockRoundsCounter = roundsBeforeShockRecharge;

         weaponRender.PowerDisplayOff();

      } else if(shockRoundsCounter <= 0) {

         shockRoundsCounter = roundsBeforeShockRecharge;

         weaponRender.PowerDisplayOff();

      } else {

         // With roundsBeforeShockRecharge at 3, the hits after a stun take the counter from 3 to
         // 2, 1 and 0, turning the display on at 0, so the fourth hit after a stun stuns again.
         --shockRoundsCounter;

         if (shockRoundsCounter <= 0) {

            weaponRender.PowerDisplayOn();

         }

      }



      int currHp = targetCharacter.currHealth;

      // 4. add damage:

      StartCoroutine(targetCharacter.ReceiveDamage(this, characterControl.characterModelRef.transform.position, damage, damageUIPrefix, true, true, true, true, persistentEffects));

      yield return null;



      // 5. status effect appears later.

   }

}
