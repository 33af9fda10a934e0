// Stand-in of the Unity engine (headless): Random (xorshift128, deterministic per seed).
namespace UnityEngine
{
	public static class Random
	{
		static uint s0, s1, s2, s3;

		static Random() { InitState(0); }

		public static void InitState(int seed)
		{
			s0 = (uint)seed;
			s1 = s0 * 1812433253u + 1u;
			s2 = s1 * 1812433253u + 1u;
			s3 = s2 * 1812433253u + 1u;
		}

		static uint Next()
		{
			uint t = s0 ^ (s0 << 11);
			s0 = s1; s1 = s2; s2 = s3;
			s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
			return s3;
		}

		// In [0, 1], both ends included
		public static float value { get { return (Next() & 0x7FFFFFu) / (float)0x7FFFFF; } }

		// min and max both included
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// max excluded (when min < max)
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			if (min < max) return (int)(min + Next() % (long)((long)max - min));
			return (int)(min - Next() % (long)((long)min - max));
		}
	}
}
