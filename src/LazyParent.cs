/*
 * Makes this object follow parent's motion without joining its hierarchy. A helper object starts
 * at this object's world pose and is parented to parent. At the end of every frame, the helper's
 * world position and rotation are copied back here.
 */
using System.Collections;
using UnityEngine;

public class LazyParent : MonoBehaviour
{
	public Transform parent;

	private Transform helper;

	/// <summary>
	/// Cached once so the yield in the loop reuses a single instance each frame.
	/// </summary>
	private WaitForEndOfFrame waitForEndOfFrame;

	private void Awake()
	{
		waitForEndOfFrame = new WaitForEndOfFrame();
		StartCoroutine(LazyParentRoutine());
	}

	private IEnumerator LazyParentRoutine()
	{
		GameObject gameObject = new GameObject();
		gameObject.name = "TransformParentHelper";
		helper = gameObject.transform;
		helper.position = base.transform.position;
		helper.rotation = base.transform.rotation;
		helper.parent = parent;
		while (true)
		{
			yield return waitForEndOfFrame;
			base.transform.position = helper.position;
			base.transform.rotation = helper.rotation;
		}
	}
}
