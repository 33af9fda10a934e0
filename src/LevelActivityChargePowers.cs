using System.Collections;
using UnityEngine;

public class LevelActivityChargePowers : LevelActivity
{
    public bool justiceToo;
    public PlayerType player;

    public override IEnumerator StartActivity()
    {
        System.Collections.Generic.List<PlayerStateControl> players = MasterControl.instance.GetActivePlayerControllers();
        PlayerStateControl targetPlayer = null;
        foreach(PlayerStateControl p in players)
        {
            if(p.playerType == player)
            {
                targetPlayer = p;
                break;
            }
        }

        if(targetPlayer)
        {
            foreach(SpecialPower pow in targetPlayer.specialPowers)
            {
                // Justice powers are charged only when justiceToo is set; every other power is
                // always made ready. An empty slot holds null.
                if (pow != null && (pow.GetPowerType() != SpecialPower.SpecialType.Justice || (pow.GetPowerType() == SpecialPower.SpecialType.Justice && justiceToo)))
                    pow.SetReadyInstantly();
            }
        }
        yield return null;
    }
}
