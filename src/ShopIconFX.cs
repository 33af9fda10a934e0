/*
 * Hides and reveals a shop icon. Awake caches the child Graphics and the first child
 * ParticleSystem. SetupForReveal hides the graphics, and RevealButton shows them again, enables
 * the particle renderer and plays the particles.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopIconFX : MonoBehaviour
{
    Graphic[] graphics;
    ParticleSystem m_particleSystem;

    void Awake()
    {
        // Only children that are active at Awake are cached, since this overload skips inactive
        // ones.
        graphics = GetComponentsInChildren<Graphic>();
        m_particleSystem = GetComponentInChildren<ParticleSystem>();
    }

    public void SetRendersEnabled(bool isEnabled)
    {
        for (int i = 0; i < graphics.Length; i++)
        {
            graphics[i].enabled = isEnabled;
        }
    }

    public void SetupForReveal()
    {
        SetRendersEnabled(false);
    }

    public void RevealButton()
    {
        SetRendersEnabled(true);
        // A ParticleSystem is needed among the children, with a Renderer on the same object.
        m_particleSystem.GetComponent<Renderer>().enabled = true;
        m_particleSystem.Play();
    }
}
