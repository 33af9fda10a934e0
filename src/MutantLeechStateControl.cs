using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A mutant leech rooted in its tile (terrain MutantLeech, or spawned as CharacterType.ZombieLeech):
/// it never moves and is never knocked back; each turn it drains leechDamage from every hostile
/// within leechRange tiles through its model (ZombieLeech.LeechTargets) and heals by what it took.
/// </summary>
public class MutantLeechStateControl : EnemyStateControl
{
    public int leechDamage = 5;
    public int leechRange = 1;

    protected override IEnumerator EvaluateTurnPhaseCoroutine()
    {
        state = State.EvaluateTurn;
        currTurnPhase = TurnPhase.EvaluateTurn;
        yield return null;
        if (!endTurnRequested && IsAlive() && numActionsRemainThisTurn > 0 && !MasterControl.instance.currLevelControl.isCompletedOrFailed() && persistentStateControl.CanAttack())
        {
            List<CharacterStateControl> targets = FindTargets();
            ZombieLeech leech = characterModelRef as ZombieLeech;
            if (targets.Count > 0 && leech)
            {
                state = State.Attack;
                yield return StartCoroutine(leech.LeechTargets(targets, leechDamage));
                if (IsAlive())
                {
                    ModifyHealth(leechDamage * targets.Count);
                    state = State.EvaluateTurn;
                }
            }
        }
        numActionsRemainThisTurn = 0;
        turnEnded = true;
    }

    List<CharacterStateControl> FindTargets()
    {
        List<CharacterStateControl> targets = new List<CharacterStateControl>();
        List<FieldElement> area = GameField.instance.GetCustomGridAsList(characterFieldElement, leechRange);
        for (int i = 0; i < area.Count; i++)
        {
            CharacterStateControl occupant = area[i] ? area[i].GetCharacterStateControl() : null;
            if (occupant && occupant != this && occupant.IsAlive() && IsHostile(occupant) && !targets.Contains(occupant))
            {
                targets.Add(occupant);
            }
        }
        return targets;
    }

    protected override void CreateMovementPath()
    {
        if (movementPath != null)
        {
            movementPath.Clear();
        }
    }
}
