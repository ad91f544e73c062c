// Stand-in of the Unity engine: GUISettings, text editing settings of a GUISkin.
namespace UnityEngine
{
	public sealed class GUISettings
	{
		public Color cursorColor = Color.white;
	}
}
