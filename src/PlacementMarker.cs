/*
 * Base for markers that the box placer switches among four display states.
 */
using UnityEngine;


public abstract class PlacementMarker : MonoBehaviour 
{
	public abstract void SetPlaced ();
	public abstract void SetFloating (); // Normal
	public abstract void SetDespawned ();
	public abstract void SetInvisible ();
}
