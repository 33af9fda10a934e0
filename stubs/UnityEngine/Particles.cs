// Stand-in of the Unity engine (headless): ParticleSystem with its main module. No particles are emitted or simulated; play state and settings are kept.
namespace UnityEngine
{
	public enum ParticleSystemSimulationSpace { Local = 0, World = 1 }

	// As in the engine, a particle system always comes with its renderer.
	[RequireComponent(typeof(ParticleSystemRenderer))]
	public class ParticleSystem : Component
	{
		public struct MinMaxCurve
		{
			public float constant { get; set; }
			public MinMaxCurve(float constant) { this.constant = constant; }
			public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
		}

		public struct MinMaxGradient
		{
			public Color color { get; set; }
			public MinMaxGradient(Color color) { this.color = color; }
			public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
		}

		public struct Particle
		{
			public Vector3 position { get; set; }
			public Vector3 velocity { get; set; }
			public float remainingLifetime { get; set; }
		}

		// Like the engine's module: a view that reads and writes its system.
		public struct MainModule
		{
			readonly ParticleSystem s;
			internal MainModule(ParticleSystem s) { this.s = s; }

			public float duration { get { return s.m_Duration; } set { s.m_Duration = value; } }
			public bool loop { get { return s.m_Looping; } set { s.m_Looping = value; } }
			public bool playOnAwake { get { return s.m_PlayOnAwake; } set { s.m_PlayOnAwake = value; } }
			public ParticleSystemSimulationSpace simulationSpace { get { return s.m_SimulationSpace; } set { s.m_SimulationSpace = value; } }
			public MinMaxGradient startColor { get { return s.m_StartColor; } set { s.m_StartColor = value; } }
			public MinMaxCurve startSize { get { return s.m_StartSize; } set { s.m_StartSize = value; } }
			public int maxParticles { get { return s.m_MaxParticles; } set { s.m_MaxParticles = value; } }
		}

		float m_Duration = 5f;
		bool m_Looping = true, m_PlayOnAwake = true;
		ParticleSystemSimulationSpace m_SimulationSpace;
		MinMaxGradient m_StartColor = new MinMaxGradient(Color.white);
		MinMaxCurve m_StartSize = new MinMaxCurve(1f);
		int m_MaxParticles = 1000;
		// playing: started at m_Start (Time.time); paused: held at m_Held seconds
		bool m_Playing, m_Paused;
		float m_Start, m_Held;

		public MainModule main { get { return new MainModule(this); } }

		float Elapsed { get { return m_Paused ? m_Held : m_Playing ? Time.time - m_Start : 0f; } }

		// A one-shot system stops by itself after its duration.
		public bool isPlaying { get { return m_Playing && !m_Paused && (m_Looping || Elapsed < m_Duration); } }
		public int particleCount { get { return 0; } }

		public float time
		{
			get { float e = Elapsed; return m_Looping && m_Duration > 0f ? e % m_Duration : Mathf.Min(e, m_Duration); }
			set { if (m_Paused) m_Held = value; else m_Start = Time.time - value; }
		}

		ParticleSystem[] Systems(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[] { this }; }

		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem p in Systems(withChildren))
			{
				if (p.m_Paused) p.m_Start = Time.time - p.m_Held;
				else if (!p.isPlaying) p.m_Start = Time.time;
				p.m_Playing = true;
				p.m_Paused = false;
			}
		}

		public void Stop(bool withChildren = true)
		{
			foreach (ParticleSystem p in Systems(withChildren))
				p.m_Playing = p.m_Paused = false;
		}

		public void Clear(bool withChildren = true) { }

		// Fast-forwards to t and leaves the system paused there, as the engine does.
		public void Simulate(float t, bool withChildren = true, bool restart = true)
		{
			foreach (ParticleSystem p in Systems(withChildren))
			{
				p.m_Held = (restart ? 0f : p.Elapsed) + t;
				p.m_Paused = true;
				p.m_Playing = true;
			}
		}

		public int GetParticles(Particle[] particles) { return 0; }
		public void SetParticles(Particle[] particles, int size) { }
	}
}
