// Stand-in of the Unity engine: TextEditor, the editing state (text and caret) of the focused
// IMGUI text field, as kept by GUIUtility.GetStateObject.
namespace UnityEngine
{
	public class TextEditor
	{
		public GUIContent content = new GUIContent();
		public GUIStyle style = new GUIStyle();
		public int pos;

		public string text
		{
			get { return content.text; }
			set { content.text = value ?? ""; }
		}

		// Caret position in the text field, estimated from the style's metrics.
		public Vector2 graphicalCursorPos
		{
			get
			{
				string t = content.text ?? "";
				int p = Mathf.Clamp(pos, 0, t.Length);
				string before = t.Substring(0, p);
				int lineStart = before.LastIndexOf('\n') + 1;
				int line = 0;
				foreach (char c in before)
					if (c == '\n')
						line++;
				return new Vector2(style.padding.left + style.TextWidth(before.Substring(lineStart)), style.padding.top + line * style.LineHeight);
			}
		}

		public void MoveTextEnd()
		{
			pos = (content.text ?? "").Length;
		}
	}
}
