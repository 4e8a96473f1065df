// Stand-in for UnityEngine.Random (engine not available here): one System.Random that InitState re-seeds, so a seeded run repeats.
using System;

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

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (p.sqrMagnitude <= 1f) return p;
				}
			}
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				while (true)
				{
					Vector2 p = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
					if (p.sqrMagnitude <= 1f) return p;
				}
			}
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 p = insideUnitSphere;
					float m = p.magnitude;
					if (m > 1e-3f) return p / m;
				}
			}
		}

		// Uniformly distributed rotation.
		public static Quaternion rotation
		{
			get
			{
				double u1 = rng.NextDouble(), u2 = rng.NextDouble() * 2 * Math.PI, u3 = rng.NextDouble() * 2 * Math.PI;
				double a = Math.Sqrt(1 - u1), b = Math.Sqrt(u1);
				return new Quaternion((float)(a * Math.Sin(u2)), (float)(a * Math.Cos(u2)), (float)(b * Math.Sin(u3)), (float)(b * Math.Cos(u3)));
			}
		}
	}
}
