using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A label showing a shortcut hint. SetActive shows or hides all of them at once; a label made
/// later takes the last setting.
/// </summary>
public class UIShortcutLabel : MonoBehaviour
{
	static List<UIShortcutLabel> _labels = new List<UIShortcutLabel>();
	static bool _visible = true;

	UIWidget _widget;

	public static void SetActive(bool visible)
	{
		_visible = visible;

		foreach (UIShortcutLabel label in _labels)
		{
			label._Apply();
		}
	}

	void Awake()
	{
		_widget = GetComponent<UIWidget>();
		_labels.Add(this);
		_Apply();
	}

	void OnDestroy()
	{
		_labels.Remove(this);
	}

	void _Apply()
	{
		_widget.enabled = _visible;
	}
}
