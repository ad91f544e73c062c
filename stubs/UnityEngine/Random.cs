// Stand-in of the Unity engine: Random, a seeded pseudo-random source.
using System;

namespace UnityEngine
{
	public sealed class Random
	{
		static System.Random s_Random = new System.Random();

		public static float value { get { return (float)s_Random.NextDouble(); } }

		// Both ends included, as Unity.
		public static float Range(float min, float max) { return min + (float)s_Random.NextDouble() * (max - min); }

		// max excluded, as Unity.
		public static int Range(int min, int max)
		{
			if (max <= min)
				return min;
			return s_Random.Next(min, max);
		}
	}
}
