using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using UnityEngine;
using Xunit;

/// <summary>
/// The design model as the main screen drives it: Robot, its parts, fixers, cables, groups and
/// steps, the undo commands and the slide show, on the designer screen built by the start.
/// </summary>
public class ModelTests : Host
{
	Robot robot;

	void Open()
	{
		BuildDesigner();
		Frames(5);
		robot = Robot.Instance;
		robot.New();
		Frames(1);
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

	void Load(string path)
	{
		robot.Load(path, LoadOption.Design);
		AwaitLoad(robot);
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
				s += " | " + e.Index + " " + e.type + " " + (e.type != AniSlideEvent.Type.Move ? "" : Common.VectorToString(Round(e.startMovePos))
					+ Common.VectorToString(Round(e.endMovePos))) + Common.VectorToString(Round(e.viewPos)) + Common.VectorToString(Round(e.viewLookAtPos));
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
		Frames(1);
		Assert.Same(frame.transform, rivet.transform.parent);
		Assert.Same(servo.transform, cable.transform.parent);
		Near(((Port)servo.ports[0]).snapPoint.transform.position, ((Port)cable.ports[0]).snapPoint.transform.position);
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
		Dictionary<int, string> after = Snapshot();
		Assert.Equal(before.Keys.OrderBy(k => k), after.Keys.OrderBy(k => k));
		foreach (int guid in before.Keys)
		{
			Assert.Equal(before[guid], after[guid]);
		}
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

	const string BadFile = "<Robot><General name=\"N\" author=\"A\" desc=\"\" eventNum=\"2\"><View position=\"(0, 0, -100)\" target=\"(0, 0, 0)\" /><Image /></General><Objects>"
		+ "<object position=\"(1, 2, 3)\" rotation=\"(0, 0, 0, 1)\" type=\"part\" category=\"Frame\" key=\"FRAME_1x3\" guid=\"7\">"
		+ "<event index=\"0\" viewPos=\"(0, 0, -100)\" viewLookAtPos=\"(0, 0, 0)\" type=\"visible\" /></object>"
		+ "<object position=\"(5, 0, 0)\" rotation=\"(0, 0, 0, 1)\" type=\"part\" category=\"Frame\" key=\"FRAME_1x3\" {0}>"
		+ "<event index=\"{1}\" viewPos=\"(0, 0, -100)\" viewLookAtPos=\"(0, 0, 0)\" type=\"visible\" /></object></Objects></Robot>";

	// A missing guid gets the next free id; an event index past eventNum stops the load at that
	// object: the show gets no steps and the design never reports done.
	[Theory]
	[InlineData("", "1", true, new[] { 7, 8 }, 2)]
	[InlineData("guid=\"3\"", "5", false, new[] { 3, 7 }, 0)]
	public void Load_BadFile(string guid, string index, bool done, int[] guids, int steps)
	{
		Open();
		string path = Path.Combine(temp, "bad.dgn");
		File.WriteAllText(path, string.Format(BadFile, guid, index));
		Load(path);

		Assert.Equal(done, robot.DoneLoad);
		Assert.Equal(guids, robot.GetComponentsInChildren<Part>().Select(p => p.guid).OrderBy(g => g).ToArray());
		Assert.Equal(steps, robot.aniSlideShow.eventCount);
		Assert.Equal(guids.Max() + 1, Common.GUID);
	}

	// A fixer whose pin is not wider than the hole goes into it, along the hole's axis: through an
	// open hole only when asked for fully, else held back by the pin's extra depth; a wider one
	// is refused and leaves nothing behind.
	[Theory]
	[InlineData("RIVET_3", false, true, 2f)]
	[InlineData("RIVET_3", true, true, 0f)]
	[InlineData("RIVET_5", false, false, 0f)]
	public void AttachFixer_WidthAndDepthRules(string key, bool fully, bool fits, float lift)
	{
		Open();
		Part frame = Add("Frame", "FRAME_1x3", new Vector3(10f, 0f, 0f), 90f);
		SnapPoint hole = Snap(frame, 2, "top");
		Vector3 depth = Vector3.zero;
		Fixer fixer = robot.AttachFixer(Asset("XML/Fixer/" + key), hole, ref depth, fully);
		Frames(2);

		Assert.Equal(fits, fixer != null);
		Assert.Equal(fits ? 1 : 0, robot.GetComponentsInChildren<Fixer>(true).Length);
		if (fits)
		{
			SnapPoint pin = fixer.GetComponentInChildren<SnapPoint>();
			Assert.Same(frame.transform, fixer.transform.parent);
			Near(hole.transform.position + hole.transform.up * lift, pin.transform.position);
			Near(-hole.transform.up, pin.transform.up);
			Near(hole.transform.up * 4f, depth);
			Near(fixer.transform.localPosition, fixer.GetComponent<BaseObject>().position);
		}
	}

	// One part is copied alone (new guid, no connectors, no steps); several are copied into a new
	// group, ids handed out in the order of the originals' ids, steps kept but out of the show.
	[Fact]
	public void CopyObjects_OneAndSeveral()
	{
		Open();
		Part frame = Add("Frame", "FRAME_1x3", new Vector3(0f, 0f, 0f));
		Part servo = Add("Actuator", "SERVO_A1", new Vector3(40f, 0f, 0f));
		Vector3 depth = Vector3.zero;
		robot.AttachFixer(Asset("XML/Fixer/RIVET_3"), Snap(frame, 0, "top"), ref depth, false);
		Frames(1);
		Call(main, "MakeDefaultHistory", robot.gameObject);
		int steps = robot.aniSlideShow.eventCount;
		int next = Common.GUID;

		Part copy = robot.CopyObjects(frame.GetComponent<BaseObject>());
		Frames(1);
		Assert.Equal(next, copy.guid);
		Assert.Equal("FRAME_1x3[" + next + "]", copy.gameObject.name);
		Assert.Empty(copy.GetComponentsInChildren<Fixer>());
		Assert.Empty(copy.GetComponentsInChildren<AniSlideEvent>());
		Assert.Equal(3, copy.GetComponentsInChildren<Hole>().Length);

		Group group = robot.CopyObjects(new[] { servo.GetComponent<BaseObject>(), frame.GetComponent<BaseObject>() });
		Frames(1);
		Part[] parts = group.GetComponentsInChildren<Part>();
		Assert.Equal(new[] { "FRAME_1x3", "SERVO_A1" }, parts.OrderBy(p => p.guid).Select(p => p.key).ToArray());
		Fixer rivet = group.GetComponentInChildren<Fixer>();
		Assert.Equal(new[] { next + 1, next + 2, next + 3, next + 4 },
			new[] { parts.Single(p => p.key == "FRAME_1x3").guid, parts.Single(p => p.key == "SERVO_A1").guid, rivet.guid, group.guid });
		Assert.All(group.GetComponentsInChildren<BaseObject>().Where(b => b.GetComponent<BaseComponent>() != null && b.transform != group.transform),
			b => Assert.Equal(1, b._copiedLevel));
		Assert.All(group.GetComponentsInChildren<AniSlideEvent>(), e => Assert.True(e.Index <= -2 && !e.enabled));
		Assert.Equal(steps, robot.aniSlideShow.eventCount);
		Near(new Vector3(20f, 0f, 0f), group.transform.position);
	}

	// A group's pivot is the members' mean; ungrouping hands them back in place; rebuilding follows
	// the members still there, and hides a group left empty. Deleted objects leave the file and
	// the centring.
	[Fact]
	public void Group_CreateDestroyRebuild_DeleteAndCentre()
	{
		Open();
		Part a = Add("Frame", "FRAME_1x3", new Vector3(10f, 0f, 0f));
		Part b = Add("Frame", "FRAME_1x3", new Vector3(30f, 0f, 0f), 90f);
		Part c = Add("Sensor", "SENSOR_S1", new Vector3(50f, 4f, 0f));
		BaseObject ba = a.GetComponent<BaseObject>(), bb = b.GetComponent<BaseObject>(), bc = c.GetComponent<BaseObject>();

		Group group = robot.CreateGroup(new[] { ba, bb });
		Near(new Vector3(20f, 0f, 0f), group.transform.position);
		Assert.Same(group.transform, a.transform.parent);
		Near(new Vector3(-10f, 0f, 0f), ba.position);
		Assert.False(ba.selectable || bb.selectable);

		robot.DestroyGroup(group);
		Assert.False(group.gameObject.activeSelf);
		Assert.Same(robot.transform, b.transform.parent);
		Near(new Vector3(30f, 0f, 0f), bb.position);
		Near(Quaternion.Euler(0f, 90f, 0f), bb.rotation);
		Assert.True(ba.selectable && bb.selectable);

		group = robot.CreateGroup(new[] { ba, bb, bc });
		robot.DeleteObject(new[] { bc });
		robot.ReGroup(group.transform);
		Near(new Vector3(20f, 0f, 0f), group.transform.position);
		// The undo manager puts the group back on its saved pose: the members keep their place.
		group.GetComponent<BaseObject>().LoadTransform();
		Near(new Vector3(30f, 0f, 0f), b.transform.position);
		Assert.Equal(2, group.transform.Cast<Transform>().Count(t => t.gameObject.activeSelf));
		robot.DeleteObject(new[] { ba, bb });
		robot.ReGroup(group.transform);
		Assert.False(group.gameObject.activeSelf);

		// Centring: the deleted sensor far away does not count.
		robot.New();
		a = Add("Frame", "FRAME_1x3", new Vector3(10f, 0f, 0f));
		b = Add("Frame", "FRAME_1x3", new Vector3(30f, 0f, 0f));
		c = Add("Sensor", "SENSOR_S1", new Vector3(500f, 0f, 0f));
		robot.DeleteObject(new[] { c.GetComponent<BaseObject>() });
		robot.MoveToCenter();
		Near(new Vector3(-10f, 0f, 0f), a.GetComponent<BaseObject>().position);
		Near(new Vector3(10f, 0f, 0f), b.transform.localPosition);
		string path = Path.Combine(temp, "two.dgn");
		robot.Save(path);
		XmlDocument doc = new XmlDocument();
		doc.Load(path);
		Assert.Equal(2, doc.SelectNodes("/Robot/Objects/object").Count);
		Assert.Null(doc.SelectSingleNode("//object[@key='SENSOR_S1']"));
	}

	static string Scene(Robot robot)
	{
		string s = "steps " + robot.aniSlideShow.eventCount;
		foreach (BaseComponent bc in robot.GetComponentsInChildren<BaseComponent>().Where(x => x.gameObject.activeInHierarchy).OrderBy(x => x.guid))
		{
			string key = bc is Part ? ((Part)bc).key : "group";
			s += "; " + key + bc.guid + " in " + bc.transform.parent.name + " at " + Round(bc.transform.position)
				+ " saved " + Round(bc.GetComponent<BaseObject>().position);
		}
		return s;
	}

	// Each undo command family as the main screen records it: done, undone, redone.
	[Theory]
	[InlineData("Move")]
	[InlineData("Group")]
	[InlineData("UnGroup")]
	[InlineData("Add")]
	[InlineData("Delete")]
	[InlineData("Change")]
	public void Undo_EachCommand(string family)
	{
		Open();
		Part a = Add("Frame", "FRAME_1x3", new Vector3(10f, 0f, 0f));
		Part b = Add("Frame", "FRAME_1x3", new Vector3(30f, 0f, 0f), 90f);
		Call(main, "MakeDefaultHistory", robot.gameObject);
		BaseObject ba = a.GetComponent<BaseObject>(), bb = b.GetComponent<BaseObject>();
		BaseObject[] both = { ba, bb };
		Frames(1);
		if (family == "UnGroup")
		{
			Call(main, "GroupingObject", (object)both);
			Frames(1);
		}
		string before = Scene(robot);
		int undos = main.UndoCount;

		switch (family)
		{
			case "Move":
				Call(main, "SetState", GUIMain2013.UndoStatus.From, both);
				a.transform.position += new Vector3(0f, 10f, 0f);
				b.transform.rotation = Quaternion.identity;
				ba.SaveTransform();
				bb.SaveTransform();
				Call(main, "SetState", GUIMain2013.UndoStatus.To, both);
				break;
			case "Group":
				Call(main, "GroupingObject", (object)both);
				break;
			case "UnGroup":
				Call(main, "SelectObject", a.transform.parent.GetComponent<BaseObject>(), false);
				Call(main, "UngroupingObject");
				break;
			case "Add":
				Part added = robot.AddPart(Asset("XML/Part/Sensor/SENSOR_S1"));
				added.transform.localPosition = new Vector3(0f, 20f, 0f);
				BaseObject bo = added.GetComponent<BaseObject>();
				bo.SaveTransform();
				Call(main, "AddDefaultEvent", added.gameObject);
				Call(main, "SetStatePrev", GUIMain2013.UndoStatus.Add, bo);
				break;
			case "Delete":
				Call(main, "SelectObject", bb, false);
				Call(main, "DeleteObject");
				break;
			case "Change":
				// The sensor chosen in the browser for an add that Esc cancels is its most recent part;
				// C, then key 1 in the browser (opened on the part's mesh) changes the part into it.
				Set(main, "currentMode", GUIMain2013.Mode.Assembly);
				Run(30, "key p", "ui Part Browser Category(Clone) #2", "ui Part Browser Item(Clone)", "ui Part Browser OK", "wait 2", "key esc");
				Call(main, "SelectObject", ba, false);
				Frames(1);
				Run(30, "key c", "key 1");
				break;
		}
		Frames(2);
		string done = Scene(robot);
		Assert.NotEqual(before, done);
		Assert.Equal(undos + 1, main.UndoCount);

		main.Undo();
		Frames(2);
		Assert.Equal(before, Scene(robot));
		main.Redo();
		Frames(2);
		Assert.Equal(done, Scene(robot));
	}

	// The show from its last step to its first (reverse order, as assembled): scrubbing with
	// currentIndex takes every step before the target to its start, and going back restores them;
	// played to the end every object is back in place; stepping plays one step each way.
	[Fact]
	public void SlideShow_PlayStepAndScrub()
	{
		Open();
		Part a = Add("Frame", "FRAME_1x3", new Vector3(10f, 0f, 0f));
		Part b = Add("Actuator", "SERVO_A1", new Vector3(40f, 0f, 0f));
		Call(main, "MakeDefaultHistory", robot.gameObject);
		AniSlideShow show = robot.aniSlideShow;
		int n = show.eventCount;
		Assert.Equal(4, n);
		Func<int, AniSlideEvent> at = show.GetEvent;

		show.currentIndex = 3;
		for (int i = 0; i < 3; i++)
		{
			AssertStart(at(i));
		}
		Assert.Equal(3, show.currentIndex);
		show.currentIndex = 1;
		AssertEnd(at(2));
		AssertEnd(at(3));
		AssertStart(at(0));
		AssertStart(at(1));
		show.currentIndex = n;
		Assert.Equal(-1, show.currentIndex);
		for (int i = 0; i < n; i++)
		{
			AssertEnd(at(i));
		}

		show._playSpeed = 10f;
		show.Play();
		Assert.Equal(n - 1, show.currentIndex);
		for (int i = 0; i < 200 && !show._playDone; i++)
		{
			Frames(1);
		}
		Assert.True(show._playDone);
		Assert.Equal(0, show.currentIndex);
		show.Stop();
		for (int i = 0; i < n; i++)
		{
			AssertEnd(at(i));
		}

		show.currentIndex = -1;
		show.NextSlide();
		Assert.Equal(n - 1, show.currentIndex);
		Frames(10);
		AssertEnd(at(n - 1));
		show.NextSlide();
		Assert.Equal(n - 2, show.currentIndex);
		Frames(10);
		AssertEnd(at(n - 2));
		show.PrevSlide();
		Assert.Equal(n - 1, show.currentIndex);
		Frames(10);
		AssertStart(at(n - 1));
	}

	static void AssertStart(AniSlideEvent e)
	{
		if (e.type == AniSlideEvent.Type.Move)
		{
			Near(e.startMovePos, e.transform.localPosition);
		}
		else
		{
			Assert.False(e.GetComponent<BaseObject>().visible);
		}
	}

	static void AssertEnd(AniSlideEvent e)
	{
		if (e.type == AniSlideEvent.Type.Move)
		{
			Near(e.endMovePos, e.transform.localPosition);
		}
		else
		{
			Assert.True(e.GetComponent<BaseObject>().visible);
		}
	}
}
