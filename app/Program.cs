using System;
using System.Globalization;
using System.Threading;
using UnityEngine;

/// <summary>
/// The player's part: builds the chosen screen, feeds it the user's actions from standard input
/// and runs frames until the program quits.
///   Designer.exe [design.dgn]   the designer (GUIMainBase reads the file from argument 1)
///   Designer.exe --composer     the composer
/// </summary>
public static class Program
{
	[STAThread]
	public static void Main(string[] args)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.InvariantCulture;
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;

		bool composer = args.Length > 0 && args[0] == "--composer";
		GameObject screen = composer ? ComposerScene.Build() : DesignerScene.Build();

		InputLines input = new InputLines(screen);
		input.StartReading(Console.In);
		PlayerLoop.Run(input.Frame);
	}
}
