// Stand-in of the Unity engine: GUISettings, text editing settings of a GUISkin.
namespace UnityEngine
{
	public sealed class GUISettings
	{
		public Color cursorColor = Color.white;
		public float cursorFlashSpeed = -1f;
		public Color selectionColor = new Color(0.5f, 0.5f, 1f);
		public bool doubleClickSelectsWord = true;
		public bool tripleClickSelectsLine = true;
	}
}
