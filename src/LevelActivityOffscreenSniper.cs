using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A sniper off the board: once a round it fires at the tile it aimed at the round before, then
/// aims at a random hero's tile. A hero still standing there is hit; one who moved away has
/// evaded (objectives count it).
/// </summary>
public class LevelActivityOffscreenSniper : LevelActivity
{
    public int damage = 3;
    public float fireDelay = 0.5f;
    public TriggerStandard aimFX;
    public TriggerStandard shotFX;

    bool deactivated;
    int lastRound = -1;
    PlayerStateControl target;
    FieldElement aimedElement;

    public override bool CheckMidLevelActivation()
    {
        return !deactivated && MasterControl.instance.roundCount != lastRound;
    }

    public override IEnumerator StartActivity()
    {
        if (deactivated || MasterControl.instance.roundCount == lastRound)
        {
            yield break;
        }
        lastRound = MasterControl.instance.roundCount;
        if (target != null && aimedElement && target.IsAlive())
        {
            yield return new WaitForSeconds(fireDelay);
            if (shotFX)
            {
                shotFX.transform.position = aimedElement.transform.position;
                shotFX.Activate();
            }
            if (target.characterFieldElement == aimedElement)
            {
                yield return StartCoroutine(target.ReceiveDamage(this, transform.position, damage));
            }
            else
            {
                MasterControl.instance.currLevelControl.EvadedSniper(target);
            }
        }
        Aim();
    }

    void Aim()
    {
        List<PlayerStateControl> players = MasterControl.instance.GetActivePlayerControllers();
        target = players.Count > 0 ? players[Random.Range(0, players.Count)] : null;
        aimedElement = target != null ? target.characterFieldElement : null;
        if (aimFX && aimedElement)
        {
            aimFX.transform.position = aimedElement.transform.position;
            aimFX.Activate();
        }
        else if (aimFX)
        {
            aimFX.Deactivate();
        }
    }

    public void Deactivate()
    {
        deactivated = true;
        target = null;
        aimedElement = null;
        if (aimFX)
        {
            aimFX.Deactivate();
        }
    }
}
