/*
 * Plays a death effect for a zombie. Awake records each skeleton rigidbody's local pose and hides
 * it. Activate puts swapMat on the mesh, hides the shadow and starts two routines. The first plays
 * a sound, plays LaserShot (or stops the animator), dissolves the mesh by raising _ClipThreshold
 * from 0 to 1 over disolveSpeed seconds, hides it and invokes the callback. The second shows the
 * skeleton, lets physics act on it, freezes it, shrinks it to nothing and finally deactivates this
 * GameObject. So the callback fires well before the skeleton sequence ends.
 */
using UnityEngine;
using System.Collections;
using System;
using DarkTonic.MasterAudio;

public class ZombieDeathFX : MonoBehaviour
{
	public Material swapMat;
	public Animator animator;
	public SkinnedMeshRenderer zombieMesh;
	public ParticleSystem particles;
	public GameObject shadow;
	[Tooltip("The speed of which the dissolve occursS")]
	public float disolveSpeed = 0.5f;

	public Rigidbody[] skeletonBodies;
	private SkeletonObjects[] skeletonObjects;

	void Awake()
	{
		// Activate depends on this array, so Awake must run first. The bones stay hidden until
		// ActivateSkeleton turns them on.
		skeletonObjects = new SkeletonObjects[skeletonBodies.Length];
		for (int idx = 0; idx < skeletonBodies.Length; idx++)
		{
			SkeletonObjects objData = new SkeletonObjects();
			objData.body = skeletonBodies[idx];
			objData.parent = skeletonBodies[idx].transform.parent;
			objData.localPos = skeletonBodies[idx].transform.localPosition;
			objData.localRot = skeletonBodies[idx].transform.localRotation;
			objData.localScale = skeletonBodies[idx].transform.localScale;

			objData.body.gameObject.SetActive(false);
			skeletonObjects[idx] = objData;
		}
	}

	public void Activate(Action callback)
	{
		zombieMesh.material = swapMat;
		if (shadow)
		{
			shadow.SetActive(false);
		}
		StartCoroutine(ActivateRoutine(callback));
	}

	private IEnumerator ActivateRoutine(Action callback)
	{
        MasterAudio.PlaySoundAndForget("ExplosiveGore");

        StartCoroutine(ActivateSkeleton());

        // HasState looks for the hashed state name on layer 0. When the state is absent, the
        // animator is disabled instead, so the mesh stays in its current pose while it dissolves.
        if (animator.HasState(0, Animator.StringToHash("LaserShot")))
		{
			animator.Play("LaserShot", 0, 0);
		}
		else
		{
			animator.enabled = false;
		}

		zombieMesh.enabled = true;

		float lerp = 0.0f;
		// disolveSpeed is a duration. With 0.5, speed is 2, so the dissolve takes about half a
		// second.
		float speed = 1 / disolveSpeed;

		particles.Play();

		while (lerp < 1.0f)
		{
			lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);

			swapMat.SetFloat("_ClipThreshold", lerp);
			yield return null;
		}

		zombieMesh.enabled = false;

		if (callback != null)
		{
			callback();
		}
	}

	private IEnumerator ActivateSkeleton()
	{
		for (int idx = 0; idx < skeletonObjects.Length; idx++)
		{
			skeletonObjects[idx].body.gameObject.SetActive(true);
			// The bones are kinematic while their recorded pose is restored, so physics does not
			// move them until they are released.
			skeletonObjects[idx].body.isKinematic = true;

			skeletonObjects[idx].body.transform.localPosition = skeletonObjects[idx].localPos;
			skeletonObjects[idx].body.transform.localRotation = skeletonObjects[idx].localRot;
			skeletonObjects[idx].body.transform.localScale = skeletonObjects[idx].localScale;
		}

		// The skeleton holds its pose for 0.25 s, then falls under physics for 7 s, then is frozen
		// again.
		yield return new WaitForSeconds(0.25f);
		for (int idx = 0; idx < skeletonObjects.Length; idx++)
		{
			skeletonObjects[idx].body.isKinematic = false;
		}
		yield return new WaitForSeconds(7f);
		for (int idx = 0; idx < skeletonObjects.Length; idx++)
		{
			skeletonObjects[idx].body.isKinematic = true;
		}

		//scale down
		float lerp = 0.0f;
		// The shrink takes 0.75 s.
		float speed = 1 / .75f;
		while (lerp < 1.0f)
		{
			lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);

			for (int idx = 0; idx < skeletonObjects.Length; idx++)
			{
				// Each step interpolates from the recorded scale, not the current one, so the
				// scale falls in a straight line to zero.
				skeletonObjects[idx].body.transform.localScale = Vector3.Lerp(skeletonObjects[idx].localScale, Vector3.zero, lerp);
			}

			yield return null;
		}

		//deactivate
		for (int idx = 0; idx < skeletonObjects.Length; idx++)
		{
			skeletonObjects[idx].body.gameObject.SetActive(false);
		}
		// Turning off the whole object ends the effect. The component does nothing more until the
		// object is turned on again.
		gameObject.SetActive(false);
	}

	public struct SkeletonObjects
	{
		public Rigidbody body;
		public Transform parent;
		public Vector3 localPos;
		public Quaternion localRot;
		public Vector3 localScale;
	}
}
