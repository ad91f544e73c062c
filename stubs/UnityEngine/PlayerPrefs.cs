// Stand-in of the Unity engine: PlayerPrefs, kept in a file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class PlayerPrefs
	{
		// key -> "i:", "f:" or "s:" followed by the value; null until read from the file.
		internal static Dictionary<string, string> s_Values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (s_Values == null)
				{
					s_Values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
					{
						foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0)
								s_Values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
						}
					}
				}
				return s_Values;
			}
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					b.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else
					b.Append(s[i]);
			}
			return b.ToString();
		}

		static void Set(string key, string typed)
		{
			Values[key] = typed;
			// Every set rewrites the whole file at once here, whereas Unity keeps changes in
			// memory and writes them to disk on Save or when the application quits.
			Save();
		}

		static string Get(string key, char kind)
		{
			string v;
			if (Values.TryGetValue(key, out v) && v.Length >= 2 && v[0] == kind)
				return v.Substring(2);
			return null;
		}

		public static void SetString(string key, string value) { Set(key, "s:" + value); }

		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			string v = Get(key, 's');
			return v ?? defaultValue;
		}

		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			StringBuilder b = new StringBuilder();
			foreach (KeyValuePair<string, string> kv in Values)
				b.Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value)).Append('\n');
			File.WriteAllText(FilePath, b.ToString(), new UTF8Encoding(false));
		}
	}
}
