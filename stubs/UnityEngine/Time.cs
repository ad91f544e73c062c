// Stand-in of the Unity engine: Time, the clock of the frame loop.
using System.Diagnostics;

namespace UnityEngine
{
	/// <summary>
	/// Game time and frame count move only through Advance; timeSinceLevelLoad equals time, unlike
	/// Unity.
	/// </summary>
	public sealed class Time
	{
		static float s_Time;
		static int s_FrameCount;
		static float s_TimeScale = 1f;
		static Stopwatch s_Real = Stopwatch.StartNew();

		public static float deltaTime { get { return PlayerLoop.DeltaTime * s_TimeScale; } }
		public static float time { get { return s_Time; } }
		public static float timeSinceLevelLoad { get { return s_Time; } }
		public static float realtimeSinceStartup { get { return (float)s_Real.Elapsed.TotalSeconds; } }
		public static int frameCount { get { return s_FrameCount; } }

		internal static void Advance(float seconds)
		{
			s_Time += seconds * s_TimeScale;
			s_FrameCount++;
		}

		internal static void Reset()
		{
			s_Time = 0f;
			s_FrameCount = 0;
			s_TimeScale = 1f;
		}
	}
}
