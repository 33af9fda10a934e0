using System.Collections;

/// <summary>
/// The logic gate uses special animations when damaged
/// </summary>
public class LogicGate : DestructibleBarrier
{
    public override IEnumerator Damaged(UnityEngine.Vector3 damageDealerPosition, bool rotateTowardsDamageDealer)
    {
        // The hit animation starts before the base damage routine is created and returned.
        animator.Play("JusticeEngineLogicGateHit");
        return base.Damaged(damageDealerPosition, rotateTowardsDamageDealer);
    }
}
