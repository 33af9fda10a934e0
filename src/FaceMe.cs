/*
 * Turns this object so its forward axis points along the line from the main camera to the object.
 * With yAxisOnly set, only the heading changes. The rotation is worked out again only when the
 * camera-to-object offset changes, or on every frame in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FaceMe : MonoBehaviour
{
	public bool yAxisOnly = true;
	public Vector3 rotationOffset;

	Vector3 cachedPosition;
	Transform cameraMainTransform;

	void Start()
	{
		cachedPosition = Vector3.zero;
		cameraMainTransform = Camera.main.transform;
	}

	void Update()
	{
		Vector3 direction = transform.position - cameraMainTransform.position;
		if (!ComparePosition(direction) || !Application.isPlaying)
		{
			// cachedPosition stores the offset vector, not a position. It starts at zero, so the
			// first frame always rotates unless the object sits exactly on the camera.
			cachedPosition = direction;
			Vector3 eulerRotation = Quaternion.LookRotation(direction).eulerAngles;
			if (yAxisOnly)
			{
			    eulerRotation.x = 0;
			    eulerRotation.z = 0;
			}

			eulerRotation += rotationOffset;
			transform.rotation = Quaternion.Euler(eulerRotation);
		}
	}

	private bool ComparePosition(Vector3 newPosition)
	{
		return (newPosition.x == cachedPosition.x && newPosition.y == cachedPosition.y && newPosition.z == cachedPosition.z);
	}
}
