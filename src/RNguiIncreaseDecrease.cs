using System.Globalization;
using UnityEngine;

/// <summary>
/// Arrow-key steps for a numeric input: while it is on top of keyFocusedStack, GUIMainBase calls
/// CheckPressArrowKey (Up/Right add a step, Down/Left take one). A change tells the input
/// "OnInputChanged", as typing does, so a UINumericInput2 sends it on.
/// </summary>
public class RNguiIncreaseDecrease : MonoBehaviour
{
	public static DontOverlapStack<RNguiIncreaseDecrease> keyFocusedStack = new DontOverlapStack<RNguiIncreaseDecrease>();

	public UIInput input;
	public float step = 1f;

	/// <summary>
	/// Clicking the control gives it the arrow keys.
	/// </summary>
	void OnPress(bool pressed)
	{
		if (pressed)
		{
			keyFocusedStack.Current = this;
		}
	}

	public void CheckPressArrowKey()
	{
		if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.RightArrow))
		{
			_Step(step);
		}
		else if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.LeftArrow))
		{
			_Step(-step);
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
