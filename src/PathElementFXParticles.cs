/*
 * Plays a path element's particle system in bursts while overcharge is on. Awake stops the system,
 * and each activation starts a coroutine that plays one full cycle, waits a random 0.2 to 1.5
 * seconds, and repeats while the flag stays set. DeactivateOvercharge clears the flag and stops
 * the system.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PathElementFXParticles : PathElementFX
{
    ParticleSystem m_ParticleSystem;

    protected override void Awake()
    {
        base.Awake();

        m_ParticleSystem = GetComponent<ParticleSystem>();

        m_ParticleSystem.Stop();
    }

    public override void ActivateOvercharge(Color lineColor)
    {
        base.ActivateOvercharge(lineColor);

        if(overchargeActive)
        {
            return;
        }

        overchargeActive = true;

        StartCoroutine(PlayParticles());

    }

    public override void DeactivateOvercharge()
    {
        if (!overchargeActive)
        {
            return;
        }
        overchargeActive = false;

        m_ParticleSystem.Stop();
    }

    IEnumerator PlayParticles()
    {
        while(overchargeActive)
        {
            m_ParticleSystem.Play();
            // The coroutine waits here until the system stops playing, so a new burst never starts
            // over an earlier one.
            while(m_ParticleSystem.isPlaying)
            {
                yield return null;
            }

            float timer = Random.Range(.2f, 1.5f);
            while(timer > 0)
            {
                timer -= Time.deltaTime;
                yield return null;
            }

            // Once the flag is cleared, the loop ends at the next check, after the random pause.
            yield return null;
        }
    }
}
