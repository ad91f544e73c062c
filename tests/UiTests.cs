using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class UiTests : Host
{
	readonly ITestOutputHelper _out;
	GameObject _root;
	GUIMain2013 _main;
	InputLines _input;

	public UiTests(ITestOutputHelper output)
	{
		_out = output;
	}

	void Start()
	{
		_root = DesignerScene.Build();
		_main = _root.GetComponentInChildren<GUIMain2013>();
		_input = new InputLines(_root);
		Frames(5);
	}

	void Run(params string[] lines)
	{
		foreach (string l in lines) _input.Enqueue(l);
		for (int i = 0; i < 200; i++) { _input.Frame(); PlayerLoop.Frame(); }
	}

	[Fact]
	public void Explore()
	{
		Start();
		Run("key ctrl+g", "wait 3", "dump Gallery Window");
		_out.WriteLine("picked " + _main._ObjectList.ItemCount);
	}
}
