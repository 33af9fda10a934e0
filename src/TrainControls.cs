/*
 * Barrier that switches to danger effects by moving the listed objects onto the "Default" layer
 * and swapping the normal particle object for the danger one.
 */
using UnityEngine;

public class TrainControls:DestructibleBarrier
{
	public GameObject[] changeTheseToDefaultLayer;
	public GameObject particleRendererNormal;
	public GameObject particleRendererDanger;
	
	public void SetupDangerFX()
	{
		for(int i = 0; i < changeTheseToDefaultLayer.Length; i++)
		{
			changeTheseToDefaultLayer[i].layer = LayerMask.NameToLayer("Default");
		}
		
		particleRendererNormal.SetActive(false);
		particleRendererDanger.SetActive(true);
	}
}
