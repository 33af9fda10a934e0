using UnityEngine;
using System.Collections;

/// <summary>
/// Class that handles playback of camera animations. Add to the camera.
/// </summary>
public class CameraAnimControl : MonoBehaviour
{
	/// <summary>
	/// Cached on first access; a destroyed camera compares equal to null, so the next access looks
	/// it up again.
	/// </summary>
	private static CameraAnimControl pInstance = null;
	/// <summary>
	/// The camera instance
	/// </summary>
	public static CameraAnimControl instance
	{
		get
		{
			if (pInstance == null)
			{
				pInstance = FindObjectOfType<CameraAnimControl>();
			}

			return pInstance;
		}
	}

	private Animator animator;
	private bool jitterCamera;
	private bool playLongShakes = false;
	private int longShakeCounter;
	private float longShakeTimer = 0;
	private Vector3 currentOffset;

	/// <summary>
	/// Offset range per axis per frame, in local units.
	/// </summary>
	private float minJitter = -.0035f;
	private float maxJitter = .0035f;

	private void Awake()
	{
		animator = GetComponent<Animator>();
		currentOffset = new Vector3();
		playLongShakes = false;
	}

	/// <summary>
	/// Starts the playback of the animation clip with the requested name
	/// </summary>
	public void ActivateAnimation(string animationName)
	{
		animator.Play(animationName, 0, 0.0f);
	}

	/// <summary>
	/// Starts the camera jitter effect
	/// </summary>
	public void StartJitter()
	{
		jitterCamera = true;
	}
	
	/// <summary>
	/// Stops the camera jitter effect
	/// </summary>
	public void EndJitter()
	{
		jitterCamera = false;
	}

	/// <summary>
	/// LateUpdate runs after the animator has written the pose, so the offset is added on top of
	/// the animation.
	/// </summary>
	private void LateUpdate()
	{
		if (jitterCamera)
		{
			currentOffset.Set(Random.Range(minJitter, maxJitter), Random.Range(minJitter, maxJitter), 0);
			// Offsets accumulate rather than being undone the next frame.
			transform.localPosition += currentOffset;
		}
	}

	public void PlayLongShakesDuringEnemyTurns(bool turnOn)
	{
		// Calling again starts another routine; older ones keep running until playLongShakes goes
		// false.
		playLongShakes = turnOn;
		ResetLongShakeTimer();

		StartCoroutine(PlayLongShakesDuringEnemyTurnsRoutine());
	}

	private IEnumerator PlayLongShakesDuringEnemyTurnsRoutine()
	{
		while (playLongShakes)
		{
			AnimatorStateInfo currentAnimInfo = animator.GetCurrentAnimatorStateInfo(0);
			bool isPlayingLongShake = currentAnimInfo.IsName("CameraShakeLongGentle");

			// Long shakes only play on enemy turns; any other turn cross-fades back to idle.
			if (MasterControl.instance.currCharacter is EnemyStateControl)
			{
				if (!isPlayingLongShake)
				{
					longShakeTimer -= Time.deltaTime;
					// The countdown only runs while no long shake is playing; a 4 to 7 second gap
					// follows each one.
					if (longShakeTimer <= 0)
					{
						animator.Play("CameraShakeLongGentle", 0, 0.0f);
					} 
				}
				else
				{
					ResetLongShakeTimer();
				}
			}
			else
			{
				//reset back to idle
				if (isPlayingLongShake && !animator.IsInTransition(0))
				{
					animator.CrossFade("CameraIdle", 0.5f, 0);
				}

				ResetLongShakeTimer();
			}

			yield return null;
		}
	}

	private void ResetLongShakeTimer()
	{
		// Integer overload of Random.Range: returns 4, 5 or 6 seconds, never 7.
		longShakeTimer = Random.Range(4,7);
	}
}
