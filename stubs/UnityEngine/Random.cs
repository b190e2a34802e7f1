// Stand-in for UnityEngine.Random: pseudo-random numbers from System.Random.
namespace UnityEngine
{
	/// <summary>
	/// Draws all values from one System.Random, so a seed repeats runs here but not Unity's
	/// sequence.
	/// </summary>
	public static class Random
	{
		static System.Random rng = new System.Random();
		static int seedValue;

		public static int seed
		{
			get { return seedValue; }
			set { seedValue = value; rng = new System.Random(value); }
		}

		// 0 to 1, both ends included
		public static float value { get { return (float)(rng.Next() / (double)(int.MaxValue - 1)); } }

		// max excluded
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		// max included
		public static float Range(float min, float max) { return min + (max - min) * value; }

		public static Vector2 insideUnitCircle
		{
			get
			{
				Vector2 v;
				do v = new Vector2(Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f);
				return v;
			}
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 v;
				do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f);
				return v;
			}
		}
	}
}
