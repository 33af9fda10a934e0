/*
 * Variant configured entirely in the inspector. ExecuteInEditMode lets Update reposition the
 * element in the editor as well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UILockToWorldTransformManual : MonoBehaviour
{
	public bool disabled;

	public Transform lockToThis;

	public Vector3 offset;

	public Camera uiCamera;

	public Camera mainCamera;

	public float zOffset;

	private void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawCube(base.transform.position, Vector3.one * 0.1f);
	}

	protected virtual void Update()
	{
		// Nothing moves while disabled or while either camera or the target is unset.
		if (!disabled && (mainCamera && uiCamera) && lockToThis)
		{
			Vector3 vector = mainCamera.WorldToViewportPoint(lockToThis.position);
			// zOffset replaces the viewport depth and sets the distance from the UI camera.
			vector.z = zOffset;
			base.transform.position = uiCamera.ViewportToWorldPoint(vector) + offset;
		}
	}

	public void Deactivate()
	{
		lockToThis = null;
	}
}
