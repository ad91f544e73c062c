// Stand-in of the Unity engine: Application, the player's environment and its quit.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public sealed class Application
	{
		static string s_DataPath;
		static string s_PersistentDataPath;

		internal static string BaseDirectory
		{
			get
			{
				string dir = AppDomain.CurrentDomain.BaseDirectory;
				return dir.TrimEnd('/', '\\');
			}
		}

		internal static string ProductName
		{
			get
			{
				Assembly entry = Assembly.GetEntryAssembly();
				return entry != null ? entry.GetName().Name : "Player";
			}
		}

		// The program's folder (forward slashes, as Unity). Settable by the start and tests.
		public static string dataPath
		{
			get { return s_DataPath ?? BaseDirectory.Replace('\\', '/'); }
			set { s_DataPath = value; }
		}

		// The user's writable folder of the program. Settable by the start and tests.
		public static string persistentDataPath
		{
			get
			{
				if (s_PersistentDataPath != null)
					return s_PersistentDataPath;
				string home = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
				return Path.Combine(Path.Combine(home, "unity3d"), ProductName).Replace('\\', '/');
			}
			set { s_PersistentDataPath = value; }
		}

		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }

		public static RuntimePlatform platform
		{
			get
			{
				if (Path.DirectorySeparatorChar == '\\')
					return RuntimePlatform.WindowsPlayer;
				if (Directory.Exists("/System/Library/CoreServices"))
					return RuntimePlatform.OSXPlayer;
				return RuntimePlatform.LinuxPlayer;
			}
		}

		// From the user's culture (the invariant culture counts as English).
		public static SystemLanguage systemLanguage
		{
			get
			{
				CultureInfo c = CultureInfo.CurrentUICulture;
				if (c.Equals(CultureInfo.InvariantCulture) || c.TwoLetterISOLanguageName == "iv")
					return SystemLanguage.English;
				if (c.TwoLetterISOLanguageName == "zh")
				{
					string n = c.Name.ToLowerInvariant();
					bool traditional = n.Contains("hant") || n.EndsWith("-tw") || n.EndsWith("-hk") || n.EndsWith("-mo");
					return traditional ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
				}
				if (c.TwoLetterISOLanguageName == "nb" || c.TwoLetterISOLanguageName == "nn" || c.TwoLetterISOLanguageName == "no")
					return SystemLanguage.Norwegian;
				if (c.TwoLetterISOLanguageName == "hu")
					return SystemLanguage.Hungarian;
				CultureInfo neutral = c.IsNeutralCulture || c.Parent == null || c.Parent.Equals(CultureInfo.InvariantCulture) ? c : c.Parent;
				string english = neutral.EnglishName.Split(' ', '(')[0];
				foreach (string name in Enum.GetNames(typeof(SystemLanguage)))
				{
					if (name == english)
						return (SystemLanguage)Enum.Parse(typeof(SystemLanguage), name);
				}
				return SystemLanguage.Unknown;
			}
		}

		// No browser is started: the address is printed.
		public static void OpenURL(string url)
		{
			Console.Out.WriteLine("OpenURL: " + url);
		}

		public static void Quit()
		{
			PlayerLoop.Quit();
		}

		public static void CancelQuit()
		{
			PlayerLoop.CancelQuit();
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		OSXWebPlayer = 3,
		OSXDashboardPlayer = 4,
		WindowsWebPlayer = 5,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		PS3 = 9,
		XBOX360 = 10,
		Android = 11,
		NaCl = 12,
		LinuxPlayer = 13,
		FlashPlayer = 15
	}

	public enum SystemLanguage
	{
		Afrikaans = 0,
		Arabic = 1,
		Basque = 2,
		Belarusian = 3,
		Bulgarian = 4,
		Catalan = 5,
		Chinese = 6,
		Czech = 7,
		Danish = 8,
		Dutch = 9,
		English = 10,
		Estonian = 11,
		Faroese = 12,
		Finnish = 13,
		French = 14,
		German = 15,
		Greek = 16,
		Hebrew = 17,
		Hugarian = 18,
		Icelandic = 19,
		Indonesian = 20,
		Italian = 21,
		Japanese = 22,
		Korean = 23,
		Latvian = 24,
		Lithuanian = 25,
		Norwegian = 26,
		Polish = 27,
		Portuguese = 28,
		Romanian = 29,
		Russian = 30,
		SerboCroatian = 31,
		Slovak = 32,
		Slovenian = 33,
		Spanish = 34,
		Swedish = 35,
		Thai = 36,
		Turkish = 37,
		Ukrainian = 38,
		Vietnamese = 39,
		ChineseSimplified = 40,
		ChineseTraditional = 41,
		Unknown = 42,
		Hungarian = 18
	}
}
