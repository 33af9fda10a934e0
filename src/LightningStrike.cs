/*
 * Flashes a Light at random intervals while the object is active, colouring it from a gradient and
 * playing a thunder sound on each strike.
 */
using UnityEngine;
using System.Collections;

public class LightningStrike : MonoBehaviour 
{
    public float lightningFlashSpeed = 1f;
    public float frequencyMin;
    public float frequencyMax;
    public Gradient flashGradient;
    public string thunderSFX = "Lightning_Levelrender";
    private Light m_light;

	void Awake()
    {
        m_light = GetComponent<Light>();

        if (m_light)
        {
            // The light stays off between strikes.
            m_light.enabled = false;
            StartCoroutine(Flash());
        }
	}

    private IEnumerator Flash()
    {
        while (gameObject.activeInHierarchy)
        {
            yield return new WaitForSeconds(Random.Range(frequencyMin, frequencyMax));

            m_light.enabled = true;
            m_light.color = flashGradient.Evaluate(0f);

            if (!string.IsNullOrEmpty(thunderSFX))
            {
                // Nothing is played when thunderSFX is empty.
                DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget(thunderSFX, 1f, null, Random.Range(0f, 1.5f));
            }

            float lerp = 0f;
            // The field acts as a duration: a value of 0.5 gives a speed of 2, so the gradient
            // runs through in half a second.
            float speed = 1f / lightningFlashSpeed;

            while (lerp < 1f)
            {
                lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);
                m_light.color = flashGradient.Evaluate(lerp);
                yield return null;
            }

            m_light.enabled = false;
        }
    }
}
