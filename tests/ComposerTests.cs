using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The composer (ComposerGUI on BaseGUI) as `Designer.exe --composer` builds it, driven by input lines.
/// </summary>
public class ComposerTests : Host
{
	public ComposerTests()
	{
		root = ComposerScene.Build();
		input = new InputLines(root);
		Do("wait 2");
	}

	/// <summary>Feeds the lines and runs the frames their steps take, and a few more.</summary>
	void Do(params string[] lines)
	{
		Run(12 * lines.Length, lines);
	}

	T Shown<T>() where T : Object
	{
		return (T)Object.FindObjectOfType(typeof(T));
	}

	ItemView Preview()
	{
		return (ItemView)Field(root.GetComponentInChildren<ComposerGUI>(), "_itemView");
	}

	[Fact]
	public void C1_StartShowsMenu()
	{
		PartBrowser browser = root.GetComponentInChildren<PartBrowser>();
		Assert.False(browser.enabled);
		Do("gui Part");
		Assert.True(browser.enabled);
		Assert.Equal("FRAME_1x3", browser.parts.selectedName);
		// The menu is disabled while a dialog is up: Quit is not taken; Cancel loads nothing.
		Do("gui Quit", "gui Cancel");
		Assert.False(PlayerLoop.IsQuitting);
		Assert.Equal(DialogBox.Result.Cancel, browser.result);
		Assert.Null(Shown<Part>());
	}

	[Fact]
	public void C2_BrowseAndLoadPart()
	{
		Do("gui Part", "gui Actuator", "gui OK");
		Part part = Shown<Part>();
		Assert.NotNull(part);
		Assert.Equal("SERVO_A1", part.key);
		Assert.Equal(Vector3.zero, part.transform.position);
		Assert.NotEmpty(part.GetComponentsInChildren<Hole>());
		Assert.Equal(part.name, Preview().text);
		Assert.NotNull(Preview().image);
	}

	[Fact]
	public void C3_BrowseAndLoadFixer()
	{
		// With the series unticked the list is empty and OK (button or Return) does nothing.
		Do("gui Fixer", "gui STEM", "gui OK", "key return");
		Assert.Null(Shown<Fixer>());
		Do("gui STEM", "gui RIVET_5", "gui OK");
		Fixer fixer = Shown<Fixer>();
		Assert.Equal("RIVET_5", fixer.key);
		Assert.Equal(fixer.name, Preview().text);
	}

	[Fact]
	public void C4_BrowseAndLoadCable()
	{
		Do("gui Part", "gui OK", "gui Cable", "gui OK");
		Cable cable = Shown<Cable>();
		Assert.Equal("CABLE_3P", cable.key);
		Assert.NotEmpty(cable.GetComponentsInChildren<Port>());
		Assert.Equal(cable.name, Preview().text);
		// Only one item is shown at a time.
		Assert.Null(Shown<Part>());

		// A cable file that does not parse is left out; the browser still lists the others.
		string res = Resources.root;
		Directory.CreateDirectory(Path.Combine(temp, "XML/Cable"));
		File.WriteAllText(Path.Combine(temp, "XML/Cable/BROKEN.xml"), "<Cable");
		File.Copy(Path.Combine(res, "XML/Cable/CABLE_3P.xml"), Path.Combine(temp, "XML/Cable/CABLE_3P.xml"));
		Resources.root = temp;
		try
		{
			PlayerLoop.Reset();
			root = ComposerScene.Build();
			input = new InputLines(root);
			Do("gui Cable");
			Assert.Equal("CABLE_3P", root.GetComponentInChildren<CableBrowser>().cables.selectedName);
		}
		finally
		{
			Resources.root = res;
		}
	}

	[Fact]
	public void C5_PickHole()
	{
		Do("gui Part", "gui OK");
		BaseObject select = Shown<Part>().GetComponentInChildren<Hole>().transform.Find("top/select").GetComponent<BaseObject>();
		Vector3 p = Camera.main.WorldToScreenPoint(select.collider.bounds.center);
		Do(string.Format(System.Globalization.CultureInfo.InvariantCulture, "click {0} {1}", p.x, p.y));
		Assert.True(select.selected);
		// A click on empty space clears the selection.
		Do("click 900 100");
		Assert.False(select.selected);
	}

	[Fact]
	public void C6_OrbitAndZoom()
	{
		Transform cam = Camera.main.transform;
		Quaternion before = cam.rotation;
		Do("drag 1 500 400 600 400");
		Assert.NotEqual(before, cam.rotation);
		Assert.Equal(200f, cam.position.magnitude, 1);
		Do("wheel 1");
		Assert.True(cam.position.magnitude < 199f);
	}

	[Fact]
	public void C7_Quit()
	{
		Do("gui Quit");
		Assert.True(PlayerLoop.IsQuitting);
	}
}
