/*
 * Base class for melee weapons. An attack runs the render effect and then starts
 * ApplyWeaponDamage, so a subclass changes the hit by overriding that coroutine.
 */
using UnityEngine;



public class WeaponMelee : Weapon {



   public override void CharacterAttackInit(CharacterStateControl targetCharacter, int damage, string damageUIPrefix) {

      base.CharacterAttackInit(targetCharacter, damage, damageUIPrefix);

      StartCoroutine(ApplyWeaponDamage(targetCharacter, damage, damageUIPrefix));

   }



   public override string GetWeaponType() {

      return "Melee 1";

   }

}
