// Stand-in of the Unity engine: GUIStyle, the look of an IMGUI control. Nothing is drawn; sizes
// are estimated from the font size (an average glyph is 0.6 of it wide, a line 1.2 of it high).
namespace UnityEngine
{
	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
		public RectOffset padding = new RectOffset();
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool wordWrap;
		public TextClipping clipping;
		public ImagePosition imagePosition;

		public GUIStyle()
		{
		}

		public GUIStyle(GUIStyle other)
		{
			name = other.name;
			normal = other.normal.Copy();
			active = other.active.Copy();
			padding = other.padding.Copy();
			fontSize = other.fontSize;
			fontStyle = other.fontStyle;
			alignment = other.alignment;
			wordWrap = other.wordWrap;
			clipping = other.clipping;
			imagePosition = other.imagePosition;
		}

		// 0 means the default font size, 13 as in Unity's default skin.
		float FontPixels { get { return fontSize > 0 ? fontSize : 13; } }

		internal float LineHeight { get { return Mathf.Ceil(FontPixels * 1.2f); } }

		internal float TextWidth(string line) { return Mathf.Ceil(line.Length * FontPixels * 0.6f); }

		// Size of the content without word wrap: widest line by the number of lines, plus padding.
		public Vector2 CalcSize(GUIContent content)
		{
			string[] lines = (content.text ?? "").Split('\n');
			float width = 0f;
			foreach (string line in lines)
				width = Mathf.Max(width, TextWidth(line));
			float height = lines.Length * LineHeight;
			if (content.image != null && imagePosition != ImagePosition.TextOnly)
			{
				if (imagePosition == ImagePosition.ImageAbove)
				{
					width = Mathf.Max(width, content.image.width);
					height += content.image.height;
				}
				else
				{
					width += content.image.width;
					height = Mathf.Max(height, content.image.height);
				}
			}
			return new Vector2(width + padding.horizontal, height + padding.vertical);
		}
	}
}
