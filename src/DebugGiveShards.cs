/*
 * GiveShards adds a fixed number of shards for each gem colour, from eight white down to one
 * black, then saves.
 */
using UnityEngine;

public class DebugGiveShards : MonoBehaviour
{
    public KeyCode giveShardsKey = KeyCode.S;

    void GiveShards()
    {
        SaveControl.instance.AddGemShards(Gem.GemColour.White, 8, false);
        SaveControl.instance.AddGemShards(Gem.GemColour.Red, 7, false);
        SaveControl.instance.AddGemShards(Gem.GemColour.Yellow, 6, false);
        SaveControl.instance.AddGemShards(Gem.GemColour.Blue, 5, false);
        SaveControl.instance.AddGemShards(Gem.GemColour.Green, 4, false);
        SaveControl.instance.AddGemShards(Gem.GemColour.Orange, 3, false);
        SaveControl.instance.AddGemShards(Gem.GemColour.Purple, 2, false);
        SaveControl.instance.AddGemShards(Gem.GemColour.Black, 1, false);

        // Called after all eight additions, so one save covers the whole batch.
        SaveControl.instance.Save();
    }
}
