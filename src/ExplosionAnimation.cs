/*
 * Each frame, cycles three colour channel weights around a sine wave with period loopduration and
 * writes them to this renderer's "_ChannelFactor" vector.
 */
using UnityEngine;

public class ExplosionAnimation : MonoBehaviour
{
    public float loopduration;
    private Renderer rend;

    void Awake()
    {
        rend = GetComponent<Renderer>();
    }

    void Update()
    {
        float rFactor = Mathf.Sin((Time.time / loopduration) * Mathf.PI * 2) * 0.5f + 0.25f;
        float gFactor = Mathf.Sin(((Time.time / loopduration) + 0.33333334f) * Mathf.PI * 2) * 0.5f + 0.25f;
        float bFactor = Mathf.Sin(((Time.time / loopduration) + 0.6666667f) * Mathf.PI * 2) * 0.5f + 0.25f;

        // The three sines are a third of a cycle apart and cancel, so the sum is always 0.75 and
        // this factor is 4/3; at time 0 the weights are about 0.33, 0.91 and -0.24.
        float normFactor = 1f / (rFactor + gFactor + bFactor);

        rFactor *= normFactor;
        gFactor *= normFactor;
        bFactor *= normFactor;

        rend.material.SetVector("_ChannelFactor", new Vector4(rFactor, gFactor, bFactor, 0f));
    }
}
