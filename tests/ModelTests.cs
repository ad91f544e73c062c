using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using UnityEngine;
using Xunit;

/// <summary>
/// The design model as the main screen drives it: Robot, its parts, fixers, cables, groups and
/// steps, the undo commands and the slide show, on the designer screen built by the start.
/// </summary>
public class ModelTests : Host
{
	GUIMain2013 main;
	Robot robot;

	void Open()
	{
		DesignerScene.Build();
		Frames(5);
		main = (GUIMain2013)GUIMainBase.Instance;
		robot = Robot.Instance;
		robot.New();
		Frames(1);
	}

	static TextAsset Asset(string path)
	{
		return (TextAsset)Resources.Load(path, typeof(TextAsset));
	}

	// As the main screen's AddPart: a part from its definition, under the robot, then placed.
	Part Add(string category, string key, Vector3 pos, float yaw = 0f)
	{
		Part part = robot.AddPart(Asset("XML/Part/" + category + "/" + key));
		part.transform.parent = robot.transform;
		part.transform.localPosition = pos;
		part.transform.localRotation = Quaternion.Euler(0f, yaw, 0f);
		part.GetComponent<BaseObject>().SaveTransform();
		Frames(1);
		return part;
	}

	static SnapPoint Snap(Part part, int hole, string point)
	{
		return ((Hole)part.holes[hole]).transform.Find(point).GetComponent<SnapPoint>();
	}

	static object Call(object target, string name, params object[] args)
	{
		foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			ParameterInfo[] ps = m.GetParameters();
			if (m.Name != name || ps.Length != args.Length)
			{
				continue;
			}
			bool fits = true;
			for (int i = 0; i < ps.Length; i++)
			{
				fits &= args[i] == null || ps[i].ParameterType.IsInstanceOfType(args[i]);
			}
			if (fits)
			{
				return m.Invoke(target, args);
			}
		}
		throw new MissingMethodException(target.GetType().Name, name);
	}

	void Load(string path)
	{
		robot.Load(path, LoadOption.Design);
		for (int i = 0; i < 100 && !robot.DoneLoad; i++)
		{
			Frames(1);
		}
	}

	static void Near(Vector3 expected, Vector3 actual, float eps = 0.01f)
	{
		Assert.True((expected - actual).magnitude < eps, "expected " + expected + " got " + actual);
	}

	static void Near(Quaternion expected, Quaternion actual)
	{
		Assert.True(Quaternion.Angle(expected, actual) < 0.1f, "expected " + expected + " got " + actual);
	}

	// Every saved object of the design: guid -> kind, key, parent guid, local pose, events.
	Dictionary<int, string> Snapshot()
	{
		Dictionary<int, string> d = new Dictionary<int, string>();
		foreach (BaseComponent bc in robot.GetComponentsInChildren<BaseComponent>())
		{
			if (!bc.gameObject.activeInHierarchy)
			{
				continue;
			}
			BaseComponent parent = bc.transform.parent.GetComponent<BaseComponent>();
			string key = bc is Part ? ((Part)bc).key : bc is Fixer ? ((Fixer)bc).key : bc is Cable ? ((Cable)bc).key : "group";
			string s = key + " in " + (parent == null ? "robot" : parent.guid.ToString())
				+ " at " + Common.VectorToString(Round(bc.transform.localPosition))
				+ " " + Common.VectorToString(Round(bc.transform.localRotation.eulerAngles));
			foreach (AniSlideEvent e in bc.GetComponents<AniSlideEvent>().OrderBy(x => x.Index))
			{
				s += " | " + e.Index + " " + e.type + " " + Common.VectorToString(Round(e.startMovePos)) + Common.VectorToString(Round(e.endMovePos))
					+ Common.VectorToString(Round(e.viewPos)) + Common.VectorToString(Round(e.viewLookAtPos));
			}
			d.Add(bc.guid, s);
		}
		return d;
	}

	static Vector3 Round(Vector3 v)
	{
		return new Vector3(Mathf.Round(v.x * 100f) / 100f, Mathf.Round(v.y * 100f) / 100f, Mathf.Round(v.z * 100f) / 100f);
	}

	[Fact]
	public void SaveLoad_RoundTripKeepsTheWholeDesign()
	{
		Open();
		Part frame = Add("Frame", "FRAME_1x3", new Vector3(0f, 0f, 0f));
		Part servo = Add("Actuator", "SERVO_A1", new Vector3(40f, 0f, 0f), 90f);
		Part ctrl = Add("Controller", "CTRL_C1", new Vector3(-40f, 0f, 10f));
		// Holes and ports are built from the definitions.
		Assert.Equal(new[] { 3, 0 }, new[] { frame.holes.Count, frame.ports.Count });
		Assert.Equal(new[] { 3, 1 }, new[] { servo.holes.Count, servo.ports.Count });

		Vector3 depth = Vector3.zero;
		Fixer rivet = robot.AttachFixer(Asset("XML/Fixer/RIVET_3"), Snap(frame, 1, "top"), ref depth, false);
		Cable cable = robot.AttachCable(Asset("XML/Cable/CABLE_3P"), (Port)servo.ports[0], ref depth);
		Assert.Same(frame.transform, rivet.transform.parent);
		Assert.Same(servo.transform, cable.transform.parent);
		Group group = robot.CreateGroup(new[] { servo.GetComponent<BaseObject>(), ctrl.GetComponent<BaseObject>() });
		Call(main, "MakeDefaultHistory", robot.gameObject);
		int steps = robot.aniSlideShow.eventCount;
		Assert.True(steps >= 10, "steps: " + steps);
		robot.viewPos = new Vector3(1f, 2f, -300f);
		robot.viewLookAtPos = new Vector3(4f, 5f, 6f);
		servo.GetComponent<CtrlTable>().GetItem(30).initValue = 700;
		robot.name = "Arm";
		robot.author = "Tester";
		robot.description = "two parts & a <group>";
		robot.image = new Texture2D(4, 4);
		robot.image.SetPixel(1, 2, Color.red);
		robot.image.Apply();
		Dictionary<int, string> before = Snapshot();
		string path = Path.Combine(temp, "arm.dgn");
		robot.Save(path);

		robot.New();
		Assert.Equal(0, robot.transform.childCount);
		Assert.Equal(0, robot.aniSlideShow.eventCount);
		Assert.Equal(0, Common.GUID);
		Load(path);

		Assert.True(robot.DoneLoad);
		Assert.Equal(before, Snapshot());
		Assert.Equal(steps, robot.aniSlideShow.eventCount);
		for (int i = 0; i < steps; i++)
		{
			Assert.Equal(i, robot.aniSlideShow.GetEvent(i).Index);
		}
		Assert.Equal(new object[] { "Arm", "Tester", "two parts & a <group>" }, new object[] { robot.name, robot.author, robot.description });
		Near(new Vector3(1f, 2f, -300f), robot.viewPos);
		Near(new Vector3(4f, 5f, 6f), robot.viewLookAtPos);
		Assert.Equal(Color.red, robot.image.GetPixel(1, 2));
		Assert.Equal(new[] { 4, 4 }, new[] { robot.image.width, robot.image.height });
		Part servo2 = robot.GetComponentsInChildren<Part>().Single(p => p.key == "SERVO_A1");
		Assert.Equal(700, servo2.GetComponent<CtrlTable>().GetItem(30).initValue);
		Assert.Equal(3, servo2.holes.Count);
		Assert.True(Common.GUID > before.Keys.Max());
	}
}
