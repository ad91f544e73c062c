using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The designer's file jobs and the jobs of its menu bar, run from the start: the screen built by
/// DesignerScene, input given as InputLines.
/// </summary>
public class FileJobTests : FileJobHost
{
	[Fact]
	public void D1_StartOpensDesignFromCommandLine()
	{
		string output = ProgramRun.Run(temp, Example("OLLO", "TWO_PLATES"), "wait 40", "dump Robot", "quit", "wait 3", "ui Confirm OK");
		Assert.Contains("DIRECT LOAD TEST", output);
		Assert.Contains("FRAME_1x3[1]", output);
	}

	[Fact]
	public void D2_SwitchMode()
	{
		Do("key f3");
		Assert.Equal(GUIMain2013.Mode.Assembly, Mode);
		Assert.True(Win("Assembly Panel").IsOpened);
		Do("ui Tab History");
		Assert.Equal(GUIMain2013.Mode.History, Mode);
		Assert.False(Win("Assembly Panel").IsOpened);
		Do("key f1");
		Assert.Equal(GUIMain2013.Mode.Main, Mode);
	}

	[Fact]
	public void D3_NewDesignAsksFirstWhenEdited()
	{
		Do("key ctrl+g", "ui Button Gallery");
		Do(30, "key f3", "ui Button CenterToOrigin");
		Do("key ctrl+n");
		Assert.True(Win("Confirm").IsOpened);
		Do("ui Confirm Cancel");
		Assert.NotEmpty(Objects);
		Do("key ctrl+n", "ui Confirm OK");
		Assert.Empty(Objects);
		Assert.Equal(GUIMain2013.Mode.Assembly, Mode);
	}

	[Fact]
	public void D4_OpenDesignFile()
	{
		Dialog("key ctrl+o", "Open", null, 5);
		Assert.Empty(Objects);
		Dialog("key ctrl+o", "Open", Example("STEM", "SERVO_ARM"), 30);
		Assert.Contains(Objects, o => o.name.StartsWith("SERVO_A1"));
		Assert.Equal(GUIMain2013.Mode.Preview, Mode);
	}

	[Fact]
	public void D5_SaveAndSaveAs()
	{
		string kept = Path.Combine(temp, "kept.dgn");
		string other = Path.Combine(temp, "other.dgn");
		File.WriteAllText(kept, "kept");
		Do(30, "key ctrl+g", "ui Button Gallery");
		// Save as onto an existing file, declined: the file stays, and the next save asks anew.
		Dialog("key ctrl+shift+s", "Save", kept, 5);
		Assert.True(Win("Confirm").IsOpened);
		Do("ui Confirm Cancel");
		Assert.Equal("kept", File.ReadAllText(kept));
		Dialog("key ctrl+s", "Save", other, 5);
		Assert.Contains("<Robot>", File.ReadAllText(other));
		// Save as onto it, accepted (once the "saved" notice is closed).
		Do("ui Message OK");
		Dialog("key ctrl+shift+s", "Save", kept, 5);
		Do("ui Confirm OK");
		Assert.Contains("<Robot>", File.ReadAllText(kept));
	}

	[Fact]
	public void D6_AutosaveAndRestore()
	{
		string tmp = Path.Combine(temp, "design.tmp");
		Do(30, "key ctrl+g", "ui Button Gallery");
		Do("key f3", "ui Button CenterToOrigin");
		Assert.False(File.Exists(tmp));
		Do(70);
		Assert.True(File.Exists(tmp));
		// The next start offers to restore it.
		Restart();
		Assert.True(Win("Confirm").IsOpened);
		Do(30, "ui Confirm OK");
		Assert.NotEmpty(Objects);
	}

	[Fact]
	public void D7_OpenExampleFromGallery()
	{
		Do("key ctrl+g");
		Assert.True(Win("Gallery").IsOpened);
		Do("ui Gallery Category(Clone) #2", "ui Gallery Robot(Clone)");
		Do(30, "ui Button Gallery");
		Assert.Contains(Objects, o => o.name.StartsWith("CTRL_C1"));
		Assert.Equal(GUIMain2013.Mode.Preview, Mode);
	}

	[Fact]
	public void D30_OpenHomepageAndSupport()
	{
		string output = Logged(() => Do("ui Button Homepage", "ui Button Support"));
		Assert.Contains("OpenURL: http://www.", output);
		Assert.Contains("OpenURL: http://support.", output);
	}

	[Fact]
	public void D31_QuitAsksFirst()
	{
		// Quitting ends the process, so the program runs as a child here. An edited design asks
		// whether to go on without saving, then whether to quit; Cancel to either keeps it running.
		string output = ProgramRun.Run(temp, null, "wait 10", "key ctrl+g", "wait 3", "ui Button Gallery", "wait 30", "key f3",
			"ui Button CenterToOrigin", "wait 5", "quit", "wait 3", "ui Confirm Cancel", "wait 3", "ui Button Quit", "wait 3",
			"ui Confirm OK", "wait 3", "ui Confirm Cancel", "wait 3", "dump Robot",
			"ui Button Quit", "wait 3", "ui Confirm OK", "wait 3", "ui Confirm OK", "wait 30", "dump Robot");
		int first = output.IndexOf("Robot" + Environment.NewLine);
		Assert.True(first >= 0, output);
		Assert.Equal(-1, output.IndexOf("Robot" + Environment.NewLine, first + 1));
	}
}

/// <summary>
/// The designer screen built as the start builds it, with input lines and the state tests read.
/// </summary>
public abstract class FileJobHost : Host
{
	protected FileJobHost()
	{
		Start();
	}

	protected void Start()
	{
		BuildDesigner();
		Do(10);
	}

	/// <summary>The program started again in the same folders.</summary>
	protected void Restart()
	{
		StopDialogThreads();
		PlayerLoop.Reset();
		Start();
	}

	/// <summary>Gives each line, then lets frames pass (5 after each line).</summary>
	protected void Do(params string[] lines)
	{
		Do(5, lines);
	}

	protected void Do(int frames, params string[] lines)
	{
		foreach (string line in lines)
			Run(5, line);
		Run(frames);
	}

	protected GUIMain2013.Mode Mode
	{
		get { return Field<GUIMain2013.Mode>("_currentMode"); }
	}

	/// <summary>The design's objects: the robot's children that are still there.</summary>
	protected Transform[] Objects
	{
		get
		{
			Transform robot = main.robot.transform;
			System.Collections.Generic.List<Transform> list = new System.Collections.Generic.List<Transform>();
			for (int i = 0; i < robot.childCount; i++)
			{
				if (robot.GetChild(i).gameObject.activeSelf)
					list.Add(robot.GetChild(i));
			}
			return list.ToArray();
		}
	}
}

/// <summary>The program itself, run as a child process with input lines.</summary>
public static class ProgramRun
{
	public static string Dir
	{
		get { return AppDomain.CurrentDomain.BaseDirectory; }
	}

	/// <summary>Runs Designer.exe [design] with the lines on its input; returns its output.</summary>
	public static string Run(string home, string design, params string[] lines)
	{
		ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(Dir, "Designer.exe") + "\"" + (design != null ? " \"" + design + "\"" : string.Empty));
		info.UseShellExecute = false;
		info.RedirectStandardInput = true;
		info.RedirectStandardOutput = true;
		info.RedirectStandardError = true;
		info.WorkingDirectory = Dir;
		info.EnvironmentVariables["XDG_CONFIG_HOME"] = home;
		info.EnvironmentVariables["MONO_IOMAP"] = "all";
		using (Process p = Process.Start(info))
		{
			System.Threading.Tasks.Task<string> error = p.StandardError.ReadToEndAsync();
			System.Threading.Tasks.Task<string> output = p.StandardOutput.ReadToEndAsync();
			try
			{
				foreach (string line in lines)
					p.StandardInput.WriteLine(line);
				p.StandardInput.Flush();
			}
			catch (IOException)
			{
				// Ended before reading its input: the output tells why.
			}
			bool ended = p.WaitForExit(60000);
			if (!ended)
				p.Kill();
			string all = output.Result + error.Result;
			Assert.True(ended, "the program did not end: " + all);
			return all;
		}
	}
}
