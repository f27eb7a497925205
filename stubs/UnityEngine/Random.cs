// Stand-in for the engine's UnityEngine.Random: seeded, so runs repeat (Engine.Reset reseeds it).
namespace UnityEngine
{
	public static class Random
	{
		private static System.Random generator = new System.Random(Engine.RandomSeed);

		public static void InitState(int seed)
		{
			generator = new System.Random(seed);
		}

		// min inclusive, max exclusive; min when the range is empty.
		public static int Range(int min, int max)
		{
			if (max <= min)
				return min;
			return generator.Next(min, max);
		}
	}
}
