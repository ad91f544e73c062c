// The input device stand-in: the user's actions, one a line, read from standard input.
//
//   key ctrl+shift+s        press the keys (in order) this frame, release them the next
//   keydown x / keyup x     hold / release one key (names: a-z, 0-9, f1-f12, ctrl, shift, alt,
//                           esc, enter, space, tab, del, backspace, up, down, left, right, or
//                           any KeyCode name such as Keypad1)
//   mouse 100 200           pointer to screen pixels x y (origin bottom-left)
//   down 0 / up 0           mouse button 0 left, 1 right, 2 middle
//   click 100 200 [b]       move, press, release over three frames
//   drag b x1 y1 x2 y2      move to x1 y1, press b, move in steps to x2 y2, release
//   wheel -1                wheel notches (positive away from the user)
//   ui <name>               NGUI click on the active UI object of that name, over two frames:
//                           the pointer goes on it and the left button down, then the button
//                           up and the click (lists pick with it); "#n" at the end picks the
//                           n-th match (0-based):
//                           ui Part Browser Item(Clone) #2
//   dblui <name>            NGUI double click, likewise
//   uipress <name> / uirelease <name> / uihover <name> / uiselect <name>
//   uidrag <name> dx dy     NGUI drag by dx dy pixels
//   uiscroll <name> d       NGUI wheel over the object
//   pick <popup> = <item>   choose an item of a popup list
//   slide <slider> = <v>    move a slider to v (0..1)
//   gui <text>              the IMGUI control with that text or name acts (button, toggle, field)
//   type <text>             typed text (\n, \b and \t are understood)
//   wait <frames>           let frames pass
//   dump <name>             log the object's hierarchy (names, "(off)" when inactive)
//   quit                    ask the program to quit (the program may ask first)
//   # comment               ignored, as are empty lines
//
// With no input the program keeps running; the end of the input is not a quit.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

public class InputLines
{
	readonly ConcurrentQueue<string> _lines = new ConcurrentQueue<string>();
	readonly Queue<Action> _steps = new Queue<Action>();
	readonly GameObject[] _roots;

	/// <param name="roots">Objects whose hierarchies "ui" lines search by name.</param>
	public InputLines(params GameObject[] roots)
	{
		_roots = roots;
	}

	/// <summary>
	/// Reads the lines on a background thread; they are applied by Frame.
	/// </summary>
	public void StartReading(TextReader reader)
	{
		Thread thread = new Thread(() =>
		{
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				_lines.Enqueue(line);
			}
		});
		thread.IsBackground = true;
		thread.Start();
	}

	public void Enqueue(string line)
	{
		_lines.Enqueue(line);
	}

	/// <summary>
	/// Called before each frame: runs one step of the current action, or starts the next line.
	/// </summary>
	public void Frame()
	{
		string line;
		while (_steps.Count == 0 && _lines.TryDequeue(out line))
		{
			try
			{
				Parse(line.Trim());
			}
			catch (Exception e)
			{
				Debug.LogError("Input line \"" + line + "\": " + e.Message);
			}
		}
		if (_steps.Count > 0)
		{
			_steps.Dequeue()();
		}
	}

	void Parse(string line)
	{
		if (line.Length == 0 || line.StartsWith("#"))
		{
			return;
		}
		int space = line.IndexOf(' ');
		string verb = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
		string rest = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
		string[] args = rest.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

		switch (verb)
		{
		case "key":
			{
				KeyCode[] keys = Array.ConvertAll(rest.Split('+'), Key);
				_steps.Enqueue(() => { foreach (KeyCode k in keys) InputDevice.KeyDown(k); });
				_steps.Enqueue(() => { for (int i = keys.Length - 1; i >= 0; i--) InputDevice.KeyUp(keys[i]); });
				break;
			}
		case "keydown":
			{
				KeyCode k = Key(rest);
				_steps.Enqueue(() => InputDevice.KeyDown(k));
				break;
			}
		case "keyup":
			{
				KeyCode k = Key(rest);
				_steps.Enqueue(() => InputDevice.KeyUp(k));
				break;
			}
		case "mouse":
			{
				Vector3 p = Point(args, 0);
				_steps.Enqueue(() => InputDevice.MouseMove(p));
				break;
			}
		case "down":
			{
				int b = Int(args, 0);
				_steps.Enqueue(() => InputDevice.MouseDown(b));
				break;
			}
		case "up":
			{
				int b = Int(args, 0);
				_steps.Enqueue(() => InputDevice.MouseUp(b));
				break;
			}
		case "click":
			{
				Vector3 p = Point(args, 0);
				int b = args.Length > 2 ? Int(args, 2) : 0;
				_steps.Enqueue(() => InputDevice.MouseMove(p));
				_steps.Enqueue(() => InputDevice.MouseDown(b));
				_steps.Enqueue(() => InputDevice.MouseUp(b));
				break;
			}
		case "drag":
			{
				int b = Int(args, 0);
				Vector3 from = Point(args, 1);
				Vector3 to = Point(args, 3);
				_steps.Enqueue(() => InputDevice.MouseMove(from));
				_steps.Enqueue(() => InputDevice.MouseDown(b));
				const int count = 5;
				for (int i = 1; i <= count; i++)
				{
					Vector3 p = Vector3.Lerp(from, to, (float)i / count);
					_steps.Enqueue(() => InputDevice.MouseMove(p));
				}
				_steps.Enqueue(() => InputDevice.MouseUp(b));
				break;
			}
		case "wheel":
			{
				float d = Float(args, 0);
				_steps.Enqueue(() => InputDevice.Scroll(d));
				break;
			}
		case "ui":
			UIStep(rest, go => { PointAt(go); UICamera.Hover(go, true); InputDevice.MouseDown(0); });
			UIStep(rest, go => { InputDevice.MouseUp(0); UICamera.Click(go); });
			break;
		case "dblui":
			UIStep(rest, go => { PointAt(go); UICamera.Hover(go, true); InputDevice.MouseDown(0); });
			UIStep(rest, go => { InputDevice.MouseUp(0); UICamera.DoubleClick(go); });
			break;
		case "uipress":
			UIStep(rest, go => UICamera.Press(go, true));
			break;
		case "uirelease":
			UIStep(rest, go => UICamera.Press(go, false));
			break;
		case "uihover":
			UIStep(rest, go => UICamera.Hover(go, true));
			break;
		case "uiselect":
			UIStep(rest, go => UICamera.Select(go));
			break;
		case "uidrag":
			{
				Vector2 delta = new Vector2(Float(args, args.Length - 2), Float(args, args.Length - 1));
				UIStep(Head(rest, 2), go => UICamera.Drag(go, delta));
				break;
			}
		case "uiscroll":
			{
				float d = Float(args, args.Length - 1);
				UIStep(Head(rest, 1), go => UICamera.Scroll(go, d));
				break;
			}
		case "pick":
			{
				string[] parts = rest.Split(new char[] { '=' }, 2);
				string item = parts[1].Trim();
				UIStep(parts[0].Trim(), go => go.GetComponent<UIPopupList>().selection = item);
				break;
			}
		case "slide":
			{
				string[] parts = rest.Split(new char[] { '=' }, 2);
				float v = float.Parse(parts[1].Trim(), CultureInfo.InvariantCulture);
				UIStep(parts[0].Trim(), go => go.GetComponent<UISlider>().sliderValue = v);
				break;
			}
		case "gui":
			_steps.Enqueue(() => InputDevice.AimGUI(rest));
			break;
		case "type":
			{
				string text = rest.Replace("\\n", "\n").Replace("\\b", "\b").Replace("\\t", "\t");
				_steps.Enqueue(() => InputDevice.Type(text));
				break;
			}
		case "wait":
			{
				int frames = Int(args, 0);
				for (int i = 0; i < frames; i++)
				{
					_steps.Enqueue(() => { });
				}
				break;
			}
		case "dump":
			UIStep(rest, go => Dump(go.transform, ""));
			break;
		case "quit":
			_steps.Enqueue(Application.Quit);
			break;
		default:
			throw new ArgumentException("unknown action " + verb);
		}
	}

	/// <summary>
	/// The object is looked up when the step runs, so it may be one an earlier step created.
	/// </summary>
	void UIStep(string name, Action<GameObject> act)
	{
		_steps.Enqueue(() =>
		{
			GameObject go = Find(name);
			if (go == null)
			{
				Debug.LogError("Input: no UI object named \"" + name + "\"");
				return;
			}
			act(go);
		});
	}

	/// <summary>
	/// Puts the pointer on the object as the UI camera sees it, so a click there is a click on the
	/// UI and not in the scene behind it.
	/// </summary>
	static void PointAt(GameObject go)
	{
		UICamera ui = (UICamera)UnityEngine.Object.FindObjectOfType(typeof(UICamera));
		if (ui != null)
		{
			InputDevice.MouseMove(ui.camera.WorldToScreenPoint(go.transform.position));
		}
	}

	/// <summary>
	/// The n-th active object of that name ("name #n"); with none active, the first inactive one.
	/// </summary>
	public GameObject Find(string name)
	{
		int index = 0;
		int hash = name.LastIndexOf(" #", StringComparison.Ordinal);
		if (hash >= 0 && int.TryParse(name.Substring(hash + 2), out index))
		{
			name = name.Substring(0, hash);
		}
		List<GameObject> found = new List<GameObject>();
		foreach (GameObject root in _roots)
		{
			Collect(root.transform, name, found);
		}
		List<GameObject> active = found.FindAll(go => go.activeInHierarchy);
		if (index < active.Count)
		{
			return active[index];
		}
		return active.Count == 0 && found.Count > 0 ? found[0] : null;
	}

	static void Dump(Transform t, string indent)
	{
		Debug.Log(indent + t.gameObject.name + (t.gameObject.activeSelf ? "" : " (off)"));
		for (int i = 0; i < t.childCount; i++)
		{
			Dump(t.GetChild(i), indent + "  ");
		}
	}

	static void Collect(Transform t, string name, List<GameObject> found)
	{
		if (t.gameObject.name == name)
		{
			found.Add(t.gameObject);
		}
		for (int i = 0; i < t.childCount; i++)
		{
			Collect(t.GetChild(i), name, found);
		}
	}

	static string Head(string rest, int dropWords)
	{
		string head = rest;
		for (int i = 0; i < dropWords; i++)
		{
			head = head.Substring(0, head.LastIndexOf(' ')).TrimEnd();
		}
		return head;
	}

	static KeyCode Key(string name)
	{
		string n = name.Trim().ToLowerInvariant();
		switch (n)
		{
		case "ctrl": case "control": return KeyCode.LeftControl;
		case "shift": return KeyCode.LeftShift;
		case "alt": return KeyCode.LeftAlt;
		case "esc": case "escape": return KeyCode.Escape;
		case "enter": case "return": return KeyCode.Return;
		case "del": case "delete": return KeyCode.Delete;
		case "up": return KeyCode.UpArrow;
		case "down": return KeyCode.DownArrow;
		case "left": return KeyCode.LeftArrow;
		case "right": return KeyCode.RightArrow;
		}
		if (n.Length == 1 && n[0] >= '0' && n[0] <= '9')
		{
			return KeyCode.Alpha0 + (n[0] - '0');
		}
		return (KeyCode)Enum.Parse(typeof(KeyCode), name.Trim(), true);
	}

	static Vector3 Point(string[] args, int at)
	{
		return new Vector3(Float(args, at), Float(args, at + 1), 0f);
	}

	static int Int(string[] args, int at)
	{
		return int.Parse(args[at], CultureInfo.InvariantCulture);
	}

	static float Float(string[] args, int at)
	{
		return float.Parse(args[at], CultureInfo.InvariantCulture);
	}
}
