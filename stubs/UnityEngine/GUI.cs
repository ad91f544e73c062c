// Stand-in of the Unity engine: GUI, the IMGUI controls. Nothing is drawn. A control acts when
// InputDevice.AimGUI named its text or control name during the OnGUI pass; the focused text field
// takes the typed text (Input.inputString).
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUI
	{
		public delegate void WindowFunction(int id);

		static GUISkin s_Skin;
		static GUISkin s_DefaultSkin;
		static int s_NextControlId;
		static string s_NextControlName;
		static string s_PendingFocusName;
		// Control names by id, from the current and the last pass.
		static Dictionary<int, string> s_Names = new Dictionary<int, string>();

		public static GUISkin skin
		{
			get
			{
				if (s_Skin == null)
				{
					if (s_DefaultSkin == null)
						s_DefaultSkin = new GUISkin();
					s_Skin = s_DefaultSkin;
				}
				return s_Skin;
			}
		}

		public static Color color { get; set; }
		public static bool enabled { get; set; }

		static GUI()
		{
			BeginPass();
		}

		// Called by Event.BeginOnGUI / EndOnGUI around each OnGUI pass.
		internal static void BeginPass()
		{
			s_NextControlId = 0;
			s_NextControlName = null;
			color = Color.white;
			enabled = true;
		}

		internal static void EndPass()
		{
			InputDevice.s_Aim = null;
		}

		// A new control id; the name set by SetNextControlName goes to it.
		internal static int NextControl(out string name)
		{
			int id = ++s_NextControlId;
			name = s_NextControlName;
			s_NextControlName = null;
			if (name != null)
				s_Names[id] = name;
			else
				s_Names.Remove(id);
			if (name != null && name == s_PendingFocusName)
			{
				GUIUtility.keyboardControl = id;
				s_PendingFocusName = null;
			}
			return id;
		}

		// True once when the user's aim names this control, and the control is enabled.
		internal static bool Aimed(string text, string name)
		{
			string aim = InputDevice.s_Aim;
			if (aim == null || !enabled)
				return false;
			if (aim == name || (text != null && aim == text))
			{
				InputDevice.s_Aim = null;
				return true;
			}
			return false;
		}

		internal static bool Clicked(GUIContent content)
		{
			string name;
			NextControl(out name);
			return Aimed(content.text, name);
		}

		internal static bool Flip(bool value, GUIContent content)
		{
			return Clicked(content) ? !value : value;
		}

		// The typed text goes into the focused field; an aimed field takes the focus first.
		internal static string Edit(string text, int maxLength, bool multiline, GUIStyle style)
		{
			string name;
			int id = NextControl(out name);
			text = text ?? "";
			if (Aimed(text, name))
				GUIUtility.keyboardControl = id;
			if (GUIUtility.keyboardControl != id || !enabled)
				return text;
			TextEditor editor = (TextEditor)GUIUtility.GetStateObject(typeof(TextEditor), id);
			editor.style = style;
			if (editor.text != text)
			{
				editor.text = text;
				editor.MoveTextEnd();
			}
			// Left arrow moves the caret back; typed text goes in at the caret.
			if (Event.current != null && Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.LeftArrow && editor.pos > 0)
				editor.pos--;
			string result = text;
			int pos = Mathf.Clamp(editor.pos, 0, text.Length);
			foreach (char c in Input.inputString)
			{
				if (c == '\b')
				{
					if (pos > 0)
						result = result.Remove(--pos, 1);
				}
				else if (c == '\n' || c == '\r')
				{
					if (multiline)
						result = result.Insert(pos++, "\n");
				}
				else if (!char.IsControl(c))
				{
					result = result.Insert(pos++, c.ToString());
				}
			}
			if (maxLength >= 0 && result.Length > maxLength)
				result = result.Substring(0, maxLength);
			if (result != text)
			{
				editor.text = result;
				editor.pos = System.Math.Min(pos, result.Length);
			}
			return result;
		}

		public static void SetNextControlName(string name)
		{
			s_NextControlName = name;
		}

		public static string GetNameOfFocusedControl()
		{
			string name;
			return s_Names.TryGetValue(GUIUtility.keyboardControl, out name) ? name : "";
		}

		// The named control takes the focus when it is next made (at once if it was already made
		// in this pass).
		public static void FocusControl(string name)
		{
			foreach (KeyValuePair<int, string> pair in s_Names)
			{
				if (pair.Value == name && pair.Key <= s_NextControlId)
				{
					GUIUtility.keyboardControl = pair.Key;
					s_PendingFocusName = null;
					return;
				}
			}
			s_PendingFocusName = name;
		}

		public static void FocusWindow(int windowID) { }
		public static void BringWindowToFront(int windowID) { }

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			return Window(id, clientRect, func, new GUIContent(text), skin.window);
		}

		// The window function runs at once.
		public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content, GUIStyle style)
		{
			func(id);
			return clientRect;
		}

		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, Texture image) { }
		public static void Label(Rect position, GUIContent content) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { }

		public static void Box(Rect position, string text) { }
		public static void Box(Rect position, Texture image) { }

		public static void DrawTexture(Rect position, Texture image) { }

		public static bool Button(Rect position, string text) { return Clicked(new GUIContent(text)); }
		public static bool Button(Rect position, GUIContent content) { return Clicked(content); }
		public static bool Button(Rect position, GUIContent content, GUIStyle style) { return Clicked(content); }

		public static bool Toggle(Rect position, bool value, string text) { return Flip(value, new GUIContent(text)); }
		public static bool Toggle(Rect position, bool value, GUIContent content) { return Flip(value, content); }
		public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return Flip(value, new GUIContent(text)); }
		public static bool Toggle(Rect position, bool value, GUIContent content, GUIStyle style) { return Flip(value, content); }

		public static string TextField(Rect position, string text) { return Edit(text, -1, false, skin.textField); }

		public static string TextArea(Rect position, string text, GUIStyle style) { return Edit(text, -1, true, style); }
		public static string TextArea(Rect position, string text, int maxLength, GUIStyle style) { return Edit(text, maxLength, true, style); }
	}
}
