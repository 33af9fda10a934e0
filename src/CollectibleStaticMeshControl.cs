using System.Collections.Generic;
using UnityEngine;

// The one mesh of the level render that draws every collectible tile, addressed by column and row.
// Headless it keeps what each cell shows (type, shown, selected) instead of drawing it.
public class CollectibleStaticMeshControl : MonoBehaviour
{
	public bool shadowsAreLight;

	struct Cell
	{
		public CollectibleType type;
		public bool shown;
		public bool selected;
	}

	readonly Dictionary<int, Cell> cells = new Dictionary<int, Cell>();

	static int Key(int col, int row)
	{
		return (col << 16) | (row & 0xFFFF);
	}

	Cell Get(int col, int row)
	{
		Cell cell;
		cells.TryGetValue(Key(col, row), out cell);
		return cell;
	}

	public void SpawnCollectible(int col, int row, CollectibleType type)
	{
		Cell cell = new Cell();
		cell.type = type;
		cell.shown = true;
		cells[Key(col, row)] = cell;
	}

	public void PickupCollectible(int col, int row)
	{
		Cell cell = Get(col, row);
		cell.shown = false;
		cell.selected = false;
		cells[Key(col, row)] = cell;
	}

	public void PickupSelected(int col, int row, bool selected)
	{
		Cell cell = Get(col, row);
		cell.selected = selected;
		cells[Key(col, row)] = cell;
	}

	// Light or dark drop shadows under the tiles, kept across a render swap.
	public void ResetShadows(bool light)
	{
		shadowsAreLight = light;
	}
}
