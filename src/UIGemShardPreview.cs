/*
 * Marks an object with one gem colour, which the shard preview controller uses as its lookup key.
 */
using UnityEngine;

public class UIGemShardPreview : MonoBehaviour
{
    public Gem.GemColour col;
}
