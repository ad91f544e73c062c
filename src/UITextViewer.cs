using UnityEngine;

/// <summary>
/// Read-only text box: the message of a confirm or prompt window, or a release note.
/// </summary>
public class UITextViewer : MonoBehaviour
{
	public UILabel label;

	public string Text
	{
		get
		{
			return label.text;
		}
		set
		{
			label.text = value;
		}
	}
}
