using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// What the start joins: every command of the menu reachable from a button, the shortcut hints
/// the settings show or hide, and the README's example input.
/// </summary>
public class StartTests : Host
{
	public StartTests()
	{
		BuildDesigner();
		Frames(5);
	}

	// The lines, then 10 frames and 8 a line.
	void Run(params string[] lines)
	{
		Run(FramesFor(10, 8, lines), lines);
	}

	Transform Find(string name)
	{
		return root.GetComponentsInChildren<Transform>(true).First(t => t.name == name);
	}

	[Fact]
	public void EveryMenuCommandHasAButton()
	{
		string[] names = root.GetComponentsInChildren<Transform>(true).Select(t => t.name).ToArray();
		// Copy has no case in MethodHandle (Ctrl+C copies), None is no command.
		foreach (MethodName m in Enum.GetValues(typeof(MethodName)))
		{
			if (m != MethodName.Copy && m != MethodName.None)
				Assert.Contains("Button " + m, names);
		}
	}

	[Fact]
	public void D26_ShortcutHints()
	{
		UILabel hint = Find("Button NewFile").Find("Shortcut").GetComponent<UILabel>();
		Assert.Equal("Ctrl+N", hint.text);
		Assert.Equal("Ctrl+Z", Find("Button Undo").Find("Shortcut").GetComponent<UILabel>().text);
		Assert.Null(Find("Button Release Notes").Find("Shortcut"));
		bool shown = hint.enabled;
		Run("key f9", "ui Toggle Hotkeys");
		Assert.Equal(!shown, hint.enabled);
		Assert.Equal((!shown).ToString(), Configuration.GetValue("hotkeys"));
		Run("ui Toggle Hotkeys");
		Assert.Equal(shown, hint.enabled);
	}

	[Fact]
	public void ReadmeExample()
	{
		// The README's lines, up to the confirmation (its OK ends the process).
		Run("key ctrl+g", "wait 5", "ui Gallery Category(Clone) #2", "ui Gallery Robot(Clone)", "ui Button Gallery", "wait 20",
			"ui Tab Play", "key space", "wait 120");
		Assert.NotNull(Robot.transform.Find("CTRL_C1[0]"));
		Assert.Equal(GUIMain2013.Mode.Play, Field<GUIMain2013.Mode>("_currentMode"));
		Assert.NotEqual("0", main._currentLabel.text);
		Run("quit", "wait 5");
		Assert.True(Win("Confirm").IsOpened);
		Run("ui Confirm Cancel");
		Assert.False(Win("Confirm").IsOpened);
	}
}
