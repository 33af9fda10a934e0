/*
 * Removes particles that travel farther than a given distance from the emitter. Activate starts a
 * coroutine that, from the next frame, reads the live particles each frame, marks the ones too far
 * away with a negative remaining lifetime and zero velocity, and writes them back. It runs until
 * Deactivate clears the flag or the system stops playing. Calling Activate again starts a second
 * coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class StopParticlesAfterDistance : MonoBehaviour
{
    ParticleSystem m_particleSystem;
    Transform m_Transform;
    bool isActivated;
    ParticleSystem.Particle[] particles;

    void Awake()
    {
        m_particleSystem = GetComponent<ParticleSystem>();
        m_Transform = GetComponent<Transform>();
        // The buffer is sized once from the main module's maxParticles; GetParticles fills at most
        // this many entries.
        particles = new ParticleSystem.Particle[m_particleSystem.main.maxParticles];
    
    }

    public void Activate(float distance)
    {
        isActivated = true;
        StartCoroutine(StopParticles(distance));
    }

    public void Deactivate()
    {
        isActivated = false;
    }

    IEnumerator StopParticles(float distance)
    {
        // Squared distances avoid a square root per particle. For example, distance 3 gives 9, so
        // a particle at (2,2,2), with squared length 12, is removed.
        float distanceSQR = distance * distance;

        // The first check happens one frame after Activate.
        yield return null;

        while(isActivated && m_particleSystem.isPlaying == true)
        {
            int activeParticles = 0;
            Vector3 sourcePosition = m_Transform.position;
            
            int count = m_particleSystem.GetParticles(particles);

            for (int index = 0; index < count; index++)
            {
                float distToPoint = 0;
                // In World space the emitter's position is subtracted. In every other simulation
                // space the position is taken as relative to the emitter, so its length alone is
                // used.
                if (m_particleSystem.main.simulationSpace == ParticleSystemSimulationSpace.World)
                {
                    distToPoint = (particles[index].position - sourcePosition).sqrMagnitude;
                }
                else
                {
                    distToPoint = (particles[index].position).sqrMagnitude;
                }

                if (distToPoint > distanceSQR)
                {
                    particles[index].remainingLifetime = -1;
                    particles[index].velocity = Vector3.zero;
                }
                else
                {
                    if((particles[index].remainingLifetime > 0))
                    {
                        activeParticles++;
                    }
                }
            }

            // All entries read this frame are written back; killed particles are dropped
            // through their negative lifetime.
            m_particleSystem.SetParticles(particles, count);

            yield return null;
        }
    }
}
