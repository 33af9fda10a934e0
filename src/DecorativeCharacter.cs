using System.Collections;
using UnityEngine;

/// <summary>
/// A character model placed in a level for show (walk-ons, cutscenes): no controller and no turns.
/// It walks forward at walkSpeed while walking, or along a waypoint path, and scales in and out.
/// </summary>
public class DecorativeCharacter : Character
{
	// Units per second while walking.
	public float walkSpeed = 1.5f;
	// Seconds of ScaleUp and ScaleDownRoutine.
	public float scaleTime = 0.25f;

	public bool isWalking { get; private set; }

	Transform scaleTarget {
		get {
			return scaleNode ? scaleNode : transform;
		}
	}

	void Awake()
	{
		scaleNodeDefaultScale = scaleTarget.localScale;
	}

	void Update()
	{
		// The walk itself moves the character; the animation only shows it.
		if (isWalking) {
			transform.position += transform.forward * walkSpeed * Time.deltaTime;
		}
	}

	public void Walk()
	{
		isWalking = true;
		if (animator) {
			animator.SetBool("Walk", true);
			animator.CrossFade("Walk", 0.1f);
		}
	}

	public void Idle()
	{
		isWalking = false;
		if (animator) {
			animator.SetBool("Walk", false);
			animator.CrossFade("Idle", 0.1f);
		}
	}

	/// <summary>
	/// Walks through the path's waypoints in order playing movementAnimName, then plays
	/// completeAnimName. With snapToStart it starts on the first waypoint.
	/// </summary>
	public IEnumerator WalkAlongWaypoint(WayPointPath waypointPath, string movementAnimName, string completeAnimName, bool snapToStart = false)
	{
		isWalking = false;
		if (animator) {
			animator.CrossFade(movementAnimName, 0.05f);
		}
		int index = 0;
		if (snapToStart && waypointPath.waypoints.Length > 0) {
			transform.position = waypointPath.waypoints[0].position;
			index = 1;
		}
		float speed = Mathf.Max(0.01f, walkSpeed);
		for (; index < waypointPath.waypoints.Length; index++) {
			yield return Player.MoveToPoint(transform, waypointPath.waypoints[index].position, speed, ROTATION_SPEED_MAX);
		}
		if (animator) {
			animator.CrossFade(completeAnimName, 0.05f);
		}
	}

	public void ScaleUp()
	{
		scaleTarget.localScale = Vector3.one * 0.001f;
		StartCoroutine(ScaleRoutine(scaleNodeDefaultScale));
	}

	public IEnumerator ScaleDownRoutine()
	{
		yield return StartCoroutine(ScaleRoutine(Vector3.one * 0.001f));
	}

	IEnumerator ScaleRoutine(Vector3 endScale)
	{
		Transform target = scaleTarget;
		Vector3 startScale = target.localScale;
		float speed = scaleTime > 0f ? 1f / scaleTime : float.MaxValue;
		float lerp = 0f;
		while (lerp < 1f) {
			lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);
			target.localScale = Vector3.Lerp(startScale, endScale, lerp);
			yield return null;
		}
	}
}
