/*
 * Draws a turret laser beam that sweeps from the turret's starting pose to the pose aligned with
 * its parent, then hides the beam and sets the inherited isComplete flag. Activate starts the
 * Sequence coroutine, which resets the rotation and the beam at the start of every run. Sequence
 * calls UpdateLine each frame so the beam stops at the first physics collider. The rotation saved
 * in Awake is the pose every run returns to.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

public class TurretLaserElement : Target
{
	// EaseHelper
	public EaseHelper.EaseType easeType = EaseHelper.EaseType.easeInOutElastic;

	// General
	public LineRenderer laserRender;
	public float initialDelay = 0.2f;
	public float time = 2f;

	// Internals
	private Quaternion startRotation;

	/// <summary>
	/// Collapses both beam points onto the turret and hides the line. World space is needed because
	/// UpdateLine writes raycast hit points directly.
	/// </summary>
	private void Awake()
	{
		laserRender.SetPosition (0, transform.position);
		laserRender.SetPosition (1, transform.position);

        laserRender.enabled = false;
        laserRender.useWorldSpace = true;

		startRotation = transform.localRotation;
	}

	public override void Activate ()
	{
		base.Activate ();

		// NOTE: We are going to try and keep this as stateless as possible, so we are going to 
		// reset everything we need in the routine start
		StartCoroutine (Sequence ());
	}

	private IEnumerator Sequence ()
	{
		yield return new WaitForSeconds (initialDelay);

        // Splits time into a 20% hold, a 60% sweep and a 20% hold. With time 2 that is 0.4 s, 1.2
        // s and 0.4 s.
        float timeToWaitXSeconds_PreStartingToMove = time * 0.2f;
        float lerpTimeForCompleteAnimation = time * 0.6f;
        float timeToWaitPost = time * 0.2f;

        float maxRayDistance = 10f;

        laserRender.enabled = true;
        laserRender.SetPosition (0, transform.position);
        transform.localRotation = startRotation;

        UpdateLine (maxRayDistance);

		float lerp = 0f;
		// With time 0 this becomes infinity, and Clamp01 then ends the sweep on the first frame.
		float lerpSpeed = 1f / lerpTimeForCompleteAnimation;

        yield return new WaitForSeconds(timeToWaitXSeconds_PreStartingToMove);

		while (lerp < 1f) {
			lerp = Mathf.Clamp01 (lerp + Time.deltaTime * lerpSpeed);
			transform.localRotation = Quaternion.Slerp (startRotation, Quaternion.identity, lerp);

            UpdateLine (maxRayDistance);

			yield return null;
		}

        yield return new WaitForSeconds(timeToWaitPost);

        laserRender.enabled = false;
		isComplete = true;
	}

    private void UpdateLine(float maxRayDistance)
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.forward, out hit, maxRayDistance))
        {
            laserRender.SetPosition(1, hit.point);
        }
        else
        {
            laserRender.SetPosition(1, transform.position + transform.forward * maxRayDistance);
        }
    }
}
