using UnityEngine;

/// <summary>
/// UIInput that tells which input holds the keyboard: FocusedInput is the selected one, or null.
/// </summary>
public class UIInput2 : UIInput
{
	static UIInput2 _focusedInput;

	/// <summary>
	/// The input that is selected now; one that lost its selection or was disabled no longer
	/// counts.
	/// </summary>
	public static UIInput2 FocusedInput
	{
		get
		{
			if (_focusedInput != null && (!_focusedInput.selected || !_focusedInput.enabled
				|| !_focusedInput.gameObject.activeInHierarchy))
			{
				_focusedInput = null;
			}
			return _focusedInput;
		}
	}

	protected override void OnSelect(bool isSelected)
	{
		base.OnSelect(isSelected);

		if (isSelected)
		{
			_focusedInput = this;
		}
		else if (_focusedInput == this)
		{
			_focusedInput = null;
		}
	}
}
