// Stand-in for UnityEngine.Random (Unity is not available here): seeded pseudo-random numbers; Range(int) excludes max, Range(float) includes it.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random(12345);

		public static void InitState(int seed) { rng = new System.Random(seed); }

		public static float value => rng.Next(0, 16777217) / 16777216f;

		public static float Range(float min, float max) => min + (max - min) * value;

		public static int Range(int min, int max)
		{
			if (min < max) return min + rng.Next(max - min);
			if (min > max) return min - rng.Next(min - max);
			return min;
		}
	}
}
