/*
 * When refreshAssets is set in the inspector, rebuilds a catalogue of parts. For each category
 * name it loads every TextAsset under path/category from Resources. It asks Part, then Fixer, then
 * Cable for each asset's GUI content and mesh name. The static helpers parse an asset's XML and
 * read one attribute from whichever of the /Part, /Fixer or /Cable roots is present. GetImage and
 * GetPartData search the catalogue built by Update.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

using System.IO;

/// <summary>
/// ExecuteInEditMode lets Update run in the editor, so ticking refreshAssets rebuilds the catalogue
/// outside play mode.
/// </summary>
[ExecuteInEditMode]

public class PartDataHelper : MonoBehaviour
{

	public enum Type
	{
		Part,
		Fixer,
		Cable
	}

	/// <summary>
	/// One-shot trigger: Update clears it before rebuilding, so setting it once causes exactly one
	/// rebuild.
	/// </summary>
	public bool refreshAssets;
	/// <summary>
	/// Total units loaded by the last rebuild across all categories; SerializeField keeps this
	/// private field visible in the inspector.
	/// </summary>
	[SerializeField]
	private int _Count = 0;

	/// <summary>
	/// Filled by index from m_category, so it must hold at least m_category.Length entries; Update
	/// writes partData[i] without resizing the array.
	/// </summary>
	public PartData[] partData;
	/// <summary>
	/// Resources-relative folder; a category's assets load from path + "/" + category, e.g.
	/// "XML/Part/Frame".
	/// </summary>
	public string path = "XML/Part";

	public string[] m_category = { "Frame", "Actuator", "Sensor", "Controller", "Display", "Power", "Etc" };
	public string[] m_series = { "DREAM", "BIOLOID", "STEM", "IDEAS", "DARWINMINI" };

	void Awake()
	{
	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		if (refreshAssets)
		{
			refreshAssets = false;
			if (m_category.Length > 0)
			{
				_Count = 0;
				for (int i = 0; i < m_category.Length; i++)
				{
					UnityEngine.Object[] objs = Resources.LoadAll(path + "/" + m_category[i], typeof(TextAsset));
					PartData category = partData[i];
					category.category = m_category[i];

					// The unit array is replaced wholesale, so assets removed from the folder drop
					// out of the catalogue.
					category.unit = new PartDataUnit[objs.Length];
					for (int j = 0; j < objs.Length; j++)
					{
						_Count++;
						category.unit[j] = new PartDataUnit();
						TextAsset t = (TextAsset)objs[j];
						category.unit[j].asset = t;
						// The first of Part, Fixer and Cable that returns content wins; the mesh
						// lookup below follows the same order, keyed on an empty result.
						GUIContent content = Part.GUIContentsFromAsset(t);
						if (content == null)
						{
							content = Fixer.GUIContentsFromAsset(t);
						}
						if (content == null)
						{
							content = Cable.GUIContentsFromAsset(t);
						}

						string concreteMesh = string.Empty;
						concreteMesh = Part.MeshFromAsset(t);
						if (string.IsNullOrEmpty(concreteMesh))
						{
							concreteMesh = Fixer.MeshFromAsset(t);
						}
						if (string.IsNullOrEmpty(concreteMesh))
						{
							concreteMesh = Cable.MeshFromAsset(t);
						}

						category.unit[j].name = content.text;
						category.unit[j].texture = (Texture2D)content.image;
						category.unit[j].tooltip = content.tooltip;
						category.unit[j].mesh = concreteMesh;

					}
				}
			}
		}
	}

	/// <summary>
	/// Returns null both for a null asset and for text that fails to parse; parse errors are only
	/// logged.
	/// </summary>
	public static XmlDocument LoadXml(TextAsset asset)
	{
		if(asset == null)
		{
			return null;
		}

		XmlDocument xmlDoc = new XmlDocument();
		try
		{
			StringReader sr = new StringReader(asset.text);
			xmlDoc.Load(XmlReader.Create(sr));

			return xmlDoc;
		}
		catch (Exception exp)
		{
			Debug.Log(exp.Message);
		}

		return null;
	}

	/// <summary>
	/// Roots are tried in the order /Part, /Fixer, /Cable; the result is an empty string when none
	/// is present.
	/// </summary>
	public static string LoadName(XmlDocument xmldoc)
	{
		XmlElement element = (XmlElement)xmldoc.SelectSingleNode("/Part");
		if (element == null)
		{
			element = (XmlElement)xmldoc.SelectSingleNode("/Fixer");
		}

		if (element == null)
		{
			element = (XmlElement)xmldoc.SelectSingleNode("/Cable");
		}

		if (element == null)
		{
			return string.Empty;
		}
		return element.Attributes["name"].Value;
	}

	/// <summary>
	/// Same root search as LoadName, but the tooltip is taken from the "series" attribute.
	/// </summary>
	public static string LoadTooltip(XmlDocument xmldoc)
	{
		XmlElement element = (XmlElement)xmldoc.SelectSingleNode("/Part");
		if (element == null)
		{
			element = (XmlElement)xmldoc.SelectSingleNode("/Fixer");
		}

		if (element == null)
		{
			element = (XmlElement)xmldoc.SelectSingleNode("/Cable");
		}

		if (element == null)
		{
			return string.Empty;
		}
		return element.Attributes["series"].Value;
	}

	public static string LoadKey(XmlDocument xmldoc)
	{
		XmlElement element = (XmlElement)xmldoc.SelectSingleNode("/Part");
		if (element == null)
		{
			element = (XmlElement)xmldoc.SelectSingleNode("/Fixer");
		}

		if (element == null)
		{
			element = (XmlElement)xmldoc.SelectSingleNode("/Cable");
		}

		if (element == null)
		{
			return string.Empty;
		}
		return element.Attributes["key"].Value;
	}

	/// <summary>
	/// Linear search over every category, matching key against each unit's display name; the first
	/// match wins, and null comes back when nothing matches.
	/// </summary>
	public Texture2D GetImage(string key)
	{
		foreach (PartData pd in partData)
		{
			foreach (PartDataUnit pu in pd.unit)
			{
				if (key.Equals(pu.name))
				{
					return pu.texture;
				}
			}
		}

		return null;
	}

	public PartData GetPartData(string key)
	{
		foreach (PartData pd in partData)
		{
			if (key.Equals(pd.category))
			{
				return pd;
			}
		}

		return null;
	}
}

[Serializable]
public class PartData
{
	public string category;
	public Texture2D image;
	public PartDataUnit[] unit;
}

[Serializable]
public class PartDataUnit
{
    public string name;
    public TextAsset asset;
    public Texture2D texture;
    public string tooltip;
    public string mesh;
}
