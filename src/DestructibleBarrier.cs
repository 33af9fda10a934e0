/*
 * An enemy with no hit animation; it chooses damage effects from the fraction of health left.
 * Every hit plays the generic damage effect. At or below heavyDamageScalar it shows the heavy
 * effect and clears the light one. Between the two scalars it shows the light effect, and above
 * lightDamageScalar it clears both. On death the destroyed effect is unparented so it survives the
 * object being disabled.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;

public class DestructibleBarrier : Enemy
{

        /// <summary>
        /// Thresholds on current health over max health; the light band exists only while
        /// heavyDamageScalar is below lightDamageScalar.
        /// </summary>
        public float lightDamageScalar = 0.6f;
        public float heavyDamageScalar = 0.3f;
        public TriggerStandard destroyedFX;
        public TriggerStandard damageFXLight;
        public TriggerStandard damageFXHeavy;

//---------------------------------------------------------------
// Taking Damage
//---------------------------------------------------------------

        public override IEnumerator Damaged(Vector3 damageDealerPosition, bool rotateTowardsDamageDealer)
        {
                if (damageFX)
                {
                        damageFX.Activate();
                }

                if (damageFXLight == null || damageFXHeavy == null)
                {
                        // If either tiered effect is unassigned, only the generic effect plays.
                        yield break;
                }

                // 25 of 100 health gives 0.25, at or below 0.3, so the heavy effect plays. 50 of
                // 100 gives 0.5, inside the light band.
                float healthScalar = ((float)characterStateControl.currHealth / (float)characterStateControl.currMaxHealth);

                if (healthScalar <= heavyDamageScalar)
                {
                        damageFXHeavy.Activate();

                        if (damageFXLight.isActivated)
                        {
                                damageFXLight.Deactivate();
                        }

                }
                else if (healthScalar > heavyDamageScalar && healthScalar <= lightDamageScalar)
                {
                        damageFXLight.Activate();
                }
                else
                {
                        if (damageFXLight.isActivated)
                        {
                                damageFXLight.Deactivate();
                        }
                        if (damageFXHeavy.isActivated)
                        {
                                damageFXHeavy.Deactivate();
                        }
                }
        }

        public override void Killed(Vector3 positionOfKiller, SpecialDeathType specialDeathType)
        {
                if (destroyedFX)
                {
                        // Detaching keeps the effect outside the hierarchy that SetActive(false)
                        // hides on the next line.
                        destroyedFX.transform.parent = null;
                        destroyedFX.Activate();
                }
                gameObject.SetActive(false);
        }

}
