/*
 * Placement marker that passes each of the four state changes to its assigned ARPlacement grid,
 * which does the actual visual work.
 */
using UnityEngine;


public class GridPlacementMarker : PlacementMarker 
{
    public ARPlacement arPlacementGrid;

	public override void SetPlaced()
	{
        arPlacementGrid.SetPlaced();
	}

	public override void SetFloating()
	{
        arPlacementGrid.SetFloating();
    }

    public override void SetDespawned()
    {
        arPlacementGrid.SetDespawned();
    }

    public override void SetInvisible()
    {
        arPlacementGrid.SetInvisible();
    }
}
