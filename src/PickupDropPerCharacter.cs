/*
 * Per-character drop settings: a weight for each pickup type, the range of how many pickups spawn,
 * and how far from the player they may land.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PickupDropPerCharacter
{
    public CharacterType characterType;
    public int CoinWeight = 5;
    public int CoinMedWeight;
    public int CoinLargeWeight;
    public int EvidenceWeight;
    public int GemWeight;

    public int pickupsSpawnMin = 1;
    public int pickupsSpawnMax = 3;

    /// <summary>
    /// The amount of tiles away from the player that the pickup can spawn
    /// </summary>
    public int gridDistanceAllowed = 1;

    internal List<PickupControl.PickupType> pickupProbs;
    internal int pickupProbIndex = 0;
    /// <summary>
    /// Cycles through pickupProbs, reshuffling each time it wraps. The index advances before
    /// reading, so with three entries and index 0 the calls return entries 1 and 2, then shuffle
    /// and return the new entry 0. A null or empty list yields Coin, and a single entry is returned
    /// without advancing.
    /// </summary>
    public PickupControl.PickupType GetNextRandom()
    {
        if (pickupProbs == null || pickupProbs.Count == 0)
        {
            return PickupControl.PickupType.Coin;
        }

        if(pickupProbs.Count == 1)
        {
            return pickupProbs[0];
        }

        pickupProbIndex++;
        if (pickupProbIndex >= pickupProbs.Count)
        {
            Utilities.ShuffleList(pickupProbs);
            pickupProbIndex = 0;
        }

        return pickupProbs[pickupProbIndex];
    }

}
