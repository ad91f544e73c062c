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

		// From the user's culture: the languages that ship (the invariant culture counts as
		// English), else Unknown, which the program's Localization falls back from.
		public static SystemLanguage systemLanguage
		{
			get
			{
				string code = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
				if (code == "ko")
					return SystemLanguage.Korean;
				if (code == "en" || code == "iv")
					return SystemLanguage.English;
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
		English = 10,
		Korean = 23,
		Unknown = 42
	}
}
