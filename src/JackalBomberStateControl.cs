/*
 * Runs a gangster enemy with head type 1 and its own animator controller. When the path finder
 * reports the target element connected to its own, the attack is skipped and one action is spent
 * instead; otherwise the base attack runs, followed by a 0.2 s pause.
 */
using System.Collections;
using UnityEngine;

public class JackalBomberStateControl : EnemyStateControl
{
    public RuntimeAnimatorController animatorController;

    protected override void CreateCharacter()
    {
        base.CreateCharacter();
        (characterModelRef as Gangster).SetHeadType(1);
        characterModelRef.animator.runtimeAnimatorController = animatorController;
    }

    protected override IEnumerator AttackActionCoroutine(FieldElement attackThisElement, Character attackThisCharacter)
    {
        if (enemyPathFinder.AreElementsConnected(attackThisElement, characterFieldElement))
        {
            numActionsRemainThisTurn--;
            yield break;
        }

        yield return StartCoroutine(base.AttackActionCoroutine(attackThisElement, attackThisCharacter));
        yield return new WaitForSeconds(0.2f);
    }
}
