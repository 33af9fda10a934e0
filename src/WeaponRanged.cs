using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A gun: an attack fires a projectile from the render's muzzle that deals the damage when it
/// lands. Projectiles are copies of the projectile prefab, kept and reused once they land.
/// </summary>
public class WeaponRanged : Weapon {

   public Projectile projectilePrefab;

   readonly List<Projectile> projectiles = new List<Projectile>();

   public override string GetWeaponType() {
      return "Ranged " + GetWeaponRangeText();
   }

   public override string GetWeaponRangeText() {
      return Mathf.RoundToInt(weaponRange).ToString();
   }

   /// <summary>
   /// The projectile the next shot uses: callers may register effects on it before the attack
   /// fires it, so the same one is returned until it is activated.
   /// </summary>
   public Projectile GetProjectile() {
      for (int i = projectiles.Count - 1; i >= 0; i--) {
         if (!projectiles[i]) {
            projectiles.RemoveAt(i);
         }
      }
      for (int i = 0; i < projectiles.Count; i++) {
         if (!projectiles[i].isActive) {
            return projectiles[i];
         }
      }
      if (!projectilePrefab) {
         return null;
      }
      Projectile projectile = Instantiate(projectilePrefab);
      if (MasterControl.instance && MasterControl.instance.sceneRootObject != null) {
         Vector3 scale = projectile.transform.localScale;
         projectile.transform.SetParent(MasterControl.instance.sceneRootObject.transform);
         projectile.transform.localScale = scale;
      }
      projectiles.Add(projectile);
      return projectile;
   }

   public override void CharacterAttackInit(CharacterStateControl targetCharacter, int damage, string damageUIPrefix) {
      base.CharacterAttackInit(targetCharacter, damage, damageUIPrefix);
      if (targetCharacter == null) {
         FireAhead();
         return;
      }
      Fire(targetCharacter, damage, damageUIPrefix, null);
   }

   // Fired with no target (enemies that shoot straight ahead): the shot flies the way the character faces and
   // strikes the first character in that line (logic gates let it pass) for the character's attack value, or lands
   // on the line's last tile.
   void FireAhead() {
      FieldElement from = characterControl.characterFieldElement;
      int row;
      int col;
      Character.CreateGridDirection(characterControl.characterModelRef.transform.forward, out col, out row);
      List<FieldElement> line = GameField.instance.GetFieldElementLine(row, col, from.FieldElementRow, from.FieldElementCol);
      if (line.Count == 0) {
         return;
      }
      FieldElement hit = line[line.Count - 1];
      for (int i = 0; i < line.Count; i++) {
         CharacterStateControl c = line[i].GetCharacterStateControl();
         if (c && c.characterType != CharacterType.Logic_Gate) {
            hit = line[i];
            break;
         }
      }
      CharacterStateControl target = hit.GetCharacterStateControl();
      if (target) {
         Fire(target, characterControl.CalculateFinalAttackValue(target), "", null);
         return;
      }
      Projectile projectile = GetProjectile();
      if (projectile) {
         projectile.RegisterRicochetTargets(new List<CharacterStateControl>());
         projectile.Activate(weaponRender ? weaponRender.muzzle : characterControl.characterModelRef.preferredAttackTransform, characterControl, hit, 0, "", weaponImpactDelay);
      }
   }

   // Ricochet power: the shot bounces from the target on to each of ricochetTargets in turn.
   public void CharacterAttackInitWithRicochet(CharacterStateControl targetCharacter, int damage, string damageUIPrefix, List<CharacterStateControl> ricochetTargets) {
      base.CharacterAttackInit(targetCharacter, damage, damageUIPrefix);
      Fire(targetCharacter, damage, damageUIPrefix, ricochetTargets);
   }

   void Fire(CharacterStateControl targetCharacter, int damage, string damageUIPrefix, List<CharacterStateControl> ricochetTargets) {
      Projectile projectile = GetProjectile();
      if (!projectile) {
         // A gun without a projectile hits like a melee weapon, after the impact delay.
         StartCoroutine(ApplyWeaponDamage(targetCharacter, damage, damageUIPrefix));
         return;
      }
      List<CharacterStateControl> bounceTargets = ricochetTargets;
      if ((bounceTargets == null || bounceTargets.Count == 0) && characterControl.specialAbility) {
         // Passive trick shot: the ability may pick a second target for the bullet.
         CharacterStateControl ricochetTarget = characterControl.specialAbility.GetRicochetTarget(targetCharacter);
         if (ricochetTarget) {
            bounceTargets = new List<CharacterStateControl> { ricochetTarget };
            UIPowerInfoSwipe.instance.ActivateOnCharacter(characterControl.characterModelRef, I2.Loc.ScriptLocalization.Combat.TrickShot);
         }
      }
      // A reused projectile must not keep the bounces of an earlier shot.
      projectile.RegisterRicochetTargets(bounceTargets ?? new List<CharacterStateControl>());
      Transform start = weaponRender ? weaponRender.muzzle : characterControl.characterModelRef.preferredAttackTransform;
      projectile.Activate(start, characterControl, targetCharacter, damage, damageUIPrefix, weaponImpactDelay);
   }

   void OnDestroy() {
      for (int i = 0; i < projectiles.Count; i++) {
         if (projectiles[i]) {
            Destroy(projectiles[i].gameObject);
         }
      }
      projectiles.Clear();
   }
}
