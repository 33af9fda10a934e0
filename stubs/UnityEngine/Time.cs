// Stand-in of the Unity engine (headless): UnityEngine.Time, advanced only by Engine.RunFrame (deterministic).
namespace UnityEngine
{
	public class Time
	{
		static float s_TimeScale = 1f;
		internal static float s_LevelLoadTime;

		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		/// <summary>
		/// Returns unscaled game time here, not wall-clock time as in Unity, so it stands still
		/// between frames.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float timeSinceLevelLoad { get { return time - s_LevelLoadTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; private set; }
		public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value < 0f ? 0f : value; } }

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			deltaTime = dt * s_TimeScale;
			time += deltaTime;
			unscaledTime += dt;
		}

		internal static void ResetAll()
		{
			deltaTime = unscaledDeltaTime = time = unscaledTime = s_LevelLoadTime = 0f;
			frameCount = 0;
			s_TimeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}
}
