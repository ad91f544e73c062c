// Stand-in of the Unity engine: GUILayout, the auto-laid-out IMGUI controls. Nothing is laid out
// or drawn; the controls act as those of GUI.
namespace UnityEngine
{
	public class GUILayout
	{
		static readonly Rect s_NoRect = new Rect(0f, 0f, 0f, 0f);

		/// <summary>
		/// Each size option here ignores its argument and holds nothing, while Unity's options
		/// carry the size to the layout.
		/// </summary>
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption(); }
		public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption(); }
		public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(); }
		public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption(); }

		/// <summary>
		/// Areas, groups and spaces do nothing here, while Unity lays out the controls between
		/// them.
		/// </summary>
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }

		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }

		// Nothing scrolls: the position comes back unchanged.
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }

		public static void Space(float pixels) { }

		public static void Label(string text, params GUILayoutOption[] options) { }
		public static void Label(Texture image, params GUILayoutOption[] options) { }
		public static void Label(GUIContent content, params GUILayoutOption[] options) { }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
		public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { }

		public static void Box(Texture image, params GUILayoutOption[] options) { }

		/// <summary>
		/// Controls go to GUI with a zero rect, so only the aim by text or name decides a click,
		/// while Unity hit-tests the laid-out rect.
		/// </summary>
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Button(s_NoRect, text); }
		public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return GUI.Button(s_NoRect, content, style); }

		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return GUI.Toggle(s_NoRect, value, text); }
		public static bool Toggle(bool value, GUIContent content, params GUILayoutOption[] options) { return GUI.Toggle(s_NoRect, value, content); }
		public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Toggle(s_NoRect, value, text, style); }
		public static bool Toggle(bool value, GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return GUI.Toggle(s_NoRect, value, content, style); }

		public static string TextArea(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.TextArea(s_NoRect, text, style); }
		public static string TextArea(string text, int maxLength, GUIStyle style, params GUILayoutOption[] options) { return GUI.TextArea(s_NoRect, text, maxLength, style); }
	}
}
