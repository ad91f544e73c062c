using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The texts of the chosen language. Each language is a Resources text file
/// "Localization/&lt;SystemLanguage name&gt;" of "key = text" lines ("\n" in a text is a line break,
/// lines starting with "//" are comments). Get returns the key itself when the language has no
/// text for it, so English may leave out the keys that read as they are.
/// </summary>
public class Localization : SingletonBase<Localization>
{
	const string DefaultLanguage = "English";

	/// <summary>
	/// ISO 639-1 codes and the SystemLanguage names they stand for.
	/// </summary>
	static readonly string[,] _languages =
	{
		{ "en", "English" },
		{ "ko", "Korean" },
	};

	/// <summary>
	/// Called with the new language's name after ChangeLanguage has loaded it.
	/// </summary>
	public Action<string> onChangeLanguage;

	string _currentLanguageCode;
	Dictionary<string, string> _texts;

	/// <summary>
	/// The ISO 639-1 code of the loaded language, e.g. "ko".
	/// </summary>
	public string currentLanguageCode
	{
		get
		{
			_LoadDefault();
			return _currentLanguageCode;
		}
	}

	/// <summary>
	/// "ko" gives "Korean". An unknown code gives English.
	/// </summary>
	public static string ConvertIso639_1ToSystemLanguage(string code)
	{
		for (int i = 0; i < _languages.GetLength(0); i++)
		{
			if (string.Equals(_languages[i, 0], code, StringComparison.OrdinalIgnoreCase))
			{
				return _languages[i, 1];
			}
		}
		return DefaultLanguage;
	}

	static string _ConvertSystemLanguageToIso639_1(string language)
	{
		for (int i = 0; i < _languages.GetLength(0); i++)
		{
			if (_languages[i, 1] == language)
			{
				return _languages[i, 0];
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Loads the language by its SystemLanguage name ("Korean") and tells onChangeLanguage. A
	/// language without a file falls back to English.
	/// </summary>
	public void ChangeLanguage(string systemLanguageName)
	{
		TextAsset asset = Resources.Load("Localization/" + systemLanguageName, typeof(TextAsset)) as TextAsset;
		if (asset == null)
		{
			Debug.LogWarning("No localization for " + systemLanguageName + ", using " + DefaultLanguage);
			systemLanguageName = DefaultLanguage;
			asset = Resources.Load("Localization/" + systemLanguageName, typeof(TextAsset)) as TextAsset;
		}

		_texts = asset == null ? new Dictionary<string, string>() : _Parse(asset.text);
		_currentLanguageCode = _ConvertSystemLanguageToIso639_1(systemLanguageName);

		if (onChangeLanguage != null)
		{
			onChangeLanguage(systemLanguageName);
		}
	}

	/// <summary>
	/// The text of the key in the current language, or the key when there is none.
	/// </summary>
	public string Get(string key)
	{
		_LoadDefault();

		string text;
		if (key != null && _texts.TryGetValue(key, out text))
		{
			return text;
		}
		return key;
	}

	/// <summary>
	/// Before any ChangeLanguage, English is loaded quietly.
	/// </summary>
	void _LoadDefault()
	{
		if (_texts != null)
		{
			return;
		}

		TextAsset asset = Resources.Load("Localization/" + DefaultLanguage, typeof(TextAsset)) as TextAsset;
		_texts = asset == null ? new Dictionary<string, string>() : _Parse(asset.text);
		_currentLanguageCode = _ConvertSystemLanguageToIso639_1(DefaultLanguage);
	}

	/// <summary>
	/// "key = text" a line, split at the first '='; both sides trimmed.
	/// </summary>
	static Dictionary<string, string> _Parse(string data)
	{
		var texts = new Dictionary<string, string>();

		foreach (string rawLine in data.Split('\n'))
		{
			string line = rawLine.TrimEnd('\r');
			if (line.Trim().Length == 0 || line.TrimStart().StartsWith("//"))
			{
				continue;
			}

			int idx = line.IndexOf('=');
			if (idx <= 0)
			{
				continue;
			}

			texts[line.Substring(0, idx).Trim()] = line.Substring(idx + 1).Trim();
		}

		return texts;
	}
}
