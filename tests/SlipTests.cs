using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The plain slips of the first commit (GAPS section 8), each through the job it broke.
/// </summary>
public class SlipTests : Host
{
	void Open()
	{
		BuildDesigner();
		Frames(5);
		Do("ui Button NewFile", "wait 5");
	}

	// Gives the input lines as the input device does: 3 frames, 4 a line, n + 1 for "wait n".
	void Do(params string[] lines)
	{
		Run(FramesFor(3, 4, lines) + lines.Count(l => l.StartsWith("wait ")), lines);
	}

	Part Add(string category, string key, Vector3 pos)
	{
		Part part = Robot.AddPart(Asset("XML/Part/" + category + "/" + key));
		part.transform.parent = Robot.transform;
		part.transform.localPosition = pos;
		part.GetComponent<BaseObject>().SaveTransform();
		Frames(1);
		return part;
	}

	static Vector3 Top(Part part, int hole)
	{
		return ((Hole)part.holes[hole]).transform.Find("top/select").GetComponent<BoxCollider>().bounds.center;
	}

	// Both parts picked in the object list, the second with Ctrl held.
	void PickBoth()
	{
		main.SendMessage("DrawObjectList");
		Do("ui Object Row(Clone)", "keydown ctrl", "ui Object Row(Clone) #1", "keyup ctrl");
	}

	[Fact]
	public void Slip11_HelpAfterLanguageSwitch()
	{
		Open();
		HelpWindow help = (HelpWindow)main._helpWindow[0];
		// The Korean set has a single page.
		help._helpset[1]._helps.RemoveAt(1);
		Do("ui Check Help", "ui Assembly Help Next", "ui Check Help");
		Localization.Instance.ChangeLanguage("Korean");
		Do("ui Check Help");
		Assert.True(help.IsOpened);
		Assert.True(help._helpset[1]._helps[0].gameObject.activeSelf);
		Assert.False(help._helpset[0]._helps[1].gameObject.activeSelf);
	}

	[Fact]
	public void Slip03_GroupEditDoneKeepsTheMembersInPlace()
	{
		Open();
		Part a = Add("Frame", "FRAME_1x3", Vector3.zero);
		Part b = Add("Frame", "FRAME_1x3", new Vector3(40f, 0f, 0f));
		PickBoth();
		Do("key g", "wait 2", "key e", "wait 2");
		Assert.NotNull(Robot.GetComponentInChildren<Group>());
		// The group is rebuilt with a valid rotation (the engine reports an all-zero one), and the
		// members stay where they were.
		Assert.DoesNotContain("Invalid rotation", Logged(() => Do("ui Button Group Edit Done", "wait 2")));
		Near(Vector3.zero, a.transform.position);
		Near(new Vector3(40f, 0f, 0f), b.transform.position);
		Near(Quaternion.identity, a.transform.rotation);
	}

	[Fact]
	public void Slip08_FourHoleMoveLeavesNothing()
	{
		Open();
		Part a = Add("Frame", "FRAME_1x3", new Vector3(-30f, 0f, 0f));
		Part b = Add("Frame", "FRAME_1x3", new Vector3(30f, 0f, 0f));
		Do("click " + At(Top(a, 0)), "keydown shift", "click " + At(Top(b, 0)), "click " + At(Top(a, 1)), "click " + At(Top(b, 1)), "keyup shift");
		Assert.Equal(4, ((ArrayList)Field(main, "_selectedObjects")).Count);
		Do("key m", "wait 120");
		Assert.Equal(2, Robot.transform.childCount);
	}

	[Fact]
	public void Slip02_NoSnapBetweenSameFacingHoles()
	{
		Open();
		// A frame on its side (hole tops facing +z) and a servo turned so its hole face also faces
		// +z, 0.1 over the middle top (servo + (0, 6, 15)), clear of the bottom point and the hole's
		// select plate: the two face the same way, so there is no face to meet.
		Part frame = Add("Frame", "FRAME_1x3", Vector3.zero);
		Part servo = Add("Actuator", "SERVO_A1", new Vector3(0f, -6f, -13.9f));
		frame.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
		servo.transform.localRotation = Quaternion.Euler(-90f, 0f, 0f);
		frame.GetComponent<BaseObject>().SaveTransform();
		servo.GetComponent<BaseObject>().SaveTransform();
		main.SendMessage("DrawObjectList");
		Do("ui Object Row(Clone) #1");
		// A one-pixel drag down by the gizmo's y handle, magnetic snap on.
		Vector3 handle = main._3Dcamera.WorldToScreenPoint(main.gizmo.y_Translate.GetComponent<Collider>().bounds.center);
		int x = Mathf.RoundToInt(handle.x), y = Mathf.RoundToInt(handle.y);
		Do("drag 0 " + x + " " + y + " " + x + " " + (y - 1), "wait 5");
		Assert.InRange(servo.transform.position.y, -6.5f, -6.05f);
		Assert.Equal(-13.9f, servo.transform.position.z, 3);
	}

	[Fact]
	public void Slip06_CtrlCOnAFixerChangesNothing()
	{
		Open();
		Part frame = Add("Frame", "FRAME_1x3", Vector3.zero);
		Vector3 normal = Vector3.zero;
		SnapPoint top = ((Hole)frame.holes[0]).transform.Find("top").GetComponent<SnapPoint>();
		Fixer fixer = Robot.AttachFixer(Asset("XML/Fixer/RIVET_3"), top, ref normal, true);
		Frames(1);
		Do("click " + At(fixer.GetComponent<Collider>().bounds.center), "wait 2");
		Assert.Same(fixer, Field(main, "_selectedFixer"));
		// Copy takes only parts and groups: with a fixer it does nothing, and nothing else runs.
		Do("key ctrl+c", "wait 2");
		Assert.False(main._connectorBrowser.IsOpened);
		Assert.Single(Robot.GetComponentsInChildren<Fixer>());
	}

	[Fact]
	public void Slip09_ViewAlignPastTheLastStep()
	{
		Open();
		// One part from the browser: its Move step, then its Visible step.
		Do("key p", "ui Part Browser Item(Clone)", "ui Part Browser OK", "click 300 300", "wait 2", "key f4", "wait 5");
		Do("ui Event Row(Clone) #0", "wait 2");
		Assert.Equal(AniSlideEvent.Type.Move, ((AniSlideEvent)Field(main, "_selectedEvent")).type);
		// "." looks for the next step with a view: past the Visible step there is none.
		Assert.DoesNotContain("Exception", Logged(() => Do("key Period", "wait 2")));
	}
}
