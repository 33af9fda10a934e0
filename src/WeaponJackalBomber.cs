/*
 * Ranged weapon that activates its bomber render once the character has spawned.
 */
using UnityEngine;




public class WeaponJackalBomber : WeaponRanged {



   public override void CharacterSpawnComplete() {

      base.CharacterSpawnComplete();

      (weaponRender as WeaponRenderJackalBomber).Activate();

   }

}
