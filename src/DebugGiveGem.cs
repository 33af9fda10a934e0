/*
 * Inspector data only: a list of gem colour and amount pairs, plus a key.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugGiveGem : MonoBehaviour {

    [System.Serializable]
    public class GemAmount
    {
        public Gem.GemColour gemCol;
        public int amount;
    }

    public List<GemAmount> shardsToGive;
    public KeyCode giveGemsKey = KeyCode.Z;
}
