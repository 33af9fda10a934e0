/*
 * Keeps a bridge pillar lowered from Awake, and lets a caller run Raise as a coroutine to ease it
 * back to its authored position.
 */
using UnityEngine;
using System.Collections;

public class JusticeInteriorBridgeTile : MonoBehaviour 
{
    public float interval = 1f;
    public float delay = 1f;
    public float loweredHeight;
    public EaseHelper.EaseType easeType;

    public Transform pillar;
    private Vector3 defaultPosition;
    private Vector3 loweredPosition;

    public TriggerStandard activateFX;

	void Awake () 
    {
        defaultPosition = pillar.localPosition;
        loweredPosition = defaultPosition;
        // The lowered point keeps the authored X and Z and changes only the local height.
        loweredPosition.y = loweredHeight;

        pillar.localPosition = loweredPosition;
	}
	
	/// <summary>
	/// Has to be started as a coroutine; it plays the effect, waits delay seconds, then moves the
	/// pillar over interval seconds using the eased fraction from EaseHelper.
	/// </summary>
	public IEnumerator Raise()
    {
        if (pillar)
        {
            if (activateFX)
            {
                activateFX.Activate();
            }

            yield return new WaitForSeconds(delay);

            float timer = 0f;
            float speed = 1f / interval;

            while (timer < 1f)
            {
                timer = Mathf.Clamp01(timer + Time.deltaTime * speed);

                float easeLerp = EaseHelper.GetTweenValue(0f, 1f, timer, easeType, false);

                pillar.localPosition = Vector3.Lerp(loweredPosition, defaultPosition, easeLerp);

                yield return null;
            }
        }
    }
}
