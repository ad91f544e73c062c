using System;
using System.IO;
using Xunit;

/// <summary>
/// The check for updates: the outside updater beside the program answers from "update.version".
/// </summary>
public class UpdateTests : FileJobHost
{
	static readonly string VersionFile = Path.Combine(ProgramRun.Dir, "update.version");
	readonly string _updator = UpdateCheck._updatorName;

	/// <summary>
	/// The updater is looked for beside the process's exe: under the test runner that is the
	/// runner's own folder, so the tests name the updater built beside the program.
	/// </summary>
	public UpdateTests()
	{
		UpdateCheck._updatorName = Path.Combine(ProgramRun.Dir, "wyUpdate.exe");
	}

	public override void Dispose()
	{
		UpdateCheck._updatorName = _updator;
		base.Dispose();
	}

	/// <summary>Runs the action with "update.version" holding that version (null: no file).</summary>
	static void WithVersion(string version, Action action)
	{
		string kept = File.Exists(VersionFile) ? File.ReadAllText(VersionFile) : null;
		try
		{
			if (version == null)
				File.Delete(VersionFile);
			else
				File.WriteAllText(VersionFile, version);
			action();
		}
		finally
		{
			if (kept == null)
				File.Delete(VersionFile);
			else
				File.WriteAllText(VersionFile, kept);
		}
	}

	string Message
	{
		get { return main.messageWindow.textViewer.Text; }
	}

	[Fact]
	public void D29_CheckForUpdates()
	{
		Assert.True(File.Exists(UpdateCheck.FullPath), UpdateCheck.FullPath);
		WithVersion("99.0", () => Do("ui Button Check Updates"));
		Assert.True(Win("Confirm").IsOpened);
		Assert.Contains("Would you like to update?", main.confirmWindow.textViewer.Text);
		Do("ui Confirm Cancel");
		Assert.False(Win("Confirm").IsOpened);
	}

	[Fact]
	public void UpdaterAnswersReachTheirBranches()
	{
		WithVersion("0.1", () => Do("ui Button Check Updates"));
		Assert.Equal(UpdateCheck.UpdateCondition.NoUpdate, UpdateCheck.Instance.Update);
		Assert.Equal("You already have the latest version.", Message);
		Do("ui Message OK");
		WithVersion(null, () => Do("ui Button Check Updates"));
		Assert.Equal(UpdateCheck.UpdateCondition.Error, UpdateCheck.Instance.Update);
		Assert.Equal("Failed to check for updates.", Message);
	}

	[Fact]
	public void MissingUpdaterIsReported()
	{
		UpdateCheck._updatorName = Path.Combine(temp, "wyUpdate.exe");
		Do("ui Button Check Updates");
		Assert.Equal(UpdateCheck.UpdateCondition.NotExistUpdator, UpdateCheck.Instance.Update);
		Assert.True(Win("Message").IsOpened);
		Assert.Equal("Failed to check for updates.", Message);
	}

	[Fact]
	public void StartChecksOnceADay()
	{
		WithVersion("99.0", () =>
		{
			// Checked 23 hours ago: nothing is asked.
			Configuration.SetValue("LastUpdateCheckTime", DateTime.Now.AddHours(-23).ToString());
			Restart();
			Assert.False(Win("Confirm").IsOpened);
			// A day ago: the check runs, asks, and keeps its time.
			Configuration.SetValue("LastUpdateCheckTime", DateTime.Now.AddHours(-25).ToString());
			Restart();
			Assert.True(Win("Confirm").IsOpened);
			Assert.Contains("Would you like to update?", main.confirmWindow.textViewer.Text);
		});
		DateTime last = DateTime.Parse(Configuration.GetValue("LastUpdateCheckTime"));
		Assert.True(DateTime.Now - last < TimeSpan.FromMinutes(5));
	}
}
