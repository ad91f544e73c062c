// Stand-in of the Unity engine: InputDevice (stand-in only, no Unity class), the setters through
// which the start and the tests play the user: it feeds Input, the Event queue of OnGUI and the
// IMGUI controls.
namespace UnityEngine
{
	public static class InputDevice
	{
		// Text or name of the IMGUI control the user acts on in the next OnGUI pass.
		internal static string s_Aim;

		public static void KeyDown(KeyCode key)
		{
			if (!Input.s_Held.Contains(key))
			{
				Input.s_Held.Add(key);
				Input.s_Down.Add(key);
			}
			EventModifiers modifiers = Modifiers();
			char character = Character(key, modifiers);
			if (character != '\0')
				Input.s_InputString += character;
			Event.Enqueue(EventType.KeyDown, key, character, modifiers);
		}

		public static void KeyUp(KeyCode key)
		{
			if (Input.s_Held.Remove(key))
				Input.s_Up.Add(key);
			Event.Enqueue(EventType.KeyUp, key, '\0', Modifiers());
		}

		// Screen pixels, origin bottom-left.
		public static void MouseMove(Vector3 position)
		{
			Input.s_MousePosition = new Vector3(position.x, position.y, 0f);
		}

		public static void MouseDown(int button)
		{
			KeyCode key = KeyCode.Mouse0 + button;
			if (Input.s_Held.Add(key))
				Input.s_Down.Add(key);
		}

		public static void MouseUp(int button)
		{
			KeyCode key = KeyCode.Mouse0 + button;
			if (Input.s_Held.Remove(key))
				Input.s_Up.Add(key);
		}

		// Wheel notches, positive away from the user; "Mouse ScrollWheel" gives 0.1 a notch.
		public static void Scroll(float notches)
		{
			Input.s_Scroll += notches;
		}

		// Typed text for Input.inputString and the focused IMGUI text field ('\b' deletes).
		public static void Type(string text)
		{
			Input.s_InputString += text;
		}

		// The next OnGUI pass: the first control whose text, content text or control name equals
		// this reports the user's action (a button is clicked, a toggle flips, a text field takes
		// the focus and the typed text). The aim lasts one OnGUI pass.
		public static void AimGUI(string textOrName)
		{
			s_Aim = textOrName;
		}

		internal static EventModifiers Modifiers()
		{
			EventModifiers m = EventModifiers.None;
			if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
				m |= EventModifiers.Shift;
			if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
				m |= EventModifiers.Control;
			if (Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt))
				m |= EventModifiers.Alt;
			if (Input.GetKey(KeyCode.LeftCommand) || Input.GetKey(KeyCode.RightCommand))
				m |= EventModifiers.Command;
			return m;
		}

		// The character a key types (none while Ctrl, Alt or Cmd is held).
		static char Character(KeyCode key, EventModifiers modifiers)
		{
			if ((modifiers & (EventModifiers.Control | EventModifiers.Alt | EventModifiers.Command)) != 0)
				return '\0';
			bool shift = (modifiers & EventModifiers.Shift) != 0;
			if (key >= KeyCode.A && key <= KeyCode.Z)
				return (char)((shift ? 'A' : 'a') + (key - KeyCode.A));
			if (key >= KeyCode.Alpha0 && key <= KeyCode.Alpha9 && !shift)
				return (char)('0' + (key - KeyCode.Alpha0));
			if (key >= KeyCode.Keypad0 && key <= KeyCode.Keypad9)
				return (char)('0' + (key - KeyCode.Keypad0));
			switch (key)
			{
				case KeyCode.Space: return ' ';
				case KeyCode.Return: return '\n';
				case KeyCode.KeypadEnter: return '\n';
				case KeyCode.Backspace: return '\b';
				case KeyCode.Period: return shift ? '>' : '.';
				case KeyCode.KeypadPeriod: return '.';
				case KeyCode.Comma: return shift ? '<' : ',';
				case KeyCode.Minus: return shift ? '_' : '-';
				case KeyCode.KeypadMinus: return '-';
				case KeyCode.Slash: return shift ? '?' : '/';
			}
			return '\0';
		}
	}
}
