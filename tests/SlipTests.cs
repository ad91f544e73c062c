using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The plain slips of the first commit (GAPS section 8), each through the job it broke.
/// </summary>
public class SlipTests : Host
{
	GUIMain2013 main;
	Robot robot;
	InputLines input;

	void Open()
	{
		GameObject screen = DesignerScene.Build();
		input = new InputLines(screen);
		Frames(5);
		main = (GUIMain2013)GUIMainBase.Instance;
		robot = Robot.Instance;
		robot.New();
		Do("key f3");
	}

	// Gives the input lines as the input device does, a few frames each.
	void Do(params string[] lines)
	{
		int frames = 3;
		foreach (string line in lines)
		{
			input.Enqueue(line);
			frames += line.StartsWith("wait ") ? int.Parse(line.Substring(5)) + 1 : 4;
		}
		for (int i = 0; i < frames; i++)
		{
			input.Frame();
			PlayerLoop.Frame();
		}
	}

	Part Add(string category, string key, Vector3 pos)
	{
		Part part = robot.AddPart((TextAsset)Resources.Load("XML/Part/" + category + "/" + key, typeof(TextAsset)));
		part.transform.parent = robot.transform;
		part.transform.localPosition = pos;
		part.GetComponent<BaseObject>().SaveTransform();
		Frames(1);
		return part;
	}

	[Fact]
	public void Probe()
	{
		Open();
		Add("Frame", "FRAME_1x3", Vector3.zero);
		Add("Frame", "FRAME_1x3", new Vector3(40f, 0f, 0f));
		main.SendMessage("DrawObjectList");
		Do("wait 2", "dump Object List");
		Console.WriteLine("mode " + main.GetType().GetProperty("currentMode", BindingFlags.NonPublic|BindingFlags.Instance|BindingFlags.Public).GetValue(main, null));
	}
}
