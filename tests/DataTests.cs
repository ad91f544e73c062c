using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using Xunit;

/// <summary>
/// The shipped Resources: the catalogues the designer's start bakes, and the example designs.
/// (The part key check is LibraryTests.L5.)
/// </summary>
public class DataTests : Host
{
	static readonly string[] Series = { "OLLO", "BIOLOID", "STEM", "IDEAS" };

	public DataTests()
	{
		BuildDesigner();
		Frames(3);
	}

	/// <summary>File names (no extension) under a Resources folder and its subfolders.</summary>
	static List<string> Shipped(string folder)
	{
		List<string> names = new List<string>();
		foreach (string f in Directory.GetFiles(Path.Combine(Resources.root, folder), "*.xml", SearchOption.AllDirectories))
			names.Add(Path.GetFileNameWithoutExtension(f));
		names.Sort();
		return names;
	}

	[Fact]
	public void CataloguesListEveryShippedItem()
	{
		foreach (string[] c in new[] { new[] { "Part Catalogue", "XML/Part" }, new[] { "Connector Catalogue", "XML/Fixer", "XML/Cable" } })
		{
			List<string> listed = new List<string>();
			foreach (PartData data in GameObject.Find(c[0]).GetComponent<PartDataHelper>().partData)
			{
				foreach (PartDataUnit unit in data.unit)
				{
					listed.Add(unit.asset.name);
					Assert.False(string.IsNullOrEmpty(unit.name), unit.asset.name);
					Assert.NotNull(unit.texture);
					Assert.Contains(unit.tooltip, Series);
					Assert.False(string.IsNullOrEmpty(unit.mesh), unit.asset.name);
				}
			}
			List<string> shipped = Shipped(c[1]);
			if (c.Length > 2)
				shipped.AddRange(Shipped(c[2]));
			shipped.Sort();
			listed.Sort();
			Assert.Equal(shipped, listed);
		}

		List<string> examples = new List<string>();
		foreach (DGNData data in GameObject.Find("Example Catalogue").GetComponent<DGNCategoryDataHelper>().dgnData)
		{
			Assert.NotEmpty(data.unit);
			foreach (DGNDataUnit unit in data.unit)
			{
				examples.Add(unit.asset.name);
				Assert.False(string.IsNullOrEmpty(unit.name));
				Assert.NotNull(unit.texture);
			}
		}
		examples.Sort();
		Assert.Equal(Shipped("XML/Robot"), examples);
	}

	[Fact]
	public void EveryExampleDesignLoads()
	{
		Robot robot = Robot;
		foreach (DGNData data in GameObject.Find("Example Catalogue").GetComponent<DGNCategoryDataHelper>().dgnData)
		{
			foreach (DGNDataUnit unit in data.unit)
			{
				string log = Logged(() =>
				{
					robot.Load(unit.asset, LoadOption.Design);
					AwaitLoad(robot);
					Frames(2);
				});
				Assert.True(robot.DoneLoad, unit.asset.name);
				Assert.DoesNotContain("Error", log);
				Assert.DoesNotContain("Exception", log);
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(unit.asset.text);
				Assert.Equal(doc.SelectNodes("/Robot/Objects/object").Count, robot.transform.childCount);
				Assert.Equal(unit.name, robot.name);
			}
		}
	}
}
