// Stand-in of the Unity engine: Input, read as in Unity. Its state is set through InputDevice
// (stand-in only) and cleared of per-frame state by EndFrame(), which PlayerLoop calls at the end
// of each frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Input
	{
		// "Mouse X"/"Mouse Y" are the pointer movement since the last frame in pixels times this
		// (the sensitivity of Unity's default input settings).
		internal const float MouseAxisScale = 0.1f;
		// "Mouse ScrollWheel" per wheel notch, as Unity on Windows.
		internal const float ScrollAxisScale = 0.1f;

		internal static HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
		internal static Vector3 s_MousePosition;
		internal static Vector3 s_LastFrameMousePosition;
		internal static float s_Scroll;
		internal static string s_InputString = "";

		public static Vector3 mousePosition { get { return s_MousePosition; } }

		public static string inputString { get { return s_InputString; } }

		public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }

		static KeyCode MouseKey(int button)
		{
			if (button < 0 || button > 6)
				throw new ArgumentException("Invalid mouse button index.");
			return KeyCode.Mouse0 + button;
		}

		public static bool GetMouseButton(int button) { return s_Held.Contains(MouseKey(button)); }
		public static bool GetMouseButtonDown(int button) { return s_Down.Contains(MouseKey(button)); }
		public static bool GetMouseButtonUp(int button) { return s_Up.Contains(MouseKey(button)); }

		public static bool anyKey { get { return s_Held.Count > 0; } }
		public static bool anyKeyDown { get { return s_Down.Count > 0; } }

		// No touch screen.
		public static int touchCount { get { return 0; } }

		public static Touch GetTouch(int index)
		{
			throw new ArgumentException("Index out of bounds.");
		}

		public static float GetAxis(string axisName)
		{
			switch (axisName)
			{
				case "Mouse X": return (s_MousePosition.x - s_LastFrameMousePosition.x) * MouseAxisScale;
				case "Mouse Y": return (s_MousePosition.y - s_LastFrameMousePosition.y) * MouseAxisScale;
				case "Mouse ScrollWheel": return s_Scroll * ScrollAxisScale;
			}
			throw new ArgumentException("Input Axis " + axisName + " is not setup.");
		}

		// Stand-in only: called by PlayerLoop at the end of each frame. Clears the Down/Up states,
		// the wheel and the typed text, and starts the mouse movement of the next frame.
		public static void EndFrame()
		{
			s_Down.Clear();
			s_Up.Clear();
			s_Scroll = 0f;
			s_InputString = "";
			s_LastFrameMousePosition = s_MousePosition;
		}

		// Stand-in only: forgets all input state (tests).
		public static void Reset()
		{
			s_Held.Clear();
			EndFrame();
			s_MousePosition = Vector3.zero;
			s_LastFrameMousePosition = Vector3.zero;
			Event.ClearQueue();
			InputDevice.s_Aim = null;
		}
	}
}
