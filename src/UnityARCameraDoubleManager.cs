using UnityEngine;

/// <summary>
/// AR cameras: the device camera that tracks the room and the target camera that draws the game
/// world over it. Placing the board moves the game world onto the placed marker. AR is not
/// supported headless: plane detection, a device service, is not rebuilt.
/// </summary>
public class UnityARCameraDoubleManager : MonoBehaviour
{
	public Camera targetCamera;
	public Transform gameWorld;

	public void ShowTargetCamera(bool show)
	{
		if (targetCamera)
		{
			targetCamera.enabled = show;
		}
	}

	public void EnablePlaneDetection(bool enable)
	{
	}

	public void AlignTargetToPlacedObject(Transform placed)
	{
		if (gameWorld)
		{
			gameWorld.position = placed.position;
			gameWorld.rotation = placed.rotation;
		}
	}
}
