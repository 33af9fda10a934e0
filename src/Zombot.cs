/*
 * Zombot that can be decontaminated. Its toxic effects are turned off only when both are assigned,
 * and its ragdoll is replaced from the resource path in decontaminatedRagdollResource.
 */
using UnityEngine;

public class Zombot : Enemy
{
	public string decontaminatedRagdollResource = "Prefabs/Enemies/EnemyZombotRagdoll";
	[Header("Toxic Zombot _ handling")]
	public TriggerStandard toxicEffect;
	public TriggerStandard toxicEffectGlow;

	public void Decontaminate ()
    {
        Debug.Log("z");
		// NOTE: Manual for the meantime
		if (toxicEffect && toxicEffectGlow)
		{
			toxicEffect.Deactivate ();
			toxicEffectGlow.Deactivate ();

		}
        Debug.Log("gonna set new ragadoll");
        SetNewRagDoll(decontaminatedRagdollResource);
    }
}
