/*
 * Test enemy that ends its turn at once without moving or attacking, and reflects projectiles only
 * while reflectProjectiles is set.
 */
using System.Collections;

public class EnemyTestDummyControl : EnemyStateControl
{
    public bool reflectProjectiles;

    public override bool CheckProjectileReflection(Projectile whichProjectile)
    {
        return reflectProjectiles;
    }

    protected override IEnumerator EvaluateTurnPhaseCoroutine()
    {
        currTurnPhase = TurnPhase.EvaluateTurn;

        state = State.EvaluateTurn;

        turnEnded = true;
        yield break;
    }
}
