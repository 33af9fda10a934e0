/*
 * Ranged weapon that parents its render to the character's preferredAttackTransform, and fires a
 * projectile that carries a fire effect and may ricochet to a second target.
 */
using UnityEngine;



public class WeaponGhostLieutenantRanged : WeaponRanged {

   

   /// <summary>
   /// Parents the render directly to preferredAttackTransform at zero offset, identity rotation and
   /// unit scale. There is no resource-path check, and weaponAttachment is not set.
   /// </summary>
   protected override void CreateRenderObject() {

      GameObject newObj = null;

      newObj = Instantiate(Resources.Load(weaponRenderResource)) as GameObject;

      weaponRender = newObj.GetComponent<WeaponRender>();

      weaponRender.Init(this);

      weaponRender.transform.parent = characterControl.characterModelRef.preferredAttackTransform;

      weaponRender.transform.localPosition = Vector3.zero;

      weaponRender.transform.localRotation = Quaternion.identity;

      weaponRender.transform.localScale = Vector3.one;

   }



   /// <summary>
   /// Does not call the base attack: it activates the render itself, registers a fire effect with
   /// value 3 for the projectile's next hit, and launches the projectile from the render's muzzle.
   /// </summary>
   public override void CharacterAttackInit(CharacterStateControl targetCharacter, int damage, string damageUIPrefix) {

      if (weaponRender) {

         weaponRender.WeaponActivate(targetCharacter);

      }



      Projectile projectile = GetProjectile();

      if (projectile) {

         projectile.RegisterPersistentEffectForNextHit(PersistentStateControl.PersistentEffectType.Fire, 3);



         projectile.Activate(weaponRender.weaponMuzzle, characterControl, targetCharacter, damage, damageUIPrefix, weaponImpactDelay);



         // A ricochet target is registered only when the character has a special ability and that
         // ability returns a target; the trick-shot banner is shown only in that case.
         if (characterControl.specialAbility) {

            CharacterStateControl ricochetTarget = characterControl.specialAbility.GetRicochetTarget(targetCharacter);

            if (ricochetTarget) {

               projectile.RegisterRichochetTarget(ricochetTarget);

               UIPowerInfoSwipe.instance.ActivateOnCharacter(characterControl.characterModelRef, I2.Loc.ScriptLocalization.Combat.TrickShot);

            }

         }

      } else {

         Debug.LogError("You need to implement the new projectile pattern for this ranged weapon: " + gameObject.name);

      }

   }

}
