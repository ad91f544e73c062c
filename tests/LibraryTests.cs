using System;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// Library parts other programs call: IMGUI dialogs, design previews, definition files, Util,
/// the part key check.
/// </summary>
public class LibraryTests : Host
{
	readonly GameObject _dialogs;

	public LibraryTests()
	{
		// One holder object takes every dialog component these tests add.
		_dialogs = new GameObject("Dialogs");
		// The composer's BaseGUI is the screen that draws the message box.
		input = new InputLines(ComposerScene.Build());
	}

	/// <summary>
	/// Run's first argument grows with the input: six per line, so "gui STEM", "gui OK" passes 12.
	/// </summary>
	void Do(params string[] lines)
	{
		Run(6 * lines.Length, lines);
	}

	[Fact]
	public void L1_ImguiDialogsAnswer()
	{
		ExampleBrowser examples = _dialogs.AddComponent<ExampleBrowser>();
		examples.Show();
		// The item is read only after this wait, not straight after Show.
		Do("wait 1");
		Assert.Equal("Two Plates", examples.item.text);
		Do("gui STEM", "gui OK");
		Assert.Equal(DialogBox.Result.OK, examples.result);
		Assert.False(examples.enabled);
		Assert.Equal("SERVO_ARM", examples.selectedAsset.name);
		Assert.NotNull(examples.item.image);

		AboutBox about = _dialogs.AddComponent<AboutBox>();
		about.releaseNote = Asset("Text/ReleaseNote");
		about.Show();
		// Escape answers Cancel.
		Do("key esc");
		Assert.Equal(DialogBox.Result.Cancel, about.result);

		MessageBox.Show(new Vector2(300, 100), "Delete?", MessageBox.ResultType.YesNo);
		// A YesNo box has no OK button, so this line leaves it open, as the next assert checks.
		Do("gui OK");
		Assert.True(MessageBox.IsShow);
		// Only a real answer closes the box and sets the static result.
		Do("gui No");
		Assert.Equal(MessageBox.Result.No, MessageBox.result);
		Assert.False(MessageBox.IsShow);
	}

	[Fact]
	public void PartSummaryCountsPerCategoryAndCablesAsHalves()
	{
		GameObject robot = new GameObject("Robot");
		// FRAME_1x3 is listed twice so its row reads " x2"; the servo sits alone under Actuator.
		foreach (string path in new[] { "XML/Part/Frame/FRAME_1x3", "XML/Part/Frame/FRAME_1x3", "XML/Part/Actuator/SERVO_A1" })
		{
			Part part = new GameObject().AddComponent<Part>();
			part.xml = Asset(path);
			part.Load(LoadOption.Design);
			part.transform.parent = robot.transform;
		}
		Cable cable = new GameObject().AddComponent<Cable>();
		cable.xml = Asset("XML/Cable/CABLE_3P");
		cable.Load(LoadOption.Design);
		cable.transform.parent = robot.transform;

		PartSummary summary = _dialogs.AddComponent<PartSummary>();
		summary.robot = robot.AddComponent<Robot>();
		summary.Show();
		Do("wait 1");
		Assert.Equal("FRAME_1x3", summary.parts.selectedItem.tag.Substring("XML/Part/Frame/".Length));
		Assert.Equal(" x2", summary.parts.selectedItem.name);
		// Category buttons are named with their count, so one cable gives "Cable (1)".
		Do("gui Cable (1)");
		Assert.Equal(" x1", summary.parts.selectedItem.name);
		Do("gui Actuator (1)");
		Assert.Equal("Servo", summary.part.text);
	}

	[Fact]
	public void L2_DesignPreviews()
	{
		TextAsset asset = Asset("XML/Robot/STEM/SERVO_ARM");
		// The same design is written to a file so that the asset and file previews can be
		// compared.
		string file = Path.Combine(temp, "arm.dgn");
		File.WriteAllText(file, asset.text);

		Assert.Equal("Servo Arm", Robot.PreviewNameFromAsset(asset));
		Assert.Equal("Servo Arm", Robot.PreviewNameFromFile(file));
		Texture2D image = Robot.PreviewImageFromAsset(asset);
		Assert.True(image.width > 1);
		// One pixel stands for the image: both paths must give the same colour.
		Assert.Equal(image.GetPixel(1, 1), Robot.PreviewImageFromFile(file).GetPixel(1, 1));
		Assert.Equal(image.width, Robot.SmallImageFromAsset(asset).width);
	}

	[Fact]
	public void PreviewsOfWhatIsNoDesign()
	{
		// A part definition is no design: its preview name is empty and its image null.
		TextAsset part = Asset("XML/Part/Frame/FRAME_1x3");
		Assert.Equal(string.Empty, Robot.PreviewNameFromAsset(part));
		Assert.Null(Robot.PreviewImageFromAsset(part));
		// A missing file logs an error that names the file, and still gives an empty name.
		string log = Logged(() => Assert.Equal(string.Empty, Robot.PreviewNameFromFile(Path.Combine(temp, "none.dgn"))));
		Assert.Contains("none.dgn", log);
		Assert.Null(Robot.PreviewImageFromFile(""));
	}

	[Fact]
	public void L3_DefinitionFilesSaveAndLoad()
	{
		Part part = new GameObject().AddComponent<Part>();
		part.xml = Asset("XML/Part/Actuator/SERVO_A1");
		part.Load(LoadOption.Design);
		string file = Path.Combine(temp, "servo.xml");
		part.Save(file);

		Part copy = new GameObject().AddComponent<Part>();
		copy.Load(file, LoadOption.Design);
		// Key, category, series, name and image name must all survive a save and load.
		Assert.Equal(new[] { "SERVO_A1", "Actuator", "BIOLOID", "Servo", "SERVO_A1" },
			new[] { copy.key, copy.category, copy.series, copy.name, copy.image.name });
		Assert.Equal(part.holes.Count, copy.holes.Count);
		Assert.Equal(((Hole)part.holes[0]).transform.localPosition, ((Hole)copy.holes[0]).transform.localPosition);
		Assert.Equal(part.ports.Count, copy.ports.Count);
		Assert.Equal(part.GetComponent<CtrlTable>().items.Length, copy.GetComponent<CtrlTable>().items.Length);
		Assert.Equal(part.subMaterials.Length, copy.subMaterials.Length);
		// A file naming no image loads and saves again.
		File.WriteAllText(file, File.ReadAllText(file).Replace("image=\"SERVO_A1\"", "image=\"\""));
		Part bare = new GameObject().AddComponent<Part>();
		bare.Load(file, LoadOption.Design);
		bare.Save(file);
		Assert.Contains("image=\"\"", File.ReadAllText(file));
		// Dot decimals read and write the same under a comma-decimal culture.
		File.WriteAllText(file, part.xml.text.Replace("angle=\"300\"", "angle=\"300.5\""));
		// The culture is put back in finally, so a failed load cannot leave other tests under
		// de-DE.
		CultureInfo culture = Thread.CurrentThread.CurrentCulture;
		Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			copy.Load(file, LoadOption.Full);
			copy.Save(file);
		}
		finally { Thread.CurrentThread.CurrentCulture = culture; }
		Assert.Contains("angle=\"300.5\"", File.ReadAllText(file));

		// Under a parent a fixer's depth is its pin's direction there (unparented it stays zero).
		Transform holder = new GameObject("Holder").transform;
		Fixer fixer = new GameObject().AddComponent<Fixer>();
		fixer.transform.parent = holder;
		fixer.xml = Asset("XML/Fixer/RIVET_5");
		fixer.Load(LoadOption.Design);
		file = Path.Combine(temp, "rivet.xml");
		fixer.Save(file);
		Fixer fixerCopy = new GameObject().AddComponent<Fixer>();
		fixerCopy.transform.parent = holder;
		fixerCopy.Load(file, LoadOption.Design);
		Assert.Equal("RIVET_5", fixerCopy.key);
		Assert.Equal(fixer.holes.Count, fixerCopy.holes.Count);
		Assert.NotEqual(Vector3.zero, fixer.Depth);
		Assert.Equal(fixer.Depth, fixerCopy.Depth);
		// A fixer with no holes loads whole.
		fixerCopy.DestroyChilds();
		fixerCopy.Save(file);
		Fixer bareFixer = new GameObject().AddComponent<Fixer>();
		bareFixer.transform.parent = holder;
		bareFixer.Load(file, LoadOption.Design);
		Assert.Equal("RIVET_5[0]", bareFixer.gameObject.name);
	}

	[Fact]
	public void DefinitionFileErrorsKeepTheObject()
	{
		Part part = new GameObject().AddComponent<Part>();
		part.xml = Asset("XML/Part/Frame/FRAME_1x3");
		part.Load(LoadOption.Design);
		// A file that cannot be read logs an error and leaves the loaded part as it was, three
		// holes and all.
		string log = Logged(() => part.Load(Path.Combine(temp, "missing.xml"), LoadOption.Design));
		Assert.Contains("Error", log);
		Assert.Equal("FRAME_1x3", part.key);
		Assert.Equal(3, part.holes.Count);
		// An empty path writes no file, as the following file count checks.
		part.Save("");
		Assert.Empty(Directory.GetFiles(temp, "*.xml"));
	}

	public class Sample
	{
		public string name;
		public int[] values;
		public Sample inner;
	}

	[Fact]
	public void L4_XmlAndDeepCopy()
	{
		Sample s = new Sample { name = "a", values = new[] { 1, 2 }, inner = new Sample { name = "b" } };
		string file = Path.Combine(temp, "sample.xml");
		Util.SerializeObject(s, file);
		Sample back = Util.DeserializeObjectByFilePath<Sample>(file);
		Assert.Equal(new[] { 1, 2 }, back.values);
		Assert.Equal("b", back.inner.name);
		Assert.Equal("a", Util.DeserializeObjectByString<Sample>(File.ReadAllText(file)).name);

		// Changes to the copy's array and inner object must not reach the original.
		Sample copy = (Sample)Util.DeepCopy(s);
		copy.values[0] = 9;
		copy.inner.name = "c";
		Assert.Equal(1, s.values[0]);
		Assert.Equal("b", s.inner.name);
		Assert.Equal("a", copy.name);
	}

	[Fact]
	public void XmlErrorsGiveDefaults()
	{
		string log = Logged(() =>
		{
			// Cut-off XML and a missing file both give null and log an error.
			Assert.Null(Util.DeserializeObjectByString<Sample>("<Sample><name>"));
			Assert.Null(Util.DeserializeObjectByFilePath<Sample>(Path.Combine(temp, "none.xml")));
		});
		Assert.Contains("Error", log);
		// Matches the logged text word for word.
		Assert.Contains("does not exists", log);
	}

	/// <summary>Also the Resources issue's check: no mismatch in the shipped data, one reported when given.</summary>
	[Fact]
	public void L5_CheckPartKeyLogsMismatches()
	{
		CheckPartKey check = _dialogs.AddComponent<CheckPartKey>();
		check.refreshAssets = true;
		// One frame runs the check; the shipped data must give no mismatch.
		string log = Logged(() => Frames(1));
		Assert.Contains("Finish Check between XML and key : ", log);
		Assert.DoesNotContain("not same", log);

		string root = Resources.root;
		try
		{
			Directory.CreateDirectory(Path.Combine(temp, "XML/Part/Frame"));
			// The key PLATE_2 differs from the file name PLATE, so this file gives exactly one
			// mismatch.
			File.WriteAllText(Path.Combine(temp, "XML/Part/Frame/PLATE.xml"), "<Part key=\"PLATE_2\" />");
			Resources.root = temp;
			// Set again, so that the next frame checks once more, now against temp.
			check.refreshAssets = true;
			log = Logged(() => Frames(1));
		}
		finally
		{
			// Restored in finally, so later tests read the shipped data.
			Resources.root = root;
		}
		Assert.Contains("The Key is not same to File name : PLATE_2", log);
		// The summary line ends with the number of mismatches, here 1.
		Assert.Contains(": 1   ---", log);
	}
}
