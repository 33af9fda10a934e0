/*
 * Picks which particle effect a tile drain shows. The parameterless Activate shows only allFX,
 * while Activate with a collectible type shows only the effect that matches.
 */
using UnityEngine;

public class TriggerTileDrainFX : TriggerStandard
{
    public ParticleSystem healthFX;
    public ParticleSystem meleeFX;
    public ParticleSystem rangedFX;
    public ParticleSystem mindFX;
    public ParticleSystem allFX;

    public void Activate(SpecialPower.SpecialType collectibleType)
    {
        SetPerType(collectibleType);
        // This calls base.Activate directly; calling this class's override would switch back to
        // allFX and undo the choice of type.
        base.Activate();
    }

    public override void Activate()
    {
        allFX.gameObject.SetActive(true);
        healthFX.gameObject.SetActive(false);
        meleeFX.gameObject.SetActive(false);
        rangedFX.gameObject.SetActive(false);
        mindFX.gameObject.SetActive(false);

        base.Activate();
    }

    public void SetPerType(SpecialPower.SpecialType collectibleType)
    {
        allFX.gameObject.SetActive(false);
        healthFX.gameObject.SetActive(collectibleType == SpecialPower.SpecialType.Health);
        meleeFX.gameObject.SetActive(collectibleType == SpecialPower.SpecialType.Melee);
        rangedFX.gameObject.SetActive(collectibleType == SpecialPower.SpecialType.Ranged);
        // Will maps to mindFX. A type outside these four leaves every effect hidden.
        mindFX.gameObject.SetActive(collectibleType == SpecialPower.SpecialType.Will);
    }
}
