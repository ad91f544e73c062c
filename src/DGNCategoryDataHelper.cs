/*
 * Singleton, active in the editor, that builds a catalogue of robot XML examples for each
 * category. Ticking refreshAssets loads every TextAsset under Resources at path/category, parses
 * it, and stores its name and thumbnail in the matching dgnData slot; GetImage later looks
 * thumbnails up by that name. When saveExampleNamesToFile is also set during that refresh, the
 * asset names are written to a text file under Application.dataPath.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

[ExecuteInEditMode]
public class DGNCategoryDataHelper : SingletonBase<DGNCategoryDataHelper>
{
	public bool refreshAssets = false;

	#region 에디터용 저장기능
	private static string _fileName = "example.txt";
	public static string FullPath { get { return Path.Combine(Application.dataPath, _fileName); } }

	public bool saveExampleNamesToFile;
	#endregion

	public DGNData[] dgnData;
	public string path = @"XML/Robot";
	public string[] Category = new string[] { "OLLO", "STEM", "BIOLOID", "IDEAS" };

	protected override void OnAwake()
	{
		base.OnAwake();
	}

	protected override void OnStart()
	{
		base.OnStart();
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();

		if (refreshAssets)
		{
			refreshAssets = false;

			if (Category.Length > 0)
			{
				for (int i = 0; i < Category.Length; ++i)
				{
					Object[] assets = Resources.LoadAll(path + @"/" + Category[i], typeof(TextAsset));
					// dgnData needs a non-null slot for every category, in the same order as
					// Category; the slot's unit array is replaced, not merged.
					DGNData data = dgnData[i];
					data.category = Category[i];
					data.unit = new DGNDataUnit[assets.Length];
					for (int j = 0; j < assets.Length; ++j)
					{
						data.unit[j] = new DGNDataUnit();
						data.unit[j].asset = (TextAsset)assets[j];

						XmlDocument xd = LoadXml(data.unit[j].asset);
						data.unit[j].name = LoadName(xd);
						data.unit[j].texture = LoadImage(xd);
					}
				}
			}

			if (saveExampleNamesToFile)
			{
				saveExampleNamesToFile = false;
				WriteExampleName();
			}
		}
	}

	/// <summary>
	/// Parses the asset text; it logs and returns null when parsing fails, and returns null for a
	/// null asset. LoadName and LoadImage expect a non-null document.
	/// </summary>
	public static XmlDocument LoadXml(TextAsset asset)

	{
		if (asset == null)
			return null;

		XmlDocument xmldoc = new XmlDocument();
		try
		{
			var stringReader = new StringReader(asset.text);
			xmldoc.Load(XmlReader.Create(stringReader));
			return xmldoc;
		}
		catch (System.Exception ex)
		{
			Debug.Log(ex.Message);
		}
		return null;
	}

	/// <summary>
	/// Reads the name attribute of the /Robot/General element.
	/// </summary>
	public static string LoadName(XmlDocument xmldoc)
	{
		XmlElement xml_name = (XmlElement)xmldoc.SelectSingleNode("/Robot/General");
		return xml_name.Attributes["name"].Value;
	}

	public static Texture2D LoadImage(XmlDocument xmldoc)
	{
		XmlElement xml_image = (XmlElement)xmldoc.SelectSingleNode("/Robot/General/Image");
		if (xml_image != null && xml_image.InnerXml != null)
		{
			// Texture2D.LoadImage resizes the texture to the decoded image, so 160x160 is only a
			// starting size; the element text must be Base64.
			Texture2D targetTexture = new Texture2D(160, 160, TextureFormat.ARGB32, false);
			targetTexture.LoadImage(System.Convert.FromBase64String(xml_image.InnerXml));
			return targetTexture;
		}
		return null;
	}

	/// <summary>
	/// Returns the texture of the first unit, in category order, whose name equals key, or null
	/// when none matches.
	/// </summary>
	public Texture2D GetImage(string key)
	{
		foreach (DGNData data in dgnData)
		{
			foreach (DGNDataUnit unit in data.unit)
			{
				if (key.Equals(unit.name))
				{
					return unit.texture;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Writes each asset file name once, in first-seen order, overwriting the file; repeated names
	/// are logged with a running counter and the XML name.
	/// </summary>
	public void WriteExampleName()
	{
		string filepath = FullPath;

		List<string> nameList = new List<string>();

		int count = 0;
		foreach (DGNData data in dgnData)
		{
			foreach (DGNDataUnit unit in data.unit)
			{
				if (nameList.Contains(unit.asset.name))
				{
					Debug.Log("same name # " + count++ + " : " + unit.name);
				}
				else
				{
					nameList.Add(unit.asset.name);
				}
			}
		}

		File.WriteAllLines(filepath, nameList.ToArray());

		Debug.Log("Save Examples name : " + filepath);
	}
}

[System.Serializable]
public class DGNData
{
	public string category;
	public Texture2D image;
	public DGNDataUnit[] unit;
}

[System.Serializable]
public class DGNDataUnit
{
	public string name;
	public TextAsset asset;
	public Texture2D texture;
}
