// Stand-in of the NGUI toolkit: checkbox; a click flips it.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public UISprite checkSprite;
	public bool startsChecked = true;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";

	bool mChecked = true;
	bool mStarted = false;

	/// <summary>
	/// The state. A change fades the check sprite and sends functionName to eventReceiver with the
	/// state.
	/// </summary>
	public bool isChecked
	{
		get { return mChecked; }
		set { Set(value); }
	}

	void Awake ()
	{
		mChecked = startsChecked;
		ForceUpdateColor();
	}

	void Start ()
	{
		// The starting state is announced once.
		if (eventReceiver == null) eventReceiver = gameObject;
		mChecked = !startsChecked;
		mStarted = true;
		Set(startsChecked);
	}

	void OnClick ()
	{
		if (enabled) isChecked = !isChecked;
	}

	void Set (bool state)
	{
		if (!mStarted)
		{
			mChecked = state;
			startsChecked = state;
			ForceUpdateColor();
		}
		else if (mChecked != state)
		{
			mChecked = state;
			if (checkSprite != null)
			{
				Color c = checkSprite.color;
				c.a = mChecked ? 1f : 0f;
				TweenColor.Begin(checkSprite.gameObject, 0.2f, c);
			}
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Sets the check sprite's alpha to the state at once, ending any fade.
	/// </summary>
	public void ForceUpdateColor ()
	{
		if (checkSprite == null) return;
		Color c = checkSprite.color;
		c.a = mChecked ? 1f : 0f;
		TweenColor tc = checkSprite.GetComponent<TweenColor>();
		if (tc != null)
		{
			tc.color = c;
			tc.enabled = false;
		}
		else checkSprite.color = c;
	}
}
