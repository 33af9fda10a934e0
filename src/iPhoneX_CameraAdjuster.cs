using UnityEngine;

/// <summary>
/// On a display with a notch (iPhone X class) the cameras get a wider view so the grid stays inside
/// the safe zone. Called each time a hero waits for input, as camera framing resets the view.
/// </summary>
public class iPhoneX_CameraAdjuster : MonoBehaviour
{
	public Camera[] cameras;
	public float iPhoneXFieldOfView = 66f;

	public void ActivateCameraForiPhoneXIfNeeded()
	{
		if (!SessionSettings.instance || !SessionSettings.instance.appleiPhoneXDisplay)
		{
			return;
		}
		for (int i = 0; i < cameras.Length; i++)
		{
			if (cameras[i])
			{
				cameras[i].fieldOfView = iPhoneXFieldOfView;
			}
		}
	}
}
