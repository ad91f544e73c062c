// Stand-in of the Unity engine: GUIContent, the text, image and tooltip of an IMGUI control.
namespace UnityEngine
{
	public class GUIContent
	{
		public string text = "";
		public Texture image;
		public string tooltip = "";

		public GUIContent()
		{
		}

		public GUIContent(string text)
		{
			this.text = text;
		}
	}
}
