using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Program settings as key/value strings, kept in a "key=value" text file under
/// Application.persistentDataPath. Every SetValue writes the file at once.
/// </summary>
public static class Configuration
{
	const string FileName = "Configuration.txt";

	static Dictionary<string, string> _values;

	static string _FilePath
	{
		get { return Path.Combine(Application.persistentDataPath, FileName); }
	}

	/// <summary>
	/// Read once, on first use. Lines without '=' are skipped.
	/// </summary>
	static Dictionary<string, string> _Values
	{
		get
		{
			if (_values == null)
			{
				_values = new Dictionary<string, string>();

				if (File.Exists(_FilePath))
				{
					foreach (string line in File.ReadAllLines(_FilePath, Encoding.UTF8))
					{
						int idx = line.IndexOf('=');
						if (idx <= 0)
						{
							continue;
						}
						_values[line.Substring(0, idx)] = line.Substring(idx + 1);
					}
				}
			}
			return _values;
		}
	}

	/// <summary>
	/// The stored value, or an empty string when the key was never set.
	/// </summary>
	public static string GetValue(string key)
	{
		string value;
		if (_Values.TryGetValue(key, out value))
		{
			return value;
		}
		return string.Empty;
	}

	/// <summary>
	/// Stores the value and rewrites the settings file; null is stored as empty.
	/// </summary>
	public static void SetValue(string key, string value)
	{
		_Values[key] = value ?? string.Empty;

		StringBuilder sb = new StringBuilder();
		foreach (var pair in _Values)
		{
			sb.Append(pair.Key).Append('=').Append(pair.Value).Append('\n');
		}

		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(_FilePath, sb.ToString(), new UTF8Encoding(false));
	}

	/// <summary>
	/// True only for a stored "True" (any case); a missing or other value is false.
	/// </summary>
	public static bool GetBool(string key)
	{
		bool value;
		return bool.TryParse(GetValue(key), out value) && value;
	}
}
