using System.Globalization;
using UnityEngine;

/// <summary>
/// Plus/minus steps for a numeric input. Its buttons step the value and give the control the
/// arrow keys: while it is on top of keyFocusedStack, GUIMainBase calls CheckPressArrowKey
/// (Up/Right add a step, Down/Left take one). A change tells the input "OnInputChanged", as
/// typing does, so a UINumericInput2 sends it on.
/// </summary>
public class RNguiIncreaseDecrease : MonoBehaviour
{
	public static DontOverlapStack<RNguiIncreaseDecrease> keyFocusedStack = new DontOverlapStack<RNguiIncreaseDecrease>();

	public UIInput input;
	public UICommonButton increaseButton;
	public UICommonButton decreaseButton;
	public float step = 1f;
	public float min = -10000f;
	public float max = 10000f;

	void Awake()
	{
		if (increaseButton != null)
		{
			increaseButton.onClick += () =>
			{
				keyFocusedStack.Current = this;
				Increase();
			};
		}
		if (decreaseButton != null)
		{
			decreaseButton.onClick += () =>
			{
				keyFocusedStack.Current = this;
				Decrease();
			};
		}
	}

	/// <summary>
	/// Clicking the control itself also gives it the arrow keys.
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
			Increase();
		}
		else if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.LeftArrow))
		{
			Decrease();
		}
	}

	public void Increase()
	{
		_Step(step);
	}

	public void Decrease()
	{
		_Step(-step);
	}

	/// <summary>
	/// Text that is not a number counts as 0. The result is clamped to min..max.
	/// </summary>
	void _Step(float delta)
	{
		float value;
		if (!float.TryParse(input.text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
		{
			value = 0f;
		}

		value = Mathf.Clamp(value + delta, min, max);

		input.text = value.ToString(CultureInfo.InvariantCulture);
		input.SendMessage("OnInputChanged", input, SendMessageOptions.DontRequireReceiver);
	}
}
