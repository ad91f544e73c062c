using System.Globalization;
using UnityEngine;

/// <summary>
/// Arrow-key steps for a numeric input: while it is on top of keyFocusedStack, GUIMainBase calls
/// CheckPressArrowKey (Up/Right add one, Down/Left take one). A change tells the input
/// "OnInputChanged", as typing does, so a UINumericInput2 sends it on.
/// </summary>
public class RNguiIncreaseDecrease : MonoBehaviour
{
	public static DontOverlapStack<RNguiIncreaseDecrease> keyFocusedStack = new DontOverlapStack<RNguiIncreaseDecrease>();

	public UIInput input;

	/// <summary>
	/// Pressing the control gives it the arrow keys, and takes them from the lists.
	/// </summary>
	void OnPress(bool pressed)
	{
		if (pressed)
		{
			keyFocusedStack.Current = this;
			while (UIItemsRootControl.keyFocusedStack.RemoveCurrent()) { }
		}
	}

	/// <summary>
	/// The keys are the control's while it stays the selected UI object.
	/// </summary>
	public void CheckPressArrowKey()
	{
		if (UICamera.selectedObject != gameObject)
		{
			return;
		}
		if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.RightArrow))
		{
			_Step(1f);
		}
		else if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.LeftArrow))
		{
			_Step(-1f);
		}
	}

	/// <summary>
	/// Text that is not a number counts as 0.
	/// </summary>
	void _Step(float delta)
	{
		float value;
		if (!float.TryParse(input.text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
		{
			value = 0f;
		}

		input.text = (value + delta).ToString(CultureInfo.InvariantCulture);
		input.SendMessage("OnInputChanged", input, SendMessageOptions.DontRequireReceiver);
	}
}
