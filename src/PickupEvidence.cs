/*
 * Evidence pickup: its height is measured from the renderer's world bounds, it turns to face the
 * main camera on the horizontal plane when spawned, and its visual root spins each frame while it
 * stays active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;
using DarkTonic.MasterAudio;

/* PickupEvidence
 * 
 * Is a cube that rotates around.
 * 
 */

public class PickupEvidence : Pickup {

	// Inspector
	public Renderer evidenceRenderer;
	public Vector3 rotationOffset;
	public Vector3 rotationSpeed;

	// Properties
	private float height;
	
	
	protected override void Awake () {
		// Renderer.bounds is a world-space box, so this height reflects the current scale and
		// rotation.
		height = evidenceRenderer.bounds.size.y;
		base.Awake();
	}

	public override float PickupHeight () {
		return height;
	}

	
	public override void Spawn (FieldElement fieldElement, Vector3 fromPosition, float delay = 0f, bool doFX = true) {
		// Height is re-measured before base.Spawn so a reused pooled instance reports its current
		// size.
		height = evidenceRenderer.bounds.size.y;
		FaceCamera();
		base.Spawn(fieldElement, fromPosition, delay, doFX);
		StartCoroutine(RotateMe());
	}
	
	
	/// <summary>
	/// Spins renderRoot rather than the object itself, so the camera-facing yaw set in FaceCamera
	/// is kept.
	/// </summary>
	private IEnumerator RotateMe () {
		while (isActive) {
			renderRoot.Rotate(rotationSpeed * Time.deltaTime);
			yield return null;
		}
	}
	
	
	private void FaceCamera () {
		// Only the yaw toward the camera is kept; pitch and roll are zeroed before the inspector
		// offset is added.
		Vector3 eulerAngles = Quaternion.LookRotation(transform.position - Camera.main.transform.position).eulerAngles;
		eulerAngles.x = 0;
		eulerAngles.z = 0;
		eulerAngles += rotationOffset;
		transform.rotation = Quaternion.Euler(eulerAngles);		
	}
}
