/*
 * Test marker cube that swaps between floating and placed materials; the despawned and invisible
 * states both just deactivate the object, so they look the same.
 */
using UnityEngine;


public class TestCubePlacementMarker : PlacementMarker 
{
	public Material floatMaterial;
	public Material placedMaterial;
	public MeshRenderer cubeRenderer;

	public override void SetPlaced()
	{
		gameObject.SetActive(true);
		cubeRenderer.material = placedMaterial;
	}

	public override void SetFloating()
	{
		gameObject.SetActive(true);
		cubeRenderer.material = floatMaterial;
	}

    public override void SetDespawned()
    {
        gameObject.SetActive(false);
    }

    public override void SetInvisible()
    {
        gameObject.SetActive(false);
    }
}
