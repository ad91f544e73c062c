// Stand-in of the Unity engine: Debug, logging to the console.
using System;

namespace UnityEngine
{
	public sealed class Debug
	{
		/// <summary>
		/// This is fixed false, while Unity gives true in the editor.
		/// </summary>
		public static bool isDebugBuild { get { return false; } }

		public static void Log(object message)
		{
			Console.Out.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.Error.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine("Error: " + message);
		}

		public static void LogException(Exception exception)
		{
			Console.Error.WriteLine("Exception: " + exception);
		}
	}
}
