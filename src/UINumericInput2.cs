/*
 * Numeric text input that filters typed characters through SybeVel.Helper.FilterNumeric, edits
 * mText itself and reports changes after a delay. Each edit sends OnInputChanged to this object,
 * which records the time. OnUpdate later sends functionName to eventReceiver, with this gameObject
 * as the argument, once the text is non-empty and no edit has come for more than _threshold
 * seconds.
 */
using UnityEngine;

public class UINumericInput2 : UIInput2 {

	float _time;
	public float _threshold = .5f;
	bool _changeInput = false;
	
	protected override void OnUpdate () {
		base.OnUpdate ();

		// With the default threshold of 0.5, an edit at 3.0 s is reported on the first frame after
		// 3.5 s, and the flag is cleared so that it is reported only once.
		if (eventReceiver != null && _changeInput &&
		    Mathf.Abs(_time - Time.time) > _threshold &&
		    !string.IsNullOrEmpty (mText)) {
			eventReceiver.SendMessage (functionName, 
			                          gameObject, 
			                          SendMessageOptions.DontRequireReceiver);
			_time = Time.time;
			_changeInput = false;
		}
	}


	void OnScroll ( float amount )
	{
	}
	
	protected override void OnInput (string input) {
		if (mDoInit) Init();
		
		input = SybeVel.Helper.FilterNumeric(input);
		
		if (selected && enabled && NGUITools.GetActive(gameObject))
		{
			// iOS and Android will take care of input differently
			if (Application.platform == RuntimePlatform.IPhonePlayer) return;
			if (Application.platform == RuntimePlatform.Android) return;
			for (int i = 0, imax = input.Length; i < imax; ++i)
			{
				char c = input[i];
				
				if (c == 8)
				{
					// Backspace
					if (mText.Length > 0)
					{
						mText = mText.Substring(0, mText.Length - 1);
						SendMessage("OnInputChanged", this, SendMessageOptions.DontRequireReceiver);
					}
				}
				else if (c == '\r' || c == '\n')
				{
					
					// Enter submits unless the label is multi-line and Ctrl is held. Submitting
					// deselects the input and returns, so any characters after it in this input
					// are dropped and UpdateLabel is not called here.
					if (!label.multiLine || (!Input.GetKey(KeyCode.LeftControl) && !Input.GetKey(KeyCode.RightControl)))
					{
						current = this;
						if (onSubmit != null) 
						{
							onSubmit(mText);
						}
						
						if (eventReceiver == null)
						{
							eventReceiver = gameObject;
						}
						
						current = null;
						selected = false;
						return;
					}
					
					if (validator != null) 
					{
						c = validator(mText, c);
					}
					// A validator that returns character zero rejects the key.
					if (c == (char)0)
					{
						continue;
					}
					if (c == '\n' || c == '\r')
					{
						if (label.multiLine)
						{
							mText += '\n';
						}
					}
					else
					{
						mText += c;
					}
					SendMessage("OnInputChanged", this, SendMessageOptions.DontRequireReceiver);
				}
				else if (c >= ' ')
				{
					if (validator != null) 
					{
						c = validator(mText, c);
					}
					if (c == (char)0)
					{
						continue;
					}
					mText += c;
					SendMessage("OnInputChanged", this, SendMessageOptions.DontRequireReceiver);
				}
			}
			UpdateLabel();
		}
	}
	void OnInputChanged ()
	{
		_time = Time.time;
		_changeInput = true;
	}

}
