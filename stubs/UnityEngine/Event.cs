// Stand-in of the Unity engine: Event, the IMGUI event of the current OnGUI call. Key events come
// from InputDevice through a queue; PlayerLoop brackets each frame's OnGUI pass with BeginOnGUI()
// and EndOnGUI() (stand-in only).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Event
	{
		static Queue<Event> s_Queue = new Queue<Event>();

		EventType m_Type;

		public Event()
		{
			m_Type = EventType.Layout;
		}

		public static Event current { get; set; }

		public EventType type { get { return m_Type; } }
		public KeyCode keyCode { get; set; }
		public char character { get; set; }
		public EventModifiers modifiers { get; set; }
		// GUI coordinates: origin top-left.
		public Vector2 mousePosition { get; set; }

		public bool shift
		{
			get { return (modifiers & EventModifiers.Shift) != 0; }
		}

		public bool isKey { get { return m_Type == EventType.KeyDown || m_Type == EventType.KeyUp; } }

		internal static void Enqueue(EventType type, KeyCode key, char character, EventModifiers modifiers)
		{
			Event e = new Event();
			e.m_Type = type;
			e.keyCode = key;
			e.character = character;
			e.modifiers = modifiers;
			if (key >= KeyCode.UpArrow && key <= KeyCode.F15)
				e.modifiers |= EventModifiers.FunctionKey;
			s_Queue.Enqueue(e);
		}

		internal static void ClearQueue()
		{
			s_Queue.Clear();
		}

		// Stand-in only, PlayerLoop calls it before the frame's OnGUI pass: Event.current becomes
		// the next queued key event, or a Repaint event when none waits (one event a frame).
		public static void BeginOnGUI()
		{
			Event e;
			if (s_Queue.Count > 0)
			{
				e = s_Queue.Dequeue();
			}
			else
			{
				e = new Event();
				e.m_Type = EventType.Repaint;
			}
			Vector3 mouse = Input.mousePosition;
			e.mousePosition = new Vector2(mouse.x, Screen.height - mouse.y);
			if (e.modifiers == EventModifiers.None)
				e.modifiers = InputDevice.Modifiers();
			current = e;
			GUI.BeginPass();
		}

		// Stand-in only, PlayerLoop calls it after the frame's OnGUI pass.
		public static void EndOnGUI()
		{
			GUI.EndPass();
			current = null;
		}
	}
}
