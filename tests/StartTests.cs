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
	readonly GameObject _root;
	readonly GUIMain2013 _main;
	readonly InputLines _input;

	public StartTests()
	{
		Configuration.SetValue("LastUpdateCheckTime", DateTime.Now.ToString());
		_root = DesignerScene.Build();
		_main = _root.GetComponentInChildren<GUIMain2013>();
		_main.GetType().GetField("_directlyLoading", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(_main, false);
		_input = new InputLines(_root);
		Frames(5);
	}

	void Run(params string[] lines)
	{
		int frames = 10;
		foreach (string l in lines)
		{
			_input.Enqueue(l);
			frames += l.StartsWith("wait ") ? int.Parse(l.Substring(5)) : 8;
		}
		for (int i = 0; i < frames; i++) { _input.Frame(); PlayerLoop.Frame(); }
	}

	Transform Find(string name)
	{
		return _root.GetComponentsInChildren<Transform>(true).First(t => t.name == name);
	}

	[Fact]
	public void EveryMenuCommandHasAButton()
	{
		string[] names = _root.GetComponentsInChildren<Transform>(true).Select(t => t.name).ToArray();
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
		Assert.NotNull(_main.robot.transform.Find("CTRL_C1[0]"));
		Assert.Equal(GUIMain2013.Mode.Play, _main.GetType().GetField("_currentMode", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(_main));
		Assert.NotEqual("0", _main._currentLabel.text);
		Run("quit", "wait 5");
		Assert.True(Find("Confirm Window").GetComponent<Window>().IsOpened);
		Run("ui Confirm Cancel");
		Assert.False(Find("Confirm Window").GetComponent<Window>().IsOpened);
	}
}
