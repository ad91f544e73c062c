using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Collections;

/// <summary>
/// A cable, made from a /Cable definition: render data and the ports (plugs) it is connected by.
/// The sibling of Fixer.
/// </summary>
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class Cable : BaseComponent
{
	public string key;
	public string name;
	public string series;
	public string author;
	public Texture2D image;
	public Mesh mesh;
	public Material material;
	public TextAsset xml;
	[HideInInspector]
	public ArrayList ports;

	private Vector3 _depth = Vector3.zero;

	/// <summary>
	/// Plug direction in the parent's space. Only the direction is kept (normalized).
	/// </summary>
	public Vector3 Depth
	{
		get { return _depth; }

		set { _depth = value.normalized; }
	}

	void Awake()
	{
		Refresh();
		RefreshChilds();
	}

	/// <summary>
	/// The ports are shown and hidden with the cable.
	/// </summary>
	void VisibleChanged()
	{
		BaseObject owner = GetComponent<BaseObject>();

		foreach (Port port in ports)
		{
			BaseObject bo = port.GetComponent<BaseObject>();
			if (bo != null)
			{
				bo.visible = owner.visible;
			}
		}
	}

	public void RefreshChilds()
	{
		if (ports == null)
		{
			ports = new ArrayList();
		}
		ports.Clear();

		foreach (Transform child in transform)
		{
			Port port = child.GetComponent<Port>();
			if (port != null)
			{
				ports.Add(port);
			}
		}
	}

	public void DestroyChilds()
	{
		RefreshChilds();
		foreach (Port port in ports)
		{
			// At once, so that Load can build the new ports in the same call.
			DestroyImmediate(port.gameObject);
		}
		ports.Clear();
	}

	/// <summary>
	/// Reads the assigned TextAsset and hands the document to use. A failure is logged, not thrown.
	/// </summary>
	void _FromAsset(Action<XmlDocument> use)
	{
		if (xml == null)
			return;

		XmlDocument xmldoc = new XmlDocument();
		try
		{
			StringReader sr = new StringReader(xml.text);
			xmldoc.Load(XmlReader.Create(sr));
			use(xmldoc);
		}
		catch (Exception e)
		{
			Debug.LogError("Failed to load from asset!");
			Debug.LogError(e.Message);
		}
	}

	/// <summary>
	/// Loads from the assigned TextAsset.
	/// </summary>
	public void Load(LoadOption option)
	{
		_FromAsset(xmldoc => Load(xmldoc, option));
	}

	/// <summary>
	/// Replaces the child ports with those of the document (Design and Full) and, under a parent,
	/// works out Depth from the first port's snap point as Robot.AttachCable does.
	/// </summary>
	public void Load(XmlDocument xmldoc, LoadOption option)
	{
		XmlNodeList xmlnodes;
		XmlElement root, element;

		DestroyChilds();

		root = (XmlElement)xmldoc.SelectSingleNode("/Cable");

		key = root.Attributes["key"].Value;
		name = root.Attributes["name"].Value;
		series = root.Attributes["series"].Value;
		author = root.Attributes["author"].Value;

		string file;
		file = root.Attributes["image"].Value;
		if (0 < file.Length)
			image = (Texture2D)Resources.Load("Texture/" + file, typeof(Texture2D));

		element = (XmlElement)xmldoc.SelectSingleNode("/Cable/Render");

		file = element.Attributes["mesh"].Value;
		if (0 < file.Length)
			mesh = (Mesh)Resources.Load("Mesh/" + file, typeof(Mesh));

		file = element.Attributes["material"].Value;
		if (0 < file.Length)
			material = (Material)Resources.Load("Material/" + file, typeof(Material));

		if (option == LoadOption.Design || option == LoadOption.Full)
		{
			xmlnodes = xmldoc.SelectNodes("/Cable/Ports/Port");
			for (int i = 0; i < xmlnodes.Count; i++)
			{
				file = xmlnodes[i].Attributes["key"].Value;
				if (0 < file.Length)
				{
					GameObject go = (GameObject)Instantiate(Resources.Load("Prefab/Port/" + file, typeof(GameObject)));
					go.transform.parent = transform;
					go.transform.localPosition = Common.StringToVector(xmlnodes[i].Attributes["p"].Value);
					go.transform.localRotation = Common.StringToQuaternion(xmlnodes[i].Attributes["q"].Value);

					Port port = go.GetComponent<Port>();
					port.owner = gameObject;
					port.name = xmlnodes[i].Attributes["name"].Value;
					ports.Add(port);

					SnapObject so = go.GetComponent<SnapObject>();
					if (so != null)
					{
						so.Refresh();
					}
				}
			}

			SnapObject soThis = GetComponent<SnapObject>();
			if (soThis != null)
			{
				soThis.Refresh();
			}

			// The cable plugs in along its first port's snap point; the document needs one port.
			SnapPoint sp = ((Port)ports[0]).GetComponentInChildren<SnapPoint>();
			Vector3 vTemp = sp.transform.up * sp.depth;

			// A temporary child of the parent turns the world offset into the parent's space.
			if (transform.parent != null)
			{
				GameObject trans = new GameObject();
				trans.transform.position = vTemp + transform.parent.position;
				trans.transform.rotation = transform.parent.rotation;
				trans.transform.parent = transform.parent;
				Depth = trans.transform.localPosition;

				GameObject.Destroy(trans);
			}
		}

		Refresh();

		RefreshLayer();
	}

	public void Refresh()
	{
		// "key[guid]", so that instances can be told apart.
		gameObject.name = string.Format("{0}[{1:d}]", key, guid);

		if (mesh != null)
		{
			MeshFilter meshFilter = GetComponent<MeshFilter>();
			meshFilter.sharedMesh = mesh;

			MeshCollider meshCollider = GetComponent<MeshCollider>();
			if (meshCollider != null)
			{
				meshCollider.sharedMesh = mesh;
			}
		}

		if (material != null)
		{
			MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
			meshRenderer.sharedMaterial = material;
		}
	}

	public void RefreshLayer()
	{
		foreach (BaseObject bo in GetComponentsInChildren<BaseObject>())
		{
			bo.SaveLayer();
		}
	}

	/// <summary>
	/// Swaps the metadata, image and material only; mesh and ports stay.
	/// </summary>
	public void Change(LoadOption option)
	{
		_FromAsset(xmldoc => Change(xmldoc, option));
	}

	public void Change(XmlDocument xmldoc, LoadOption option)
	{
		XmlElement root, element;

		root = (XmlElement)xmldoc.SelectSingleNode("/Cable");

		key = root.Attributes["key"].Value;
		name = root.Attributes["name"].Value;
		series = root.Attributes["series"].Value;
		author = root.Attributes["author"].Value;

		string file;
		file = root.Attributes["image"].Value;
		if (0 < file.Length)
			image = (Texture2D)Resources.Load("Texture/" + file, typeof(Texture2D));

		element = (XmlElement)xmldoc.SelectSingleNode("/Cable/Render");

		file = element.Attributes["material"].Value;
		if (0 < file.Length)
			material = (Material)Resources.Load("Material/" + file, typeof(Material));

		Refresh();
	}

	/// <summary>
	/// Name, series (tooltip) and image of a cable definition; null when the asset is not one.
	/// </summary>
	public static GUIContent GUIContentsFromAsset(TextAsset xml)
	{
		if (xml == null)
			return null;

		XmlDocument xmldoc = new XmlDocument();
		try
		{
			StringReader sr = new StringReader(xml.text);
			xmldoc.Load(XmlReader.Create(sr));
			XmlElement root = (XmlElement)xmldoc.SelectSingleNode("/Cable");
			GUIContent content = new GUIContent();
			content.text = root.Attributes["name"].Value;
			content.tooltip = root.Attributes["series"].Value;
			string file = root.Attributes["image"].Value;
			if (0 < file.Length)
				content.image = (Texture2D)Resources.Load("Texture/" + file, typeof(Texture2D));
			return content;
		}
		catch (Exception)
		{
			return null;
		}
	}

	/// <summary>
	/// Mesh name of a cable definition: null for no asset, empty when it cannot be read.
	/// </summary>
	public static string MeshFromAsset(TextAsset xml)
	{
		if (xml == null)
			return null;

		XmlDocument xmldoc = new XmlDocument();
		try
		{
			StringReader sr = new StringReader(xml.text);
			xmldoc.Load(XmlReader.Create(sr));
			XmlElement element = (XmlElement)xmldoc.SelectSingleNode("/Cable/Render");
			return element.Attributes["mesh"].Value;
		}
		catch (Exception)
		{
			return string.Empty;
		}
	}
}
