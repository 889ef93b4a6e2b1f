// Plain stand-in for the Unity engine (no Unity here): Random, a seedable source of random numbers.
namespace UnityEngine
{
	public sealed class Random
	{
		static System.Random generator = new System.Random();

		public static void InitState (int seed)
		{
			generator = new System.Random(seed);
		}

		// A number in [min, max], both ends included.
		public static float Range (float min, float max)
		{
			float t = generator.Next((1 << 23) + 1) / (float)(1 << 23);
			return min + (max - min) * t;
		}

		// A number in [min, max): max is never returned unless it equals min.
		public static int Range (int min, int max)
		{
			if (min < max)
				return min + generator.Next(max - min);
			if (min > max)
				return min - generator.Next(min - max);
			return min;
		}
	}
}
