/*
 * Ranged weapon that makes the normal ranged attack, then fires a separate projectile for
 * splashDamage at each other character in the grid area around the target.
 */
using System.Collections.Generic;

using UnityEngine;



public class WeaponGhostGunner : WeaponRanged {



   // Splash: Custom for Ghost, shares damage.

   public int splashDamage = 5;

   public override void CharacterAttackInit(CharacterStateControl targetCharacter, int damage, string damageUIPrefix) {

      base.CharacterAttackInit(targetCharacter, damage, damageUIPrefix);

      // Asks the field for the grid area at distance 1 around the target's cell.
      List<FieldElement> importantAreaGrids = GameField.instance.GetCustomGridAsList(targetCharacter.characterFieldElement, 1, null);

      for (int ii = 0; ii < importantAreaGrids.Count; ii++) {

         FieldElementObject obj = importantAreaGrids[ii].GetObject();

         if (obj is Character) {

            Projectile projectile = GetProjectile();

            // The main target is skipped so it is not hit twice, and a cell is used only when a
            // projectile is available.
            if (projectile && (obj as Character).characterStateControl != targetCharacter) {

               projectile.Activate(weaponRender.transform.position, characterControl, (obj as Character).characterStateControl, splashDamage, damageUIPrefix, weaponImpactDelay);

            }

         }

      }

   }

}
