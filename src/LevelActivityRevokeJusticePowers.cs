/*
 * Takes back four kinds of special power (Blades of Justice, Orbital Strike, Wormhole and Surge)
 * from every active player in one pass, then ends after a single frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelActivityRevokeJusticePowers : LevelActivity
{
    public override IEnumerator StartActivity()
    {
        // Revoke LV2 Powers
        List<PlayerStateControl> allPlayers = MasterControl.instance.GetActivePlayerControllers();

        for (int i = 0; i < allPlayers.Count; i++)
        {
            // Walks every slot of each player's special power array, so a player holding several
            // matching powers loses all of them.
            for(int p = 0; p < allPlayers[i].specialPowerControl.specialPowers.Length; p ++)
            {
                SpecialPower sp = allPlayers[i].specialPowerControl.specialPowers[p];

                // Empty slots are skipped; powers of any other type are kept.
                if (sp != null)
                {
                    if (sp is SpecialBladesOfJustice || sp is SpecialOrbitalStrike || sp is SpecialWormHole || sp is SpecialSurge)
                    {
                        // The argument is passed as true; what it changes is decided inside
                        // Revoke.
                        sp.Revoke(true);
                    }
                }
            }
        }

        yield return null;
    }
}
