// Stand-in for UnityEngine.Random (engine not available here): one System.Random that InitState re-seeds, so a seeded run repeats.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();

		public static void InitState(int seed) { rng = new System.Random(seed); }

		// 0..1, both ends included.
		public static float value => rng.Next(0, (1 << 24) + 1) / (float)(1 << 24);

		// Float range includes both ends.
		public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

		// Int range excludes the max; min == max gives min; with min > max the result lies in (max, min].
		public static int Range(int minInclusive, int maxExclusive)
		{
			if (minInclusive < maxExclusive) return (int)(minInclusive + (long)(rng.NextDouble() * ((long)maxExclusive - minInclusive)));
			if (minInclusive > maxExclusive) return (int)(minInclusive - (long)(rng.NextDouble() * ((long)minInclusive - maxExclusive)));
			return minInclusive;
		}
	}
}
