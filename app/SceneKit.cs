using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the editor's scene file held, written as code: new objects under a parent, widgets,
/// buttons and lists of the UI. Objects are built under an inactive root, so no message runs
/// until the root is switched on, as when the player loads a scene.
/// </summary>
public class SceneKit
{
	public GameObject receiver;
	public Camera uiCamera;
	public readonly List<Window> windows = new List<Window>();
	/// <summary>Shortcut hints of the menu commands, shown beside their captions.</summary>
	public Dictionary<MethodName, string> hints = new Dictionary<MethodName, string>();

	public static GameObject Node(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static T Add<T>(GameObject parent, string name) where T : Component
	{
		return Node(parent, name).AddComponent<T>();
	}

	public static UILabel Label(GameObject parent, string name, string text)
	{
		UILabel label = Add<UILabel>(parent, name);
		label.text = text;
		return label;
	}

	public static UISprite Sprite(GameObject parent, string name, float width, float height)
	{
		UISprite sprite = Add<UISprite>(parent, name);
		sprite.transform.localScale = new Vector3(width, height, 1f);
		return sprite;
	}

	public static UITexture Picture(GameObject parent, string name, string resource)
	{
		UITexture texture = Add<UITexture>(parent, name);
		if (resource != null)
		{
			texture.mainTexture = (Texture)Resources.Load(resource, typeof(Texture2D));
		}
		return texture;
	}

	/// <summary>
	/// A button the UI camera can hit: a collider, a background and a caption.
	/// </summary>
	public static T Button<T>(GameObject parent, string name, string text) where T : UIStateButton
	{
		GameObject go = Node(parent, name);
		go.AddComponent<BoxCollider>().size = new Vector3(100f, 30f, 1f);
		T button = go.AddComponent<T>();
		button.background = Sprite(go, "Background", 100f, 30f);
		button.label = Label(go, "Label", text);
		return button;
	}

	/// <summary>
	/// A menu button: a click hands its method name to the screen's MethodHandle.
	/// </summary>
	public UICommonButton Command(GameObject parent, MethodName method)
	{
		UICommonButton button = Button<UICommonButton>(parent, "Button " + method, method.ToString());
		GameObject target = receiver;
		button.onClick += () => target.SendMessage("MethodHandle", method);
		string hint;
		if (hints.TryGetValue(method, out hint))
		{
			Hint(button, hint);
		}
		return button;
	}

	/// <summary>
	/// A shortcut hint beside a button's caption; the settings show or hide all of them.
	/// </summary>
	public static T Hint<T>(T button, string text) where T : UIStateButton
	{
		Label(button.gameObject, "Shortcut", text).gameObject.AddComponent<UIShortcutLabel>();
		return button;
	}

	/// <summary>
	/// A button whose click sends a message, with or without an argument, to the screen.
	/// </summary>
	public UICommonButton Call(GameObject parent, string name, string method, object argument)
	{
		UICommonButton button = Button<UICommonButton>(parent, name, name);
		GameObject target = receiver;
		if (argument == null)
		{
			button.onClick += () => target.SendMessage(method);
		}
		else
		{
			button.onClick += () => target.SendMessage(method, argument);
		}
		return button;
	}

	public static UICheckbox Checkbox(GameObject parent, string name, GameObject target, string method, bool startsChecked)
	{
		GameObject go = Node(parent, name);
		go.AddComponent<BoxCollider>().size = new Vector3(30f, 30f, 1f);
		UICheckbox checkbox = go.AddComponent<UICheckbox>();
		checkbox.checkSprite = Sprite(go, "Check", 20f, 20f);
		checkbox.startsChecked = startsChecked;
		checkbox.eventReceiver = target;
		checkbox.functionName = method;
		return checkbox;
	}

	public static UIPopupList Popup(GameObject parent, string name, GameObject target, string method, params string[] items)
	{
		GameObject go = Node(parent, name);
		go.AddComponent<BoxCollider>().size = new Vector3(100f, 30f, 1f);
		UIPopupList popup = go.AddComponent<UIPopupList>();
		popup.items.AddRange(items);
		popup.eventReceiver = target;
		if (method != null)
		{
			popup.functionName = method;
		}
		return popup;
	}

	public static T Input<T>(GameObject parent, string name, GameObject target, string method) where T : UIInput
	{
		GameObject go = Node(parent, name);
		go.AddComponent<BoxCollider>().size = new Vector3(80f, 30f, 1f);
		T input = go.AddComponent<T>();
		input.label = Label(go, "Label", string.Empty);
		input.eventReceiver = target;
		input.functionName = method;
		return input;
	}

	/// <summary>
	/// A list and its parts: clipping panel, background, boundaries and the root its items go
	/// under; rows are cloned from the template.
	/// </summary>
	public static UIList3 List(GameObject parent, string name, GameObject itemTemplate)
	{
		GameObject go = Node(parent, name);
		UIList3 list = go.AddComponent<UIList3>();
		list.panel = go.AddComponent<UIPanel>();
		list.background = Sprite(go, "Background", 300f, 400f);
		list.boundary1 = Node(go, "Boundary1").transform;
		list.boundary2 = Node(go, "Boundary2").transform;
		list.itemsRoot = Node(go, "Items").transform;
		list.listItemPrefab = itemTemplate;
		return list;
	}

	/// <summary>
	/// Row template of a list: a collider giving the row's proportions and one widget per shown
	/// column. Templates live under an inactive holder, so they never wake; their clones do.
	/// </summary>
	public static T Row<T>(GameObject templates, string name, params Type[] columns) where T : UIListItem3
	{
		GameObject go = Node(templates, name);
		go.AddComponent<BoxCollider>().size = new Vector3(300f, 40f, 1f);
		T item = go.AddComponent<T>();
		item.background = Sprite(go, "Background", 300f, 40f);
		UIWidget[] widgets = new UIWidget[columns.Length];
		for (int i = 0; i < columns.Length; i++)
		{
			widgets[i] = (UIWidget)Node(go, "Column" + i).AddComponent(columns[i]);
		}
		SerializedField(item, "_attributes", widgets);
		return item;
	}

	/// <summary>
	/// A check row (category or series filter) of the browsers.
	/// </summary>
	public static ToggleListItem ToggleRow(GameObject templates, string name)
	{
		ToggleListItem item = Row<ToggleListItem>(templates, name, typeof(UILabel), typeof(UILabel));
		item._togglebutton = Button<UIToggleButton>(item.gameObject, "Toggle", string.Empty);
		item._togglebutton.autoChangeState = true;
		return item;
	}

	/// <summary>
	/// A window under a window root, with background and title; its buttons are named after it.
	/// </summary>
	public T Window<T>(GameObject parent, string key, bool ok, bool cancel) where T : Window
	{
		GameObject go = Node(parent, key + " Window");
		T window = go.AddComponent<T>();
		window.background = Sprite(go, "Background", 400f, 300f);
		window.titleText = Label(go, "Title", key);
		if (ok)
		{
			window.okButton = Button<UICommonButton>(go, key + " OK", "OK");
		}
		if (cancel)
		{
			window.cancelButton = Button<UICommonButton>(go, key + " Cancel", "Cancel");
		}
		windows.Add(window);
		return window;
	}

	public UITextViewer Viewer(GameObject parent, string name)
	{
		UITextViewer viewer = Add<UITextViewer>(parent, name);
		viewer.label = Label(viewer.gameObject, "Text", string.Empty);
		viewer.label.gameObject.AddComponent<UIChangableLocalize>();
		return viewer;
	}

	public UITextEditor2 Editor2(GameObject parent, string name)
	{
		UITextEditor2 editor = Add<UITextEditor2>(parent, name);
		editor.background = Sprite(editor.gameObject, "Background", 300f, 40f);
		editor.uiCamera = uiCamera;
		return editor;
	}

	/// <summary>
	/// Windows are saved closed: their contents stay inactive until Open.
	/// </summary>
	public void CloseWindows()
	{
		foreach (Window window in windows)
		{
			for (int i = 0; i < window.transform.childCount; i++)
			{
				window.transform.GetChild(i).gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// A [SerializeField] field the scene set and no code can reach.
	/// </summary>
	public static void SerializedField(object target, string field, object value)
	{
		Type type = target.GetType();
		while (type != null)
		{
			System.Reflection.FieldInfo info = type.GetField(field,
				System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly);
			if (info != null)
			{
				info.SetValue(target, value);
				return;
			}
			type = type.BaseType;
		}
		throw new MissingFieldException(target.GetType().Name, field);
	}
}
