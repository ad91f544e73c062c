using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Assembly steps (History), playing them (Play), robot info, parts list, settings, help,
/// screenshot, keyboard in windows and the log panel, on the designer screen built by the start.
/// </summary>
public class StepsWindowJobTests : Host
{
	public StepsWindowJobTests()
	{
		BuildDesigner();
		Frames(5);
	}

	/// <summary>Feeds the lines and runs frames enough for them (a few a line, and their waits).</summary>
	void Run(params string[] lines)
	{
		Run(FramesFor(5, 8, lines), lines);
	}

	/// <summary>The example with a controller, a servo and a cable (six steps), from the gallery.</summary>
	void LoadExample()
	{
		Run("key ctrl+g", "wait 5", "ui Gallery Category(Clone) #2", "ui Gallery Robot(Clone)", "ui Button Gallery", "wait 20");
	}

	AniSlideShow Show { get { return main.robot.aniSlideShow; } }

	string Order()
	{
		List<string> s = new List<string>();
		foreach (AniSlideEvent e in Show.eventOrders) s.Add(e.name + ":" + e.type);
		return string.Join(" ", s.ToArray());
	}

	const string Row = "Event Row(Clone)";

	AniSlideEvent Step(int i) { return (AniSlideEvent)Show.eventOrders[i]; }

	[Fact]
	public void D22_AssemblySteps()
	{
		LoadExample();
		Run("key f4");
		Assert.Equal("CABLE_3P[2]:Move CABLE_3P[2]:Visible SERVO_A1[1]:Move SERVO_A1[1]:Visible CTRL_C1[0]:Move CTRL_C1[0]:Visible", Order());
		Assert.Equal(3, main._EventList.ItemCount);
		// M with nothing picked adds nothing; no step command acts.
		Assert.DoesNotContain("Exception", Logged(() => Run("key m", "ui Button LoadEvent")));
		Assert.Equal(6, Show.eventCount);

		// Drag the first step below the second: the servo's steps come first. The row of the old
		// pick then picks the step it shows.
		Run("ui " + Row + " #0", "down 0", "uipress " + Row + " #0", "wait 30", "uidrag " + Row + " #0 0 -60", "uirelease " + Row + " #0", "up 0");
		Assert.Equal("SERVO_A1[1]:Move SERVO_A1[1]:Visible CABLE_3P[2]:Move CABLE_3P[2]:Visible CTRL_C1[0]:Move CTRL_C1[0]:Visible", Order());
		Run("ui " + Row + " #0");
		Assert.Equal(Step(0), Field<AniSlideEvent>("_selectedEvent"));

		// Pick the controller's step; "," aligns the view to the step before it (the cable's), V
		// saves that view as the picked step's.
		Step(2).viewPos = new Vector3(0f, 300f, -10f);
		Run("ui " + Row + " #2", "key comma", "wait 90");
		AniSlideEvent controller = Step(4);
		Assert.Equal(controller, Field<AniSlideEvent>("_selectedEvent"));
		Assert.True(Vector3.Distance(new Vector3(0f, 300f, -10f), main._3Dcamera.transform.position) < 1f, main._3Dcamera.transform.position.ToString());
		Run("key v");
		Near(new Vector3(0f, 300f, -10f), controller.viewPos);

		// E edits it: a gizmo drag moves the object to a new start, V saves it.
		Run("key e");
		Vector3 handle = main.gizmo.x_Translate.collider.bounds.center;
		Run("drag 0 " + At(handle) + " " + At(handle + new Vector3(10f, 0f, 0f)));
		Run("key v");
		Vector3 start = controller.startMovePos;
		Assert.True(start.x > 1f, start.ToString());
		Assert.Equal(Vector3.zero, controller.endMovePos);
		// Edited again, LoadEvent puts it back at the saved start.
		Run("key e", "drag 0 " + At(handle) + " " + At(handle + new Vector3(10f, 0f, 0f)), "ui Button LoadEvent");
		Near(start, controller.transform.localPosition);
		Run("ui Button ExitEventEdit");

		// Insert a hide step for it, then delete the picked step.
		Run("ui Button InsertHideEvent");
		Assert.Equal(7, Show.eventCount);
		Run("ui " + Row + " #0", "key del");
		Assert.DoesNotContain("SERVO_A1[1]:Move", Order());
		// A adds a step for the picked step's object.
		int count = Show.eventCount;
		Run("ui " + Row + " #0", "key a");
		Assert.Equal(count + 1, Show.eventCount);
		Assert.Equal(Field<AniSlideEvent>("_selectedEvent").gameObject, Step(0).gameObject);

		// Saved in the design file in the new order.
		string file = Path.Combine(temp, "steps.dgn");
		main.robot.Save(file);
		string xml = File.ReadAllText(file);
		Assert.Contains("startPos=\"" + Common.VectorToString(start) + "\"", xml);
	}

	Vector3 Controller { get { return main.robot.transform.Find("CTRL_C1[0]").localPosition; } }
	bool Playing { get { return Field<bool>("_playing"); } }

	[Fact]
	public void D23_PlaySteps()
	{
		LoadExample();
		// Entering Play starts nothing.
		Run("key f5");
		Assert.False(Playing);
		Assert.Equal(-1, Show.currentIndex);
		// Next while stopped: refused, nothing moves.
		Run("key right");
		Assert.Equal(-1, Show.currentIndex);

		// Space plays: the last step first (the controller shown), then its move, animated.
		Run("key space", "wait 75");
		Assert.True(Playing);
		Assert.Equal(4, Show.currentIndex);
		float y = Controller.y;
		Assert.InRange(y, 0.5f, 39.5f);
		Run("key space");
		Assert.False(Playing);
		Assert.Equal("2", main._currentLabel.text);

		// Next and previous step by one, paused.
		Run("key right", "wait 60");
		Assert.Equal(3, Show.currentIndex);
		Assert.Equal(Vector3.zero, Controller);
		Run("key left", "wait 5");
		Assert.Equal(4, Show.currentIndex);
		Assert.InRange(Controller.y, 0.5f, 39.5f);

		// A speed key sets the speed and plays on from the next step (not two on).
		Run("key 3");
		Assert.Equal(2f, Show._playSpeed);
		Assert.True(Playing);
		Assert.Equal(3, Show.currentIndex);
		Run("pick Play Speed Popup = 0.5x");
		Assert.Equal(0.5f, Show._playSpeed);

		// The slider seeks (it runs backwards) and pauses; stop goes back before the first step.
		Run("slide Play Slider = 0.5");
		Assert.False(Playing);
		Assert.Equal(3, Show.currentIndex);
		Run("ui Button StopSlide");
		Assert.Equal(-1, Show.currentIndex);
	}

	[Fact]
	public void D24_RobotInfoAndThumbnail()
	{
		LoadExample();
		// Cancelled: nothing changes.
		Run("ui Button Info", "key shift+tab", "type  X", "ui Robot Info Cancel");
		Assert.Equal("Controller and Servo", main.robot.name);
		// Shift+Tab goes from the description back to the author, then to the name.
		Run("ui Button Info", "key shift+tab", "wait 20", "key shift+tab", "type \\b\\b\\b\\b\\bArm", "ui Button Capture", "ui Robot Info OK");
		Assert.False(Win("Robot Info").IsOpened);
		Assert.Equal("Controller and Arm", main.robot.name);
		Assert.Equal(160, main.robot.image.width);
		string file = Path.Combine(temp, "info.dgn");
		main.robot.Save(file);
		string xml = File.ReadAllText(file);
		Assert.Contains("name=\"Controller and Arm\"", xml);
		Assert.Contains("<Image>", xml);
		Assert.Contains("desc=\"A controller with a servo and a cable.\"", xml);
		// The caret stays where the left arrow puts it while typing; the font follows the
		// screen height as the editor's box does.
		Screen.SetResolution(2048, 1536, false);
		Run("ui Button Info", "type X", "key left", "wait 5", "type Y", "ui Robot Info OK");
		Assert.Equal("A controller with a servo and a cable.YX", main.robot.description);
		Assert.Equal(60, ((GUIStyle)Field(main._robotInfoWindow.GetComponent<RobotInfo>()._descEditor, "_style")).fontSize);
	}

	[Fact]
	public void D25_PartsList()
	{
		LoadExample();
		Run("ui Button Parts List");
		PartList list = root.GetComponentInChildren<PartList>();
		Assert.True(Win("Parts List").IsOpened);
		Assert.Equal("2", list._totalLabel.text);
		List<string> counts = new List<string>();
		foreach (UIItemBase it in list._categoryList.items) counts.Add(it.GetData().attributes[0] + " " + it.GetData().attributes[1]);
		Assert.Contains("Actuator (1)", counts);
		Assert.Contains("Controller (1)", counts);
		Assert.Contains("Sensor (0)", counts);
	}

	[Fact]
	public void D26_Settings()
	{
		UILabel hint = GameObject.Find("Button NewFile").transform.Find("Shortcut").GetComponent<UILabel>();
		bool shown = hint.enabled;
		Run("ui Button Settings", "ui Toggle Hotkeys", "pick Grid Interval Popup = 6mm", "pick Grid Color Popup = red", "ui Settings OK");
		Assert.False(Win("Settings").IsOpened);
		Assert.Equal(!shown, hint.enabled);
		Assert.Equal("True", Configuration.GetValue("hotkeys"));
		Assert.Equal("6mm", Configuration.GetValue("grid_interval"));
		ViewGrid grid = main._3Dcamera.GetComponent<ViewGrid>();
		Assert.Equal(6f, grid.sizeUnitGrid.x);
		Assert.Equal(ColorLibrary.Instance.Find("grid03"), grid.lineColor);
		// Stored: the next start reads them, and the language.
		Configuration.SetValue("Language", "ko");
		PlayerLoop.Reset();
		BuildDesigner();
		Frames(3);
		Assert.Equal("ko", Localization.Instance.currentLanguageCode);
		Assert.Equal(6f, Root3D.Instance.camera3D.GetComponent<ViewGrid>().sizeUnitGrid.x);
	}

	static bool Shown(string name, Component under)
	{
		foreach (UITexture t in under.GetComponentsInChildren<UITexture>(true))
			if (t.name == name) return t.gameObject.activeInHierarchy;
		throw new ArgumentException(name);
	}

	[Fact]
	public void D27_HelpAndTutorialPages()
	{
		HelpWindow help = (HelpWindow)Win("Assembly Help");
		// Help in the Main mode: the check does nothing.
		Run("ui Check Help");
		Assert.False(help.IsOpened);
		Run("key f3", "ui Check Help");
		Assert.True(help.IsOpened);
		Assert.True(Shown("Assembly Help en 1", help));
		Run("ui Assembly Help Next");
		Assert.True(Shown("Assembly Help en 2", help));
		Assert.False(Shown("Assembly Help en 1", help));
		// Another language: the next opening shows its pages from the first.
		Run("ui Check Help");
		Assert.False(help.IsOpened);
		Localization.Instance.ChangeLanguage("Korean");
		Run("ui Check Help");
		Assert.True(Shown("Assembly Help ko 1", help));
		Assert.False(Shown("Assembly Help en 2", help));

		// A tutorial page opens from its button and closes from its own.
		Run("ui Button Tutorial History");
		Assert.True(UITutorial.Instance.window.IsOpened);
		Assert.Equal("History", UITutorial.Instance.currentTutorial.name);
		Assert.True(UITutorial.Instance.currentTutorial.activeInHierarchy);
		Run("ui Tutorial Close");
		Assert.False(UITutorial.Instance.window.IsOpened);
		Assert.False(UITutorial.Instance.currentTutorial.activeInHierarchy);
	}

	[Fact]
	public void D28_Screenshot()
	{
		string cwd = Environment.CurrentDirectory;
		Environment.CurrentDirectory = temp;
		try
		{
			Dialog("key ctrl+o", "Open", Example("STEM", "SERVO_ARM"), 30);
			Run("ui Button Screenshot", "key f12");
			Assert.True(File.Exists(Path.Combine(temp, "Screenshot/SERVO_ARM_1.png")));
			Assert.True(File.Exists(Path.Combine(temp, "Screenshot/SERVO_ARM_2.png")));
		}
		finally
		{
			Environment.CurrentDirectory = cwd;
		}
	}

	[Fact]
	public void D32_KeyboardInWindows()
	{
		// Shortcut units open windows; Escape cancels, Return confirms.
		Run("key f10");
		Assert.True(Win("Parts List").IsOpened);
		Run("key escape");
		Assert.False(Win("Parts List").IsOpened);
		Run("key f9");
		Assert.True(Win("Settings").IsOpened);
		// Mode keys do nothing while a window is open.
		Run("key f3");
		Assert.Equal(GUIMain2013.Mode.Main, Field<GUIMain2013.Mode>("_currentMode"));
		Run("key return");
		Assert.False(Win("Settings").IsOpened);
		// A window opened again while another is open: Escape, then Return, answer each in turn.
		Run("key f10", "ui Button Info", "key f10", "key escape", "key escape");
		Assert.False(Win("Robot Info").IsOpened);
		Run("key f9", "ui Button Release Notes", "key f9", "key return", "key return");
		Assert.False(Win("Release Notes").IsOpened);
		// Arrows move the pick in a list that has the key focus.
		LoadExample();
		Run("key f4", "ui " + Row + " #0", "key down");
		Assert.Equal(1, main._EventList.PickedItem.ItemID);
	}

	[Fact]
	public void D33_LogPanel()
	{
		UIList3 list = main.logger.list;
		for (int i = 0; i < 21; i++)
			GUIMainBase.Log(GUIMainBase.LogType.Notice, "line " + i);
		GUIMainBase.Log(GUIMainBase.LogType.Error, "bad\nthing");
		Frames(2);
		Assert.Equal(20, list.ItemCount);
		UIListItem3 last = (UIListItem3)list.items[19];
		Assert.Equal("bad thing", last.GetData().attributes[2]);
		Assert.Equal(SelectedState.Selected1, last.SelectedState);
		Assert.Equal("line 2", list.items[0].GetData().attributes[2]);
		Assert.NotEqual(((UILabel)last.GetRowWidget(0)).color, ((UILabel)((UIListItem3)list.items[0]).GetRowWidget(0)).color);
	}

	[Fact]
	public void StepRules_DeleteAllAsksAndBadSpeedIgnored()
	{
		LoadExample();
		Run("key f4", "ui Button DeleteAllEvent");
		Assert.True(Win("Confirm").IsOpened);
		Run("ui Confirm Cancel");
		Assert.Equal(6, Show.eventCount);
		Run("ui Button DeleteAllEvent", "ui Confirm OK");
		Assert.Equal(0, Show.eventCount);
		Assert.Empty(main.robot.GetComponentsInChildren<AniSlideEvent>());
		Assert.Equal(0, main._EventList.ItemCount);
		// Play with no steps: the play button stays put; a speed that does not parse is ignored.
		Run("key f5", "ui Button StopSlide", "key space");
		Assert.False(Playing);
		main.SendMessage("ChangePlaySpeed", "fast");
		Assert.False(Playing);
	}
}
