// Stand-in of the Unity engine: QualitySettings.
namespace UnityEngine
{
	public sealed class QualitySettings
	{
		// The player's default level ("Good" of Fastest ... Fantastic).
		public static int GetQualityLevel()
		{
			return 3;
		}
	}
}
