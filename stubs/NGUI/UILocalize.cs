// Stand-in of the NGUI toolkit: shows the localized text of a key on the label beside it.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	/// <summary>
	/// Localization key; when empty the label's text is the key.
	/// </summary>
	public string key;

	protected UILabel label;

	string mLocalized;
	bool mStarted = false;

	void Start ()
	{
		mStarted = true;
		if (Localization.Instance != null) Localization.Instance.onChangeLanguage += OnChangeLanguage;
		Localize();
	}

	void OnEnable ()
	{
		if (mStarted) Localize();
	}

	void OnDestroy ()
	{
		if (mStarted && Localization.Instance != null) Localization.Instance.onChangeLanguage -= OnChangeLanguage;
	}

	void OnChangeLanguage (string language)
	{
		Localize();
	}

	/// <summary>
	/// Puts the key's text on the label. Text that other code put on the label since the last
	/// call becomes the new key.
	/// </summary>
	public virtual void Localize ()
	{
		if (label == null) label = GetComponent<UILabel>();
		if (mLocalized != null ? label.text != mLocalized : string.IsNullOrEmpty(key)) _ChangeKey(label.text);
		Localization loc = Localization.Instance;
		mLocalized = loc != null ? loc.Get(key) : key;
		label.text = mLocalized;
	}

	protected virtual void _ChangeKey (string text)
	{
		key = text;
	}
}
