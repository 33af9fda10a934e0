using UnityEngine;





/// <summary>
/// Ranged weapon whose damage against OUTSIDER targets is forced to 1.
/// </summary>
public class WeaponGobbler : WeaponRanged {



   public override void CharacterAttackInit(CharacterStateControl targetCharacter, int damage, string damageUIPrefix) {

      if (targetCharacter.characterRace == CharacterRace.OUTSIDER) {

         damage = 1; //  !!  Tush is immune to damage in Special Mode

      }

      base.CharacterAttackInit(targetCharacter, damage, damageUIPrefix);

   }

}
