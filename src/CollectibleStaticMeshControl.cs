using UnityEngine;

/// <summary>
/// The one mesh of the level render that draws every collectible tile, addressed by column and row.
/// Headless it draws nothing; it keeps only the shadow setting that a render swap carries over.
/// </summary>
public class CollectibleStaticMeshControl : MonoBehaviour
{
	public bool shadowsAreLight;

	public void SpawnCollectible(int col, int row, CollectibleType type)
	{
	}

	public void PickupCollectible(int col, int row)
	{
	}

	public void PickupSelected(int col, int row, bool selected)
	{
	}

	// Light or dark drop shadows under the tiles, kept across a render swap.
	public void ResetShadows(bool light)
	{
		shadowsAreLight = light;
	}
}
