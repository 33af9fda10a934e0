using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One shard colour on the end-of-mission reward panel, with the number of shards of that colour picked up.
/// </summary>
public class ShardRewardedIcon : MonoBehaviour
{
	public Gem.GemColour col;
	public Text amountLabel;

	public void SetAmount(int amount)
	{
		amountLabel.text = amount.ToString();
	}
}
