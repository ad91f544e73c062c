// Stand-in of the outside updater program that UpdateCheck runs. No network: with
// "/quickcheck /justcheck /noerr" it compares the program's version (Designer.exe beside it)
// with the version written in "update.version" beside it, and exits 0 (no update), 2 (an update
// is available) or 1 (error: the file is missing or unreadable). Without arguments it only exits.
using System;
using System.IO;
using System.Reflection;

static class Updater
{
	static int Main(string[] args)
	{
		if (Array.IndexOf(args, "/justcheck") < 0)
			return 0;
		string dir = AppDomain.CurrentDomain.BaseDirectory;
		try
		{
			Version available = new Version(File.ReadAllText(Path.Combine(dir, "update.version")).Trim());
			Version installed = AssemblyName.GetAssemblyName(Path.Combine(dir, "Designer.exe")).Version;
			return available > installed ? 2 : 0;
		}
		catch (Exception)
		{
			return 1;
		}
	}
}
