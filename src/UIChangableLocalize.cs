using UnityEngine;

/// <summary>
/// Localizes a label whose text the code replaces with a key. Localize takes the label's text as
/// the new key, unless the text is still the one it showed last; a language change shows the
/// current key again in the new language. It localizes on Start and whenever it is enabled.
/// </summary>
public class UIChangableLocalize : MonoBehaviour
{
	UILabel _label;
	string _key;
	string _shown;
	bool _started;
	Localization _localization;

	void Awake()
	{
		_label = GetComponent<UILabel>();
	}

	void Start()
	{
		_localization = Localization.Instance;
		if (_localization != null)
		{
			_localization.onChangeLanguage += _OnChangeLanguage;
		}

		_started = true;
		Localize();
	}

	void OnEnable()
	{
		if (_started)
		{
			Localize();
		}
	}

	void OnDestroy()
	{
		if (_localization != null)
		{
			_localization.onChangeLanguage -= _OnChangeLanguage;
		}
	}

	public void Localize()
	{
		if (_label.text != _shown)
		{
			_key = _label.text;
		}
		_Show();
	}

	void _OnChangeLanguage(string language)
	{
		if (_key != null)
		{
			_Show();
		}
	}

	void _Show()
	{
		Localization localization = Localization.Instance;
		_shown = localization == null ? _key : localization.Get(_key);
		_label.text = _shown;
	}
}
