// Stand-in for UnityEngine.Random (the Unity engine): Range over ints (top excluded) and floats (top included).
namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random source = new System.Random();

		/// <summary>min to max - 1; min when max is not above min.</summary>
		public static int Range(int min, int max)
		{
			return max <= min ? min : source.Next(min, max);
		}

		/// <summary>min to max, both ends included.</summary>
		public static float Range(float min, float max)
		{
			double t = source.Next() / (double)(int.MaxValue - 1);
			return (float)(min + (max - min) * t);
		}
	}
}
