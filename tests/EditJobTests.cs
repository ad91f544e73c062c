using System.Collections;
using UnityEngine;
using Xunit;

/// <summary>
/// Editing jobs of the designer on a loaded example: select (D11), move and rotate (D12), delete
/// (D16), group (D17), hide (D18), centre (D19), undo and redo (D20), camera (D21).
/// </summary>
public class EditJobTests : Host
{
	/// <summary>
	/// The screen as the start builds it, the first gallery example (two frames, part 0 at the
	/// origin, part 1 at (6, -2, 0)) open, Assembly mode.
	/// </summary>
	void Start()
	{
		BuildDesigner();
		Run(2, "ui Tab Gallery", "ui Gallery Robot(Clone) #0", "ui Button Gallery", "wait 10", "key f3");
		Assert.Equal(2, main._ObjectList.items.Count);
	}

	/// <summary>Gives the lines, runs frames until they are all done, then the given frames more.</summary>
	new void Run(int frames, params string[] lines)
	{
		base.Run(0, lines);
		while (!InputDone)
			base.Run(1);
		base.Run(frames);
	}

	ArrayList Selected { get { return Field<ArrayList>("_selectedObjects"); } }

	Transform Part(int i) { return Robot.transform.GetChild(i); }

	/// <summary>A click on the part, away from the other one: part 0 on its left end, part 1 on its right.</summary>
	string Click(int i)
	{
		return "click " + At(Part(i).position + new Vector3(i == 0 ? -8f : 8f, i == 0 ? 0f : -1f, 0f));
	}

	[Fact]
	public void D11_SelectByClickBandListAndMates()
	{
		Start();
		Run(2, Click(0));
		Assert.Equal(new object[] { Part(0).GetComponent<BaseObject>() }, Selected.ToArray());
		Assert.True(main.gizmo.visible);
		Assert.Equal("Frame 1x3", main._BottomAssembly._infoLabel.text);
		Run(2, "keydown shift", Click(1), "keyup shift");
		Assert.Equal(2, Selected.Count);
		Assert.Equal(2, main.gizmo.MovableObjectCount);
		// A click on empty space drops the selection (the list's picks are reset without picking again).
		Run(2, "click 100 700");
		Assert.Empty(Selected);
		Assert.False(main.gizmo.visible);
		Run(2, "drag 0 300 300 700 500");
		Assert.Equal(2, Selected.Count);
		// A release while a window opened during the drag is up ends the drag: the next click picks.
		Run(2, "mouse 100 700", "down 0", "mouse 120 690", "key p", "up 0", "key esc", Click(0));
		Assert.Equal(new object[] { Part(0).GetComponent<BaseObject>() }, Selected.ToArray());
		Run(2, "ui Object Row(Clone) #1");
		Assert.Equal(new object[] { Part(1).GetComponent<BaseObject>() }, Selected.ToArray());
		// Ctrl on a hole selects its mate (the other side) and keeps the clicked side co-selected.
		Transform top = Part(0).GetComponentInChildren<Hole>().transform.Find("top");
		Run(2, "keydown ctrl", "click " + At(top.Find("select").collider.bounds.center), "keyup ctrl");
		Assert.Equal(new object[] { top.parent.Find("bottom/select").GetComponent<BaseObject>() }, Selected.ToArray());
		Assert.Equal(new object[] { top.Find("select").GetComponent<BaseObject>() }, Field<ArrayList>("_coSelectedObjects").ToArray());
	}

	int Undos { get { return main.UndoCount; } }

	[Fact]
	public void D12_MoveAndRotate()
	{
		Start();
		Transform p1 = Part(1);
		BaseObject bo = p1.GetComponent<BaseObject>();
		// A rotation key with nothing selected does nothing.
		Run(2, "key x");
		Assert.Equal(0, Undos);
		Run(2, Click(1), "key x", "key d");
		Near(new Vector3(90f, 90f, 0f), p1.eulerAngles);
		Near(p1.rotation, bo.rotation);
		Assert.Equal("90", main._rotation[1].text);
		Assert.Equal(2, Undos);
		Run(40, "ui Input PosX", "type \\b\\b\\b\\b20\\n");
		Near(new Vector3(20f, -2f, 0f), p1.position);
		Assert.Equal(3, Undos);
		// A field's increase/decrease control, pressed, takes the arrow keys: they step its field.
		Run(40, "ui Step PosZ", "key up", "key up", "key down", "key up");
		Assert.Equal("2", main._position[2].text);
		Near(new Vector3(20f, -2f, 2f), p1.position);
		Assert.Equal(4, Undos);
		Vector3 handle = main.gizmo.x_Translate.collider.bounds.center;
		Run(2, "drag 0 " + At(handle) + " " + At(handle + new Vector3(10f, 0f, 0f)));
		Assert.True(p1.position.x > 25f);
		Near(p1.position, bo.position);
		Assert.Equal(5, Undos);
		// A single hole opens the hinge window; its slider turns the part about the hole.
		Transform select = p1.GetComponentInChildren<Hole>().transform.Find("top/select");
		Run(2, "click " + At(select.collider.bounds.center));
		Assert.True(main._hingeWindow.IsOpened);
		Quaternion before = p1.rotation;
		Run(2, "uidrag Hinge Angle 60 0");
		Assert.Equal(30f, main._hingeAngle.Degree);
		Assert.NotEqual(before, p1.rotation);
		Near(p1.rotation, bo.rotation);
		Run(2, "click 100 700");
		Assert.False(main._hingeWindow.IsOpened);
		Assert.Equal(6, Undos);
	}

	[Fact]
	public void D16_Delete()
	{
		Start();
		// Delete with nothing selected does nothing.
		Run(2, "key del");
		Assert.Equal(2, main._ObjectList.items.Count);
		Run(2, "ui Object Row(Clone) #1", "key del");
		Assert.False(Part(1).gameObject.activeSelf);
		Assert.Single(main._ObjectList.items);
		Assert.Equal(1, Undos);
		// The autosave copy is written a second after the edit.
		Run(70);
		string saved = System.IO.File.ReadAllText(System.IO.Path.Combine(temp, "design.tmp"));
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(saved, "type=\"part\""));
	}

	[Fact]
	public void D17_GroupUngroupEdit()
	{
		Start();
		// Grouping needs two or more parts, Ungrouping a group: with nothing selected neither acts.
		Transform p0 = Part(0), p1 = Part(1);
		Assert.DoesNotContain("Exception", Logged(() => Run(2, "ui Button Grouping", "ui Button Ungrouping")));
		Run(2, Click(0), "key g");
		Assert.Null(Robot.GetComponentInChildren<Group>());
		Run(2, "drag 0 300 300 700 500", "ui Button Grouping");
		Group group = Robot.GetComponentInChildren<Group>();
		Assert.Equal(group.transform, p0.parent);
		Assert.Equal(group.transform, p1.parent);
		Assert.Single(main._ObjectList.items);
		Run(2, "key e");
		Assert.True(Field<bool>("_groupEditing"));
		Assert.True(main._groupEditWindow.IsOpened);
		Assert.Equal(2, main._ObjectList.items.Count);
		Run(2, "ui Button Group Edit Done");
		Assert.False(Field<bool>("_groupEditing"));
		Run(2, "dblui Object Row(Clone) #0");
		Assert.Equal(group.transform, Field<Transform>("_BaseTransform"));
		Run(2, "ui Button Group Edit Done", "ui Object Row(Clone) #0", "ui Button Ungrouping");
		Assert.False(group.gameObject.activeSelf);
		Assert.Equal(Robot.transform, p0.parent);
		Assert.Equal(2, main._ObjectList.items.Count);
		Assert.Equal(2, Undos);
	}

	[Fact]
	public void D18_HideShowAll()
	{
		Start();
		BaseObject bo = Part(0).GetComponent<BaseObject>();
		// H with nothing selected hides nothing and the Show All button stays off.
		Run(2, "key h");
		Assert.False(main._ShowAll[0].IsEnabled);
		Run(2, "ui Object Row(Clone) #0", "key h");
		Assert.False(bo.visible);
		Assert.False(Part(0).collider.enabled);
		Assert.Equal("Show All", main._ShowAll[0].label.text);
		Run(2, "ui Button ShowAll");
		Assert.True(bo.visible);
		Assert.False(main._ShowAll[0].IsEnabled);
	}

	[Fact]
	public void D19_CenterToOrigin()
	{
		Start();
		// The deleted part stays as an inactive child: it must not weigh in the centre.
		Run(2, "ui Object Row(Clone) #0", "key del", "ui Button CenterToOrigin", "wait 3");
		Near(Vector3.zero, Part(1).position);
		Near(Vector3.zero, Part(1).GetComponent<BaseObject>().position);
		Assert.Equal(2, Undos);
		Run(2, "key ctrl+z");
		Near(new Vector3(6f, -2f, 0f), Part(1).position);
	}

	[Fact]
	public void D20_UndoRedo()
	{
		Start();
		Transform p1 = Part(1);
		// Nothing to undo or redo yet.
		Run(2, "key ctrl+z", "key ctrl+y");
		Assert.Equal(0, Undos);
		Run(2, Click(1), "key z");
		Near(new Vector3(0f, 0f, 90f), p1.eulerAngles);
		Run(2, "key ctrl+z");
		Near(Vector3.zero, p1.eulerAngles);
		Near(Quaternion.identity, p1.GetComponent<BaseObject>().rotation);
		Run(2, "key ctrl+y");
		Near(new Vector3(0f, 0f, 90f), p1.eulerAngles);
		Run(2, "ui Button Undo");
		Near(Vector3.zero, p1.eulerAngles);
		Run(2, "ui Button Redo");
		Near(new Vector3(0f, 0f, 90f), p1.eulerAngles);
	}

	[Fact]
	public void D21_Camera()
	{
		Start();
		Transform cam = main._3Dcamera.transform;
		OrbitControl orbit = cam.GetComponent<OrbitControl>();
		float x = orbit.xAngle;
		Run(2, "drag 1 400 300 500 300");
		Assert.NotEqual(x, orbit.xAngle);
		float d = Vector3.Distance(cam.position, orbit.lookAtPos);
		Run(2, "mouse 500 380", "wheel 1");
		Assert.True(Vector3.Distance(cam.position, orbit.lookAtPos) < d);
		// The wheel over a menu does not zoom.
		d = Vector3.Distance(cam.position, orbit.lookAtPos);
		Run(2, "mouse " + Screen(input.Find("Button Camera Up")), "wheel 1");
		Assert.Equal(d, Vector3.Distance(cam.position, orbit.lookAtPos));
		Run(40, "pick View Popup = Top");
		Near(Vector3.down, cam.forward);
		Vector3 pos = cam.position;
		Run(2, "uipress Button Camera Up", "wait 20", "uirelease Button Camera Up");
		Assert.True(cam.position.z > pos.z + 10f);
		Assert.Equal(pos.y, cam.position.y, 3);
		// F while a pan button is held starts from where the camera is: no jump by the pan so far.
		Run(30, Click(1), "uipress Button Camera Up");
		pos = cam.position;
		Run(0, "key f");
		Assert.True(Vector3.Distance(pos, cam.position) < 5f, pos + " " + cam.position);
		Run(40, "uirelease Button Camera Up");
		Near(((BaseObject)Selected[0]).transform.position, orbit.lookAtPos);
	}

	/// <summary>
	/// Edits that keep or refuse: Shift on empty space keeps the selection, Delete leaves a hole
	/// selection alone, Ctrl+wheel outside placing does not zoom, and the "Free" view leaves the camera.
	/// </summary>
	[Fact]
	public void EditRules_KeepOrRefuse()
	{
		Start();
		Run(2, Click(1), "keydown shift", "click 100 700", "keyup shift");
		Assert.Single(Selected);
		Hole[] holes = Part(1).GetComponentsInChildren<Hole>();
		Transform select = holes[holes.Length - 1].transform.Find("top/select");
		// Esc first: the gizmo on the part would take the click.
		Run(2, "key esc", "click " + At(select.collider.bounds.center), "key del");
		Assert.True(Part(1).gameObject.activeSelf);
		Assert.Equal(new object[] { select.GetComponent<BaseObject>() }, Selected.ToArray());
		Transform cam = main._3Dcamera.transform;
		Vector3 pos = cam.position;
		Run(2, "mouse 500 380", "keydown ctrl", "wheel 1", "keyup ctrl", "pick View Popup = Free");
		Near(pos, cam.position);
	}

	string Screen(GameObject ui)
	{
		Vector3 s = main._2Dcamera.WorldToScreenPoint(ui.transform.position);
		return ((int)s.x) + " " + ((int)s.y);
	}
}
