/*
 * Shows one icon for each gem colour that has a positive amount in a list of GemSpawn entries.
 * Init maps each UIGemShardPreview child, including inactive ones, from its colour to its object.
 * ShowShards rebuilds that map, hides every icon and then enables the available colours, or
 * deactivates the whole panel through Clear when none qualify.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIGemShardPreviewController : MonoBehaviour {
    Dictionary<Gem.GemColour, GameObject> shardIcons;


    void Awake () {
        Init ();
    }

    void Init () {
        shardIcons = new Dictionary<Gem.GemColour, GameObject> ();

        var previews = GetComponentsInChildren<UIGemShardPreview> (true);

        for (int i = 0; i < previews.Length; i++) {
            // If two children share a colour, the later one found overwrites the earlier entry.
            shardIcons[previews[i].col] = previews[i].gameObject;
        }
    }

    /// <summary>
    /// Loads shard previews based on a provided collection of GemSpawns
    /// </summary>
    /// <param name="availableShards">List of available shards.</param>
    /// <returns><c>true</c>, if available shards was > 0, <c>false</c> otherwise.</returns>
    public bool ShowShards (List<GemSpawn> availableShards) {
        Init ();

        var col = new List<Gem.GemColour> ();



        if (availableShards != null) {
            foreach (var s in availableShards) {
                if (s.amount > 0) {
                    col.Add (s.colour);
                }
            }
        }

        // For example, amounts of Red 2 and Blue 0 leave only Red in the list, so the panel shows
        // just the Red icon.
        if (col.Count > 0) {
            gameObject.SetActive (true);
            foreach (var shard in shardIcons) {
                shard.Value.SetActive (false);
            }
            for (int i = 0; i < col.Count; i++) {
                // Each available colour needs a matching child, because the dictionary indexer
                // throws for a key it does not hold.
                shardIcons[col[i]].SetActive (true);
            }

            return true;
        } else {
            Clear ();
        }
        return false;
    }

    public void Clear () {
        gameObject.SetActive (false);
    }
}
