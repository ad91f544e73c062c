using System;
using System.Collections;
using UnityEngine;
using Xunit;

/// <summary>
/// Assembly jobs of the designer: add and place a part (D8), attach fixers and cables (D9),
/// change (D10), magnetic snap (D13), move by holes (D14), copy (D15).
/// </summary>
public class AssemblyJobTests : Host
{
	/// <summary>The screen as the start builds it, then a new design (empty robot, Assembly mode).</summary>
	void Start()
	{
		BuildDesigner();
		Run(10, "ui Button NewFile");
	}

	/// <summary>The "ui" name of the list row whose data (a name or a definition) is key.</summary>
	string Row(UIList3 list, string rowName, int attribute, string key)
	{
		for (int n = 0; n < list.ItemCount; n++)
		{
			GameObject go = input.Find(rowName + " #" + n);
			object data = go != null && go.activeInHierarchy ? go.GetComponent<UIItemBase>().GetData(attribute) : null;
			if (data != null && (data is TextAsset ? ((TextAsset)data).name : data.ToString()) == key)
				return rowName + " #" + n;
		}
		throw new InvalidOperationException("no row " + key);
	}

	string Row(SelectWindow browser, string key)
	{
		return Row(browser._MainList, browser.name.Replace(" Window", string.Empty) + " Item(Clone)", 1, key);
	}

	/// <summary>P, the part's category and the part in the browser, OK, then the pointer over the
	/// ground point: the part follows it.</summary>
	Part Pick(string key, string category, Vector3 ground)
	{
		Run(8, "key p");
		Run(8, "ui " + Row(main._partBrowser._List_01, "Part Browser Category(Clone)", 0, category));
		Run(8, "ui " + Row(main._partBrowser, key), "wait 2", "ui Part Browser OK");
		Run(4, "mouse " + At(ground));
		return Field<Part>("_addedPart");
	}

	/// <summary>Where to click an object: the centre of its collider.</summary>
	string ClickAt(Component c)
	{
		return At(c.GetComponent<Collider>().bounds.center);
	}

	/// <summary>Clicks the hole's "select" collider of the part's n-th hole (side "top" or "bottom").</summary>
	string HoleAt(Part part, int n, string side)
	{
		Transform select = part.GetComponentsInChildren<Hole>()[n].transform.Find(side + "/select");
		return At(select.GetComponent<Collider>().bounds.center);
	}

	[Fact]
	public void D8_AddPartFromBrowser()
	{
		Start();
		// A placement cancelled with Esc leaves nothing.
		Part cancelled = Pick("FRAME_1x3", "Frame", new Vector3(0f, 0f, 0f));
		Assert.NotNull(cancelled);
		Run(4, "key esc");
		Assert.True(cancelled == null);

		Part part = Pick("FRAME_1x3", "Frame", new Vector3(20f, 0f, 10f));
		Assert.InRange(part.transform.position.x, 19.5f, 20.5f);
		Assert.InRange(part.transform.position.z, 9.5f, 10.5f);
		Run(4, "key left");
		float turned = Quaternion.Angle(Quaternion.identity, part.transform.rotation);
		Assert.True(turned > 45f, "rotated " + turned);
		Run(8, "click " + At(new Vector3(20f, 0f, 10f)));
		Assert.True(Field<Part>("_addedPart") == null);
		Assert.Same(Robot.transform, part.transform.parent);
		Assert.Equal(3, part.GetComponentsInChildren<Hole>().Length);
		Assert.NotEmpty(part.GetComponents<AniSlideEvent>());
		// The undo step takes it away again.
		Run(8, "key ctrl+z");
		Assert.False(part != null && part.gameObject.activeInHierarchy);
	}

	[Fact]
	public void D9_AttachFixerAndCable()
	{
		Start();
		Part frame = Pick("FRAME_1x3", "Frame", Vector3.zero);
		Run(8, "click " + At(Vector3.zero));
		// The wide rivet is refused with a message.
		Run(8, "click " + HoleAt(frame, 0, "top"), "wait 2", "key t");
		Assert.True(main._connectorBrowser.IsOpened);
		Run(8, "ui " + Row(main._connectorBrowser, "RIVET_5"), "wait 2", "ui Connector Browser OK");
		Assert.True(main.confirmWindow.IsOpened);
		Assert.Contains("larger in diameter", main.confirmWindow.textViewer.Text);
		Assert.Empty(Robot.GetComponentsInChildren<Fixer>());
		Run(8, "ui Confirm OK");

		Run(8, "click " + HoleAt(frame, 0, "top"), "wait 2", "key t");
		Run(8, "ui " + Row(main._connectorBrowser, "RIVET_3"), "wait 2", "ui Connector Browser OK");
		Run(30);
		Fixer fixer = Assert.Single(frame.GetComponentsInChildren<Fixer>());
		Assert.Equal("RIVET_3", fixer.xml.name);
		Assert.NotEmpty(fixer.GetComponents<AniSlideEvent>());

		Part sensor = Pick("SENSOR_S1", "Sensor", new Vector3(40f, 0f, 0f));
		Run(8, "click " + At(new Vector3(40f, 0f, 0f)));
		Port port = sensor.GetComponentInChildren<Port>();
		Run(8, "click " + At(port.GetComponent<Collider>().bounds.center), "wait 2", "key t");
		Assert.Same(port, Field<Port>("_selectedPort"));
		Run(8, "ui " + Row(main._connectorBrowser, "CABLE_3P"), "wait 2", "ui Connector Browser OK");
		Run(30);
		Cable cable = Assert.Single(sensor.GetComponentsInChildren<Cable>());
		Assert.Equal("CABLE_3P", cable.xml.name);
		// Ctrl+Z takes the cable off again.
		Run(8, "key ctrl+z");
		Assert.Empty(Robot.GetComponentsInChildren<Cable>());
	}

	[Fact]
	public void D10_ChangePartFixerAndCable()
	{
		Start();
		Part frame = Pick("FRAME_1x3", "Frame", Vector3.zero);
		Run(8, "click " + At(Vector3.zero));
		// After browsing another category, C opens the browser on the frame's mesh with no row,
		// until All widens the categories (and narrows them again), or the frame row's own toggle
		// (the first of the category rows) adds its category.
		Run(8, "key p");
		Run(8, "ui " + Row(main._partBrowser._List_01, "Part Browser Category(Clone)", 0, "Actuator"), "ui Part Browser Cancel");
		Run(25, "click " + ClickAt(frame), "wait 2", "key c");
		Assert.True(main._partBrowser.IsOpened);
		Assert.Equal(0, main._partBrowser._MainList.ItemCount);
		Run(8, "ui Part Browser All Categories");
		Assert.Equal(2, main._partBrowser._MainList.ItemCount);
		Run(8, "ui Part Browser All Categories");
		Assert.Equal(0, main._partBrowser._MainList.ItemCount);
		Run(8, "ui Toggle #0");
		Assert.Equal(2, main._partBrowser._MainList.ItemCount);
		// The other definition of the mesh: the part is reloaded from it (an undo step).
		Run(25, "ui " + Row(main._partBrowser, "FRAME_1x3_BLUE"), "wait 2", "ui Part Browser OK");
		Assert.False(main._partBrowser.IsOpened);
		Assert.Equal("FRAME_1x3_BLUE", frame.xml.name);
		Assert.Equal(3, frame.GetComponentsInChildren<Hole>().Length);
		Run(8, "key ctrl+z");
		Assert.Equal("FRAME_1x3", frame.xml.name);

		// The fixer: its browser shows the fixers of its mesh (not the wide rivet).
		Run(25, "click " + HoleAt(frame, 0, "top"), "wait 2", "key t");
		Run(25, "ui " + Row(main._connectorBrowser, "RIVET_3"), "wait 2", "ui Connector Browser OK");
		Run(30);
		Fixer fixer = frame.GetComponentInChildren<Fixer>();
		Run(25, "click " + ClickAt(fixer), "wait 2", "key c");
		Assert.Same(fixer, Field<Fixer>("_selectedFixer"));
		Assert.Equal(2, main._connectorBrowser._MainList.ItemCount);
		Run(25, "ui " + Row(main._connectorBrowser, "RIVET_3_WHITE"), "wait 2", "ui Connector Browser OK");
		Assert.Equal("RIVET_3_WHITE", fixer.xml.name);
		Assert.Same(frame.transform, fixer.transform.parent);

		// The cable on a sensor's port.
		Part sensor = Pick("SENSOR_S1", "Sensor", new Vector3(40f, 0f, 0f));
		Run(8, "click " + At(new Vector3(40f, 0f, 0f)));
		Run(8, "click " + ClickAt(sensor.GetComponentInChildren<Port>()), "wait 2", "key t");
		Run(8, "ui " + Row(main._connectorBrowser, "CABLE_3P"), "wait 2", "ui Connector Browser OK");
		Run(30);
		Cable cable = sensor.GetComponentInChildren<Cable>();
		Run(25, "click " + ClickAt(cable), "wait 2", "key c");
		Run(25, "ui " + Row(main._connectorBrowser, "CABLE_3P_WHITE"), "wait 2", "ui Connector Browser OK");
		Assert.Equal("CABLE_3P_WHITE", cable.xml.name);
		// Saved in the file.
		string file = System.IO.Path.Combine(temp, "changed.dgn");
		Robot.Save(file);
		string xml = System.IO.File.ReadAllText(file);
		Assert.Contains("RIVET_3_WHITE", xml);
		Assert.Contains("CABLE_3P_WHITE", xml);
	}

	[Fact]
	public void D15_CopyAndPlace()
	{
		Start();
		Part frame = Pick("FRAME_1x3", "Frame", Vector3.zero);
		Run(8, "click " + At(Vector3.zero));
		// Away from the gizmo's handles (+x, +y, +z of the selection).
		Part servo = Pick("SERVO_A1", "Actuator", new Vector3(-40f, 0f, -20f));
		Run(8, "click " + At(new Vector3(-40f, 0f, -20f)));
		// One part: the copy follows the pointer and drops as a part.
		Run(25, "click " + ClickAt(frame), "wait 2", "key ctrl+c");
		Part copy = Field<Part>("_addedPart");
		Assert.NotNull(copy);
		Assert.False(main._partBrowser.IsOpened);
		Run(25, "mouse " + At(new Vector3(-40f, 0f, 40f)), "wait 2", "click " + At(new Vector3(-40f, 0f, 40f)));
		Assert.Equal("FRAME_1x3", copy.xml.name);
		Assert.InRange(copy.transform.position.z, 39f, 41f);
		Assert.Equal(3, Robot.GetComponentsInChildren<Part>().Length);
		// Two parts: copied into a group.
		Run(25, "click " + ClickAt(frame), "keydown shift", "click " + ClickAt(servo), "keyup shift", "wait 2");
		Assert.Equal(2, Field<ArrayList>("_selectedObjects").Count);
		Run(8, "key ctrl+c");
		Group group = Field<Group>("_addedGroup");
		Assert.NotNull(group);
		Run(25, "mouse " + At(new Vector3(40f, 0f, -40f)), "wait 2", "click " + At(new Vector3(40f, 0f, -40f)));
		Assert.True(Field<Group>("_addedGroup") == null);
		Assert.Equal(2, group.GetComponentsInChildren<Part>().Length);
		Assert.Equal(5, Robot.GetComponentsInChildren<Part>().Length);
	}

	/// <summary>A drag of the gizmo handle that moves the selection by amount along the handle's axis.</summary>
	string Drag(GizmoAxis handle, Vector3 axis, float amount)
	{
		Camera cam = main._3Dcamera;
		Vector3 start = cam.WorldToScreenPoint(handle.GetComponent<Collider>().bounds.center);
		float depth = (cam.transform.position - main.gizmo.transform.position).magnitude;
		Vector3 step = cam.ScreenToWorldPoint(new Vector3(start.x, start.y + 1f, depth)) - cam.ScreenToWorldPoint(new Vector3(start.x, start.y, depth));
		float pixels = amount / Vector3.Dot(step, axis);
		return string.Format(System.Globalization.CultureInfo.InvariantCulture, "drag 0 {0} {1} {0} {2}", start.x, start.y, start.y + pixels);
	}

	[Fact]
	public void D13_MagneticSnap()
	{
		Start();
		Part a = Pick("FRAME_1x3", "Frame", Vector3.zero);
		Run(8, "click " + At(Vector3.zero));
		Part b = Pick("FRAME_1x3", "Frame", new Vector3(0f, 0f, 30f));
		Run(8, "click " + At(new Vector3(0f, 0f, 30f)));
		Run(8, "click " + At(new Vector3(3f, 0f, 30f)));
		Assert.Same(b, Field<Part>("_selectedPart"));
		// Up by 2.1 (its lower holes just above the other's upper ones), then, seen from the top,
		// over the other frame: released there, it snaps down onto it.
		Run(20, Drag(main.gizmo.y_Translate, Vector3.up, 2.1f));
		Assert.InRange(b.transform.position.y, 2.05f, 2.15f);
		Run(40, "pick View Popup = Top");
		Run(20, Drag(main.gizmo.z_Translate, Vector3.forward, -b.transform.position.z - 0.3f));
		Vector3 top = a.GetComponentsInChildren<Hole>()[1].transform.Find("top").position;
		Vector3 bottom = b.GetComponentsInChildren<Hole>()[1].transform.Find("bottom").position;
		Assert.True((top - bottom).magnitude < 0.01f, top + " " + bottom);
		Assert.Equal(2f, b.transform.position.y, 2);
	}

	[Fact]
	public void D14_MovePartByHoles()
	{
		Start();
		Part a = Pick("FRAME_1x3", "Frame", Vector3.zero);
		Run(8, "click " + At(Vector3.zero));
		Part b = Pick("FRAME_1x3", "Frame", new Vector3(0f, 0f, 30f));
		Run(8, "click " + At(new Vector3(0f, 0f, 30f)));
		Vector3 aAt = a.transform.position, bAt = b.transform.position;
		// Two holes of one part: refused with a message.
		Run(25, "click " + HoleAt(a, 0, "top"), "keydown shift", "click " + HoleAt(a, 2, "top"), "keyup shift", "wait 2", "key m");
		Assert.True(main.confirmWindow.IsOpened);
		Assert.Equal("You can not move between the same parts.", main.confirmWindow.textViewer.Text);
		Run(8, "ui Confirm OK");
		Assert.True(a.transform.position == aAt && b.transform.position == bAt);
		Run(25, "click " + HoleAt(b, 0, "top"), "keydown shift", "click " + HoleAt(a, 0, "top"), "keyup shift", "wait 2", "key m");
		Assert.False(main.confirmWindow.IsOpened);
		Run(90);
		// b's hole sits on a's, facing it.
		Transform from = b.GetComponentsInChildren<Hole>()[0].transform.Find("top");
		Transform to = a.GetComponentsInChildren<Hole>()[0].transform.Find("top");
		Assert.True((from.position - to.position).magnitude < 0.01f, from.position + " " + to.position);
		Assert.True(Vector3.Dot(from.up, to.up) < -0.99f);
	}

	[Fact]
	public void WrongSelectionsOpenNothing()
	{
		Start();
		Part a = Pick("FRAME_1x3", "Frame", Vector3.zero);
		Run(8, "click " + At(Vector3.zero));
		Part b = Pick("FRAME_1x3", "Frame", new Vector3(0f, 0f, 30f));
		Run(8, "click " + At(new Vector3(0f, 0f, 30f)));
		// C with nothing selected, T with a part selected: no browser.
		Run(8, "key c");
		Assert.False(main._partBrowser.IsOpened);
		Run(25, "click " + ClickAt(a), "wait 2", "key t");
		Assert.False(main._connectorBrowser.IsOpened);
		// M with three holes: the count message.
		Run(40, "click " + HoleAt(a, 0, "top"), "keydown shift", "click " + HoleAt(b, 0, "top"),
			"click " + HoleAt(b, 2, "top"), "keyup shift", "wait 2", "key m");
		Assert.Equal(3, Field<ArrayList>("_selectedObjects").Count);
		Assert.True(main.confirmWindow.IsOpened);
		Assert.Equal("2 or 4 holes should be selected.", main.confirmWindow.textViewer.Text);
	}
}
