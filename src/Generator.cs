/*
 * Switches the generator's damage effects by remaining health fraction each time it is damaged. At
 * or below the heavy threshold it shows the heavy effect and turns off the light one. In the band
 * above that, up to the light threshold, it turns on the light effect. Above the light threshold
 * it turns both off.
 */
using System.Collections;
using UnityEngine;

public class Generator : Enemy
{
    public TriggerStandard damageFXLight;
    public TriggerStandard damageFXHeavy;

	public float lightDamageScalar = 0.6f;
	public float heavyDamageScalar = 0.3f;

    public override IEnumerator Damaged(Vector3 damageDealerPosition, bool rotateTowardsDamageDealer)
    {
        // The float casts keep the ratio fractional; with 45 of 100 health it is 0.45, which falls
        // in the light band (above 0.3, at most 0.6).
        float healthScalar = (float)characterStateControl.currHealth / (float)characterStateControl.currMaxHealth;
        if(healthScalar <= heavyDamageScalar)
        {
            if(damageFXHeavy != null)
                damageFXHeavy.Activate();

            if (damageFXLight != null && damageFXLight.isActivated)
                damageFXLight.Deactivate();
        }
        else if (healthScalar > heavyDamageScalar && healthScalar <= lightDamageScalar)
        {
            if (damageFXLight != null)
                damageFXLight.Activate();
        }
        else
        {
            if (damageFXLight != null && damageFXLight.isActivated)
                damageFXLight.Deactivate();

            if (damageFXHeavy != null && damageFXHeavy.isActivated)
                damageFXHeavy.Deactivate();
        }

        // Ends at once, so callers waiting on this coroutine get no delay.
        yield break;
    }
}
