/*
 * Cycles a Light's colour through a gradient every lightFlickerTime seconds, either replacing the
 * colour or tinting the light's first-seen colour.
 */
using UnityEngine;
using System.Collections;

public class FlickerLight : MonoBehaviour
{
    public Gradient lightFlicker;
    public float lightFlickerTime;
    private Light m_Light;
    public enum Behaviour { Replace, Multiply }
    public Behaviour behaviour;
    private Color baseColor;

    [Range(0f,1f)]
    public float startTime;

    void OnEnable()
    {
        // The light and its base colour are cached only on the first enable, so later enables
        // reuse the original colour.
        if (m_Light == null)
        {
            m_Light = GetComponent<Light>();

            if(m_Light)
            {
                baseColor = m_Light.color;
            }
        }

        if(m_Light)
        {
            // Nothing starts on objects without a Light.
            StartCoroutine(FlickerLightRoutine());
        }
    }

    IEnumerator FlickerLightRoutine()
    {
        float lerp = startTime;
        float speed = 1f / lightFlickerTime;

        // Disabling only the component does not stop its coroutines, so the loop checks enabled to
        // end itself.
        while (enabled)
        {
            lerp = Mathf.Repeat(lerp + Time.deltaTime * speed, 1f);

            if (behaviour == Behaviour.Replace)
            {
                m_Light.color = lightFlicker.Evaluate(lerp);
            }
            else
            {
                m_Light.color = baseColor * lightFlicker.Evaluate(lerp);
            }
            yield return null;
        }
    }
}
