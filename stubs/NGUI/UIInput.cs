// Stand-in of the NGUI toolkit: text input field. While selected it takes the typed characters.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public delegate char Validator (string currentText, char nextChar);
	public delegate void OnSubmit (string inputString);

	/// <summary>
	/// The input being submitted, during the submit call.
	/// </summary>
	static public UIInput current;

	public UILabel label;
	public Validator validator;
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";
	public OnSubmit onSubmit;

	protected string mText = "";
	protected bool mDoInit = true;
	string mDefaultText = "";

	/// <summary>
	/// The entered text (without the label's default text).
	/// </summary>
	public virtual string text
	{
		get
		{
			if (mDoInit) Init();
			return mText;
		}
		set
		{
			if (mDoInit) Init();
			mText = value ?? "";
			UpdateLabel();
		}
	}

	/// <summary>
	/// Whether the input has keyboard focus (is UICamera's selected object).
	/// </summary>
	public bool selected
	{
		get { return UICamera.selectedObject == gameObject; }
		set
		{
			if (!value && UICamera.selectedObject == gameObject) UICamera.selectedObject = null;
			else if (value) UICamera.selectedObject = gameObject;
		}
	}

	/// <summary>
	/// Finds the label; its starting text is the default text shown while the input is empty.
	/// </summary>
	protected void Init ()
	{
		if (mDoInit)
		{
			mDoInit = false;
			if (label == null) label = GetComponentInChildren<UILabel>();
			if (label != null) mDefaultText = label.text;
			else enabled = false;
		}
	}

	/// <summary>
	/// Shows the text on the label, or the default text when empty and not selected.
	/// </summary>
	protected void UpdateLabel ()
	{
		if (mDoInit) Init();
		if (label == null) return;
		label.text = (string.IsNullOrEmpty(mText) && !selected) ? mDefaultText : mText;
	}

	protected virtual void OnSelect (bool isSelected)
	{
		if (mDoInit) Init();
		if (label != null && enabled && NGUITools.GetActive(gameObject))
		{
			// On selection the label's text becomes the text being edited.
			if (isSelected) mText = (label.text == mDefaultText) ? "" : label.text;
			UpdateLabel();
		}
	}

	void Update ()
	{
		OnUpdate();
	}

	/// <summary>
	/// Feeds the typed characters of this frame to OnInput while selected.
	/// </summary>
	protected virtual void OnUpdate ()
	{
		if (mDoInit) Init();
		if (selected)
		{
			string input = Input.inputString;
			if (!string.IsNullOrEmpty(input)) OnInput(input);
		}
	}

	/// <summary>
	/// Applies typed characters: '\b' deletes the last one, Return submits (Ctrl+Return adds a
	/// line on a multi-line label), others pass the validator. Each change sends OnInputChanged.
	/// </summary>
	protected virtual void OnInput (string input)
	{
		if (mDoInit) Init();

		if (selected && enabled && NGUITools.GetActive(gameObject))
		{
			for (int i = 0, imax = input.Length; i < imax; ++i)
			{
				char c = input[i];

				if (c == '\b')
				{
					if (mText.Length > 0)
					{
						mText = mText.Substring(0, mText.Length - 1);
						SendMessage("OnInputChanged", this, SendMessageOptions.DontRequireReceiver);
					}
				}
				else if (c == '\r' || c == '\n')
				{
					if (!label.multiLine || (!Input.GetKey(KeyCode.LeftControl) && !Input.GetKey(KeyCode.RightControl)))
					{
						current = this;
						if (onSubmit != null) onSubmit(mText);
						if (eventReceiver == null) eventReceiver = gameObject;
						eventReceiver.SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
						current = null;
						selected = false;
						return;
					}

					if (validator != null) c = validator(mText, c);
					if (c == 0) continue;
					if (c == '\n' || c == '\r')
					{
						if (label.multiLine) mText += "\n";
					}
					else mText += c;
					SendMessage("OnInputChanged", this, SendMessageOptions.DontRequireReceiver);
				}
				else if (c >= ' ')
				{
					if (validator != null) c = validator(mText, c);
					if (c == 0) continue;
					mText += c;
					SendMessage("OnInputChanged", this, SendMessageOptions.DontRequireReceiver);
				}
			}
			UpdateLabel();
		}
	}
}
