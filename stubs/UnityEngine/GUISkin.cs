// Stand-in of the Unity engine: GUISkin, the styles of the IMGUI controls.
namespace UnityEngine
{
	/// <summary>
	/// This skin holds only four styles, while Unity's GUISkin has many more.
	/// </summary>
	public sealed class GUISkin : Object
	{
		public GUIStyle button = Make("button", TextAnchor.MiddleCenter);
		public GUIStyle label = Make("label", TextAnchor.UpperLeft);
		public GUIStyle textField = Make("textfield", TextAnchor.UpperLeft);
		public GUIStyle window = Make("window", TextAnchor.UpperCenter);
		public GUISettings settings = new GUISettings();

		static GUIStyle Make(string name, TextAnchor alignment)
		{
			GUIStyle s = new GUIStyle();
			s.name = name;
			s.alignment = alignment;
			s.normal.textColor = new Color(0.9f, 0.9f, 0.9f, 1f);
			if (name != "label" && name != "scrollview")
				s.padding = new RectOffset(6, 6, 3, 3);
			return s;
		}
	}
}
