/*
 * Decontaminate clears the toxic state on each part that supports it: a health flash at the
 * enemy's tile if one is available, the Zombot model, and a WeaponMeleeZombotTox weapon, with each
 * step skipped independently.
 */
using UnityEngine;

public class EnemyZombotToxControl : EnemyStateControl
{
    public void Decontaminate()
    {
        var healthFlashFX = EnvironmentControl.instance.GetHealthFlashFX();
        if(healthFlashFX)
        {
            healthFlashFX.transform.position = characterFieldElement.GetLocator().transform.position;
            healthFlashFX.Activate();
        }

        Zombot zombot = characterModelRef as Zombot;
        if (zombot)
        {
            zombot.Decontaminate();
        }

        WeaponMeleeZombotTox meleeTox = weapon as WeaponMeleeZombotTox;
        if (meleeTox)
        {
            meleeTox.Decontaminate();
        }
    }
}
