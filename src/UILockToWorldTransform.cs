/*
 * Keeps a UI element over a world transform by projecting the target into the main camera's
 * viewport and mapping that point back through the UI camera. The depth comes from UIMaster's root
 * transform. Update does nothing until Init sets the target and cameras. Deactivate or FixInPlace
 * stops the following.
 */
using UnityEngine;

public class UILockToWorldTransform : MonoBehaviour
{
	public Vector3 offset;

	private Vector3 p_Offset;

	private Camera uiCamera;

	private Camera mainCamera;

	protected Transform lockToThis;

	private Vector3 worldPositionVector;

	private bool rendersActive;

	private bool fixedInPlace;

	private Vector3 cachedPosition;

	private void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawCube(base.transform.position, Vector3.one * 0.1f);
	}

	public void Init(Transform lockToThis, Vector3 setOffset)
	{
		p_Offset = setOffset;
		this.lockToThis = lockToThis;
		uiCamera = UIMaster.instance.uiCamera;
		mainCamera = Camera.main;
		worldPositionVector = default(Vector3);
		// The root's local z becomes the distance in front of the UI camera for
		// ViewportToWorldPoint.
		worldPositionVector.z = UIMaster.instance.rootTransform.localPosition.z;
		fixedInPlace = false;
	}

	public virtual void Init(Transform lockToThis)
	{
		// The inspector offset is copied at Init, so later edits to it do not apply.
		Init(lockToThis, offset);
	}

	protected virtual void Update()
	{
		if (!lockToThis || fixedInPlace)
		{
			return;
		}
		Vector3 vector = mainCamera.WorldToViewportPoint(lockToThis.position);
		worldPositionVector.x = vector.x;
		worldPositionVector.y = vector.y;
		Vector3 newPosition = uiCamera.ViewportToWorldPoint(worldPositionVector);
		// The element moves only when the projected x or y differs from the last applied point.
		// The offset is added after caching, so the comparison uses the raw point.
		if (!CompareNewPosition(newPosition))
		{
			cachedPosition = newPosition;
			base.transform.position = newPosition + p_Offset;
		}
	}

	public void FixInPlace()
	{
		fixedInPlace = true;
	}

	private bool CompareNewPosition(Vector3 newPosition)
	{
		// This is an exact float comparison, and z is ignored.
		return newPosition.x == cachedPosition.x && newPosition.y == cachedPosition.y;
	}

	public void Deactivate()
	{
		lockToThis = null;
	}
}
