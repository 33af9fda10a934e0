using UnityEngine;

/// <summary>
/// Sits beside a model's Animator: leans the body into turns while the model walks a root-motion
/// path (Character.OnAnimatorMove) and holds the stunned pose, through two animator floats.
/// </summary>
public class IKControl : MonoBehaviour
{
	public string leanParameter = "Lean";
	public string stunnedParameter = "Stunned";
	// Turn rate, in degrees per second, that gives a full lean (1 or -1).
	public float turnRateForFullLean = 180f;
	// How fast the lean and the stunned pose follow their targets, per second.
	public float blendSpeed = 6f;

	public float leanWeight { get; private set; }
	public float stunnedWeight { get; private set; }
	public bool isStunned { get; private set; }

	Animator animator;
	Vector3 lastForward;
	Vector3 lastPosition;
	float lastLeanTime = -1f;

	void Awake()
	{
		animator = GetComponent<Animator>();
	}

	public void SetLeanWeight(Vector3 forwardDirection, Vector3 position)
	{
		forwardDirection.y = 0f;
		float dt = Time.deltaTime;
		float targetLean = 0f;
		// A new walk (or a pause between calls) starts upright rather than from a stale heading.
		bool continuing = lastLeanTime >= 0f && Time.time - lastLeanTime <= 0.25f;
		if (continuing && dt > 0f && forwardDirection.sqrMagnitude > 0f && lastForward.sqrMagnitude > 0f && (position - lastPosition).sqrMagnitude > 0f) {
			float turnRate = Vector3.SignedAngle(lastForward, forwardDirection, Vector3.up) / dt;
			targetLean = Mathf.Clamp(turnRate / turnRateForFullLean, -1f, 1f);
		}
		leanWeight = Mathf.MoveTowards(leanWeight, targetLean, dt * blendSpeed);
		lastForward = forwardDirection;
		lastPosition = position;
		lastLeanTime = Time.time;
		if (animator) {
			animator.SetFloat(leanParameter, leanWeight);
		}
	}

	public void SetStunned(bool stunned)
	{
		if (isStunned == stunned) {
			return;
		}
		isStunned = stunned;
		if (!isActiveAndEnabled) {
			stunnedWeight = stunned ? 1f : 0f;
			if (animator) {
				animator.SetFloat(stunnedParameter, stunnedWeight);
			}
		}
	}

	void Update()
	{
		float target = isStunned ? 1f : 0f;
		if (stunnedWeight != target) {
			stunnedWeight = Mathf.MoveTowards(stunnedWeight, target, Time.deltaTime * blendSpeed);
			if (animator) {
				animator.SetFloat(stunnedParameter, stunnedWeight);
			}
		}
	}
}
