/*
 * Plays this object's particle system when activated and tracks when the effect has finished.
 * Awake and OnEnable turn off play-on-awake and stop the system, so it only starts through
 * Activate. A non-looping system completes on its own once it stops and its particles die. A
 * looping one keeps emitting until Deactivate stops emission and the remaining particles are gone,
 * which is why only looping systems report requiring an explicit deactivate.
 */
using UnityEngine;
using System.Collections;

public class TargetPlayParticles : Target
{
    ParticleSystem m_particleSystem;
    Coroutine m_countWait;

    public float randomTimeEnd = 1f;
    public bool setRandomStartTime;
    public bool clearOnDeactivate;

    public string materialColorPropertyName = "_TintColor";
    public bool activateParticleRenderer = true;

    Renderer pRenderer;

    void Awake()
    {
        m_particleSystem = GetComponent<ParticleSystem>();
        pRenderer = GetComponent<Renderer>();

        ParticleSystem.MainModule settings = m_particleSystem.main;
        settings.playOnAwake = false;
        m_particleSystem.Stop();
    }
    void OnEnable()
    {
        ParticleSystem.MainModule settings = m_particleSystem.main;
        settings.playOnAwake = false;
        m_particleSystem.Stop();
    }

    public override void Activate()
    {
        // Coroutines cannot run on an inactive object, so activation is ignored there.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        pRenderer.enabled = activateParticleRenderer;
        isComplete = false;
        // Cancels a wait left by an earlier Deactivate, so it cannot mark this new run complete or
        // hide the renderer.
        if (m_countWait != null)
        {
            StopCoroutine(m_countWait);
            m_countWait = null;
        }

        // World-space particles do not follow the transform, so any left from a previous run are
        // cleared before replaying.
        if (m_particleSystem.main.simulationSpace == ParticleSystemSimulationSpace.World)
        {
            m_particleSystem.Clear();
            m_particleSystem.Simulate(0.001f);
        }

        m_particleSystem.Play();

        if (setRandomStartTime)
        {
            m_particleSystem.time = Random.Range(0f, randomTimeEnd);
        }

        if (!m_particleSystem.main.loop)
        {
            StartCoroutine(WaitForParticlesComplete());
        }

    }

    IEnumerator WaitForParticlesComplete()
    {
        // The first check happens only after the frame that started playback has finished
        // rendering.
        yield return new WaitForEndOfFrame();
        while (m_particleSystem.isPlaying || m_particleSystem.particleCount > 0)
        {
            yield return null;
        }
        isComplete = true;
        pRenderer.enabled = false;
    }

    public override void Deactivate()
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        m_particleSystem.Stop();
        if (clearOnDeactivate)
        {
            m_particleSystem.Clear();
        }
        if (m_particleSystem.main.loop)
        {
            m_countWait = StartCoroutine(WaitForParticleCountIsZero());
        }
    }

    IEnumerator WaitForParticleCountIsZero()
    {
        yield return new WaitForEndOfFrame();
        while (m_particleSystem.particleCount > 0)
        {
            yield return null;
        }
        isComplete = true;
        pRenderer.enabled = false;
    }

    internal override bool requiresExplicitDeactivate
    {
        get
        {
            return m_particleSystem.main.loop;
        }
    }

    public override void SetColor(Color color)
    {
        ParticleSystem.MainModule settings = m_particleSystem.main;
        // Only particles emitted after this call take the new start color.
        settings.startColor = color;
    }
}
