/*
 * Melee weapon that, after the hit, knocks the target along a field line in the attack direction.
 * The target slides through each following cell that holds a collectible; at the first cell that
 * does not, it lunges half-way, damages any character standing there, bounces back and stops. When
 * the motion ends, a surviving target that moved is re-seated on its final cell. PsychicWard
 * targets are never knocked back.
 */
using System.Collections;

using System.Collections.Generic;

using UnityEngine;



public class WeaponMeleeJackalBrutal : WeaponMelee {

   public int specialSplashDamage = 10;

   public TriggerStandard knockedBackTrailFX;

   public TriggerStandard collisionFX;



   private IEnumerator KnockBackRoutine(CharacterStateControl targetCharacter) {

      // Pauses 0.35 seconds so the knockback starts after the hit.
      yield return new WaitForSeconds(0.35F);

      Vector3 dir = Character.CreateDirectionVector(characterControl.characterModelRef.transform.position, targetCharacter.characterModelRef.transform.position);

      // Rounds the direction to whole grid steps: z gives the row step and x the column step, so a
      // direction of (0.9, 0, 0.1) gives column step 1 and row step 0.
      int row = Mathf.RoundToInt(dir.z);

      int col = Mathf.RoundToInt(dir.x);

      List<FieldElement> slots = GameField.instance.GetFieldElementLine(row, col, characterControl.characterFieldElement.FieldElementRow, characterControl.characterFieldElement.FieldElementCol);

      // Works out to about 16.7 lerp units per second, so each move takes about 0.06 seconds
      // whatever the distance.
      float movementSpeed = 10 / 0.6F;

      // With one cell or fewer in the line, the target stays put and collectibles are not
      // respawned.
      if (slots.Count > 1) {

         knockedBackTrailFX.transform.position = targetCharacter.characterModelRef.transform.position;

         knockedBackTrailFX.Activate();

         // Tracks the last cell the target slid into. If the first step is blocked, it stays as
         // the target's current cell and no re-seat happens.
         FieldElement finalFieldElementOfTarget = targetCharacter.characterFieldElement;

         for (int ii = 1; ii < slots.Count; ii++) {

            // take care about traps / blockades

            if (slots[ii].GetCollectible()) {

               // knockback fine

               finalFieldElementOfTarget = slots[ii];

               float lerp = 0F;

               // Each step lerps from the model's current position, so consecutive slides chain
               // cell to cell.
               Vector3 startPosition = targetCharacter.characterModelRef.transform.position;

               Vector3 endPosition = slots[ii].GetLocator().position;

               while (lerp < 1F) {

                  lerp = Mathf.Clamp01(lerp + Time.deltaTime * movementSpeed);

                  targetCharacter.characterModelRef.transform.position = Vector3.Lerp(startPosition, endPosition, lerp);

                  knockedBackTrailFX.transform.position = targetCharacter.characterModelRef.transform.position;

                  yield return null;

               }

            } else {

               // blockade or character in the way - bam

               float lerp = 0F;

               Vector3 startPosition = targetCharacter.characterModelRef.transform.position;

               Vector3 endPosition = slots[ii].GetLocator().position;

               Vector3 extraOffset = (endPosition - startPosition);

               // Goes only half-way toward the blocking cell: a 2-unit gap gives a 1-unit lunge
               // before the bounce back.
               endPosition = startPosition + (extraOffset * 0.5F);

               while (lerp < 1F) {

                  lerp = Mathf.Clamp01(lerp + Time.deltaTime * movementSpeed);

                  targetCharacter.characterModelRef.transform.position = Vector3.Lerp(startPosition, endPosition, lerp);

                  knockedBackTrailFX.transform.position = targetCharacter.characterModelRef.transform.position;

                  yield return null;

               }

               // bam - show animation damage with explosion etc.

               yield return new WaitForSeconds(0.05f);

               FieldElementObject obj = slots[ii].GetObject();

               // Only a character on the blocking cell takes specialSplashDamage; any other
               // obstacle just causes the bounce.
               if (obj && obj is Character) {

                  Character hitChar = obj as Character;

                  if (hitChar) {

                     StartCoroutine(hitChar.characterStateControl.ReceiveDamage(targetCharacter.characterModelRef, targetCharacter.characterModelRef.transform.position, specialSplashDamage, ""));

                     collisionFX.transform.position = hitChar.preferredAttackTransform.position;

                     collisionFX.Activate();

                  }

               }

               // reverse back to original location:

               lerp = 0F;

               while (lerp < 1F) {

                  lerp = Mathf.Clamp01(lerp + Time.deltaTime * movementSpeed);

                  targetCharacter.characterModelRef.transform.position = Vector3.Lerp(endPosition, startPosition, lerp);

                  knockedBackTrailFX.transform.position = targetCharacter.characterModelRef.transform.position;

                  yield return null;

               }

               // done - stop going. Don't need pit checks, traps etc.

               break;

            }

         }

         knockedBackTrailFX.Deactivate();

         // The grid is changed only after the animation, and only if the target is alive and ended
         // on a different cell. The old cell is cleared before the new one is prepared.
         if (targetCharacter.IsAlive() && finalFieldElementOfTarget != targetCharacter.characterFieldElement) {

            targetCharacter.characterFieldElement.RemoveObject();

            Collectible collectibleUnderneath = finalFieldElementOfTarget.GetCollectible();

            // A collectible on the destination is picked up and removed from the cell before the
            // target is placed there.
            if (collectibleUnderneath) {

               collectibleUnderneath.PickedUp();

               finalFieldElementOfTarget.RemoveObject();

            }

            yield return StartCoroutine(finalFieldElementOfTarget.PlaceObject(targetCharacter.characterModelRef, true, false));

            // The character's cell reference is updated only after PlaceObject has finished.
            targetCharacter.SetCharacterFieldElement(finalFieldElementOfTarget);

         }

         CollectibleControl.instance.RespawnCollectibles();

      }

   }

   /// <summary>
   /// The base call starts the damage coroutine, and the knockback coroutine runs alongside it.
   /// </summary>
   public override void CharacterAttackInit(CharacterStateControl targetCharacter, int damage, string damageUIPrefix) {

      base.CharacterAttackInit(targetCharacter, damage, damageUIPrefix);

      // 2. knockback / splash

      if (targetCharacter.characterType != CharacterType.PsychicWard) {

         StartCoroutine(KnockBackRoutine(targetCharacter));

      }

   }

}
