using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Collections;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class Fixer : BaseComponent
{
    public string key;
    public string name;
    public string series;
    public string author;
    public Texture2D image;
    public Mesh mesh;
    public Material material;
	public TextAsset xml;
    public ArrayList attachBos;
	private ArrayList holeCheck;
	[HideInInspector]
	public ArrayList holes;

	private Vector3 _depth = Vector3.zero;

	// Constructor
    public Fixer()
	{
	}

    /// <summary>
    /// Setting Depth always stores the normalized vector. Only the direction survives, so a zero
    /// vector stays zero.
    /// </summary>
    public Vector3 Depth
    {
        get { return _depth; }

        set { _depth = value.normalized; }
    } 	

	// Runtime Event Function
    void Awake()
    {
        attachBos = new ArrayList();
        holeCheck = new ArrayList();
        Refresh();
        RefreshChilds();
    }

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// Copies this object's visible flag onto every Hole that carries a BaseObject. It assumes
    /// holes has already been filled and that this GameObject has a BaseObject.
    /// </summary>
    void VisibleChanged()
    {
        BaseObject owner = this.GetComponent<BaseObject>();
        foreach (Hole hole in this.holes)
        {
            BaseObject bo = hole.GetComponent<BaseObject>();
            if (bo != null)
            {
                bo.visible = owner.visible;
            }
        }
    }

    /// <summary>
    /// A Hole contact only records the other object once the partner snap point has been seen in
    /// holeCheck, or when it has no partner. On the first contact the snap point is only
    /// remembered.
    /// </summary>
    private void OnCollisionEnter(Collision other)
    {
        if(other.transform.tag == "Hole")
        {
            SnapPoint sp = other.transform.GetComponent<SnapPoint>();  // My snap point

            Transform temp = other.transform.parent;    // the roottransform of other
            BaseObject bo2 = temp.GetComponent<BaseObject>();   // the other object

            if(sp.otherSnapPoint == null || this.holeCheck.Contains(sp.otherSnapPoint))
            {
                // The collider may sit deep in the other object's hierarchy. The loop climbs
                // parents until it finds a BaseObject, and it gives up when it reaches the scene
                // root.
                while(bo2 == null)
                {
                    // search parent
                    temp = temp.parent;
                    if(temp == null)
                        return; // It is maybe origin

                    bo2 = temp.GetComponent<BaseObject>();
                }

                // add to arraylist
                if(this.attachBos.Contains(bo2) == false)
                    this.attachBos.Add(bo2);
            }
            else
            {
                this.holeCheck.Add(sp);
            }
        }
    }

    // Publich Method
    public void RefreshChilds()
    {

        if (this.holes == null)
        {
            this.holes = new ArrayList();
        }

		this.holes.Clear();
		foreach (Transform trans in transform)
		{
			Hole hole = trans.GetComponent<Hole>();
			if (hole != null)
			{
				this.holes.Add(hole);
			}
		}
	}

	public void DestroyChilds()
	{
		// The list is rebuilt first, so child Holes created outside Load are destroyed as well.
		RefreshChilds();
		foreach (Hole hole in holes)
		{
			// The Hole objects are destroyed at once rather than at the end of the frame, so Load
			// can create fresh Holes in the same call.
			DestroyImmediate(hole.gameObject);
		}
		this.holes.Clear();
	}

	/// <summary>
	/// A null or empty path writes nothing. An unassigned image, mesh or material is written as an
	/// empty name, which Load reads as "keep the current one".
	/// </summary>
	public void Save(string file)
	{
		if (file == null)
			return;

		if (file.Length < 1)
			return;

		// Resyncs holes with the children so that Holes added or removed in the scene are written
		// out.
		RefreshChilds();		

		XmlDocument xmldoc = new XmlDocument();
		XmlDeclaration xmldecl;
		xmldecl = xmldoc.CreateXmlDeclaration("1.0", null, null);
		xmldecl.Encoding = "UTF-8";
		xmldecl.Standalone = "yes";
		XmlElement root, element;
		XmlAttribute attribute;
		XmlElement childElement;

		xmldoc.AppendChild(xmldecl);

		root = xmldoc.CreateElement("Fixer");

		attribute = xmldoc.CreateAttribute("key");
		attribute.Value = this.key;
		root.Attributes.Append(attribute);

		attribute = xmldoc.CreateAttribute("name");
		attribute.Value = this.name;
		root.Attributes.Append(attribute);

		attribute = xmldoc.CreateAttribute("series");
		attribute.Value = this.series;
		root.Attributes.Append(attribute);

		attribute = xmldoc.CreateAttribute("author");
		attribute.Value = this.author;
		root.Attributes.Append(attribute);

		attribute = xmldoc.CreateAttribute("image");
		attribute.Value = this.image != null ? this.image.name : string.Empty;
		root.Attributes.Append(attribute);

		// Render node define
		element = xmldoc.CreateElement("Render");

		attribute = xmldoc.CreateAttribute("mesh");
		attribute.Value = this.mesh != null ? this.mesh.name : string.Empty;
		element.Attributes.Append(attribute);

		attribute = xmldoc.CreateAttribute("material");
		attribute.Value = this.material != null ? this.material.name : string.Empty;
		element.Attributes.Append(attribute);

		root.AppendChild(element);

		// Holes node define
		element = xmldoc.CreateElement("Holes");

		// Hole node define
		foreach (Hole hole in this.holes)
		{
			childElement = xmldoc.CreateElement("Hole");

			attribute = xmldoc.CreateAttribute("key");
			attribute.Value = hole.key;
			childElement.Attributes.Append(attribute);

			attribute = xmldoc.CreateAttribute("p");
			// Each Hole is stored by its prefab key and its pose relative to this Fixer. Load
			// reads the same p and q strings back through Common.
			attribute.Value = Common.VectorToString(hole.transform.localPosition);
			childElement.Attributes.Append(attribute);

			attribute = xmldoc.CreateAttribute("q");
			attribute.Value = Common.QuaternionToString(hole.transform.localRotation);
			childElement.Attributes.Append(attribute);
			element.AppendChild(childElement);

		}

		root.AppendChild(element);

		xmldoc.AppendChild(root);

		xmldoc.Save(file);   // File object
	}

    /// <summary>
    /// Loads from the assigned TextAsset. Any parse or lookup failure is logged and not thrown,
    /// which can leave the object partly loaded.
    /// </summary>
    public void Load(LoadOption option)
    {
        if(this.xml == null)
            return;

        XmlDocument xmldoc = new XmlDocument();
        try
        {
            StringReader sr = new StringReader (this.xml.text);
            xmldoc.Load(XmlReader.Create(sr));
            Load(xmldoc, option);
        }
        catch (Exception e)
        {
            Debug.LogError("Failed to load from asset!");
            Debug.LogError(e.Message);
        }
    }

	public void Load(string file, LoadOption option)
	{
		if (file == null)
			return;

		if (file.Length < 1)
			return;

		XmlDocument xmldoc = new XmlDocument();
		try
		{
			xmldoc.Load(file);	// File object
            Load(xmldoc, option);
            // Once a file has been loaded, the asset reference is cleared so a later Load(option)
            // will not reload the old asset.
            this.xml = null;
        }
		catch (Exception e)
		{
			Debug.LogError(e.Message);
		}
	}

	/// <summary>
	/// Replaces every child Hole with those in the document. The root, Render and each attribute
	/// must exist, or a NullReferenceException is raised.
	/// </summary>
	public void Load(XmlDocument xmldoc, LoadOption option)
	{
		XmlNodeList xmlnodes;
		XmlElement root, element;

		DestroyChilds();

		root = (XmlElement)xmldoc.SelectSingleNode("/Fixer");

		this.key = root.Attributes["key"].Value;
		this.name = root.Attributes["name"].Value;
		this.series = root.Attributes["series"].Value;
		this.author = root.Attributes["author"].Value;

		string file;
		file = root.Attributes["image"].Value;
		// An empty name keeps the current texture, mesh or material instead of clearing it.
		if (0 < file.Length)
			this.image = (Texture2D)Resources.Load("Texture/" + file, typeof(Texture2D));

		element = (XmlElement)xmldoc.SelectSingleNode("/Fixer/Render");

		file = element.Attributes["mesh"].Value;
		if (0 < file.Length)
			this.mesh = (Mesh)Resources.Load("Mesh/" + file, typeof(Mesh));

		file = element.Attributes["material"].Value;
		if (0 < file.Length)
			this.material = (Material)Resources.Load("Material/" + file, typeof(Material));

		// Holes are built only for Design and Full. Other options load just the metadata and the
		// render assets.
		if (option == LoadOption.Design || option == LoadOption.Full)
		{
			SnapPoint spTemp = null;
			Vector3 vTemp = Vector3.zero;

			// This path is absolute, so it is resolved from the document root and not from the
			// Render element.
			xmlnodes = element.SelectNodes("/Fixer/Holes/Hole");
			for (int index = 0; index < xmlnodes.Count; index++)
			{
				file = xmlnodes[index].Attributes["key"].Value;
				if (0 < file.Length)
				{
					// Each hole key names a prefab under Prefab/Hole. A missing prefab makes
					// Instantiate fail.
					GameObject hole = (GameObject)Instantiate(Resources.Load("Prefab/Hole/" + file, typeof(GameObject)));
					hole.transform.parent = this.transform;
					hole.transform.localPosition = Common.StringToVector(xmlnodes[index].Attributes["p"].Value);
					hole.transform.localRotation = Common.StringToQuaternion(xmlnodes[index].Attributes["q"].Value);

					Hole component = hole.GetComponent<Hole>();
					component.owner = this.gameObject;
					this.holes.Add(component);

					SnapObject so = hole.GetComponent<SnapObject>();
					if (so != null)
					{
						so.Refresh();
					}
					// The loop stops at the first snap point without a collider. If none lacks
					// one, spTemp ends on the last child.
					foreach (Transform temp in component.transform)
					{
						spTemp = temp.GetComponent<SnapPoint>();
						if (spTemp.collider == null)
							break;
					}
				}
			}

			// The whole-object SnapObject is refreshed only after all Hole children exist.
			SnapObject soThis = this.GetComponent<SnapObject>();
			if (soThis != null)
			{
				soThis.Refresh();
			}

			// spTemp is still null if no hole was created; the offset then stays zero.
			if (spTemp != null && spTemp.sideInsert == true)
			{
				// A side-inserted fastener is offset along -right by its width. Otherwise it is
				// offset along -up by its depth. Abs keeps the sign fixed to the axis.
				vTemp = -spTemp.transform.right * Mathf.Abs(spTemp.width);

			}
			else if (spTemp != null)
			{
				vTemp = -spTemp.transform.up * Mathf.Abs(spTemp.depth);
			}


			// A temporary child of the parent converts the world offset into the parent's local
			// space. For example, an offset of (0,-2,0) under an unrotated parent gives Depth
			// (0,-1,0) after normalizing.
			if (this.transform.parent != null)
			{
				GameObject trans = new GameObject();
				trans.transform.position = vTemp + this.transform.parent.position;
				trans.transform.rotation = this.transform.parent.rotation;
				trans.transform.parent = this.transform.parent;
				this.Depth = trans.transform.localPosition;

				GameObject.Destroy(trans);
			}
		}

		Refresh();

		RefreshLayer();
	}

	public void Refresh()
	{
		// The name combines key and guid, for example "M3[12]", so that instances can be told
		// apart in the hierarchy.
		this.gameObject.name = string.Format("{0}[{1:d}]", this.key, this.guid);

		if (this.mesh != null)
		{
			MeshFilter meshFilter = this.GetComponent<MeshFilter>();
			meshFilter.sharedMesh = this.mesh;

			// The collider is optional, but when it exists it must share the render mesh so that
			// clicks match what is drawn.
			MeshCollider meshCollider = this.GetComponent<MeshCollider>();
			if (meshCollider != null)
			{
				meshCollider.sharedMesh = this.mesh;
			}
		}

		if (this.material != null)
		{

			MeshRenderer meshRenderer = this.GetComponent<MeshRenderer>();
			meshRenderer.sharedMaterial = this.material;
		}
	}

	public void RefreshLayer()
	{
		BaseObject[] boList = this.GetComponentsInChildren<BaseObject>();

		foreach (BaseObject bo in boList)
		{
			bo.SaveLayer();
		}
	}

    /// <summary>
    /// Change swaps only the metadata, image and material. Mesh and holes are left untouched.
    /// </summary>
    public void Change(LoadOption option)
    {
        if (this.xml == null)
            return;

        XmlDocument xmldoc = new XmlDocument();
        try
        {
            StringReader sr = new StringReader(this.xml.text);
            xmldoc.Load(XmlReader.Create(sr));
            Change(xmldoc, option);
        }
        catch (Exception e)
        {
            Debug.LogError("Failed to load from asset!");
            Debug.LogError(e.Message);
        }
    }

    public void Change(string file, LoadOption option)
    {
        if (file == null)
            return;

        if (file.Length < 1)
            return;

        XmlDocument xmldoc = new XmlDocument();
        try
        {
            xmldoc.Load(file);	// File object
            Change(xmldoc, option);
            this.xml = null;
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }
    }

    public void Change(XmlDocument xmldoc, LoadOption option)
    {
        XmlElement root, element;

        root = (XmlElement)xmldoc.SelectSingleNode("/Fixer");

        this.key = root.Attributes["key"].Value;
        this.name = root.Attributes["name"].Value;
        this.series = root.Attributes["series"].Value;
        this.author = root.Attributes["author"].Value;

        string file;
        file = root.Attributes["image"].Value;
        if (0 < file.Length)
            this.image = (Texture2D)Resources.Load("Texture/" + file, typeof(Texture2D));

        element = (XmlElement)xmldoc.SelectSingleNode("/Fixer/Render");

        file = element.Attributes["material"].Value;
        if (0 < file.Length)
            this.material = (Material)Resources.Load("Material/" + file, typeof(Material));

        this.Refresh();


    }

    // Static Function
    public static GUIContent GUIContentsFromAsset(TextAsset xml)
    {
        if (xml == null)
            return null;

        XmlDocument xmldoc = new XmlDocument();
        try
        {
            StringReader sr = new StringReader(xml.text);
            xmldoc.Load(XmlReader.Create(sr));
            XmlElement root = (XmlElement)xmldoc.SelectSingleNode("/Fixer");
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

    public static string MeshFromAsset(TextAsset xml)
    {
        if (xml == null)
            return null;

        XmlDocument xmldoc = new XmlDocument();

        try
        {
            StringReader sr = new StringReader(xml.text);
            xmldoc.Load(XmlReader.Create(sr));
            XmlElement element = (XmlElement)xmldoc.SelectSingleNode("/Fixer/Render");
            return element.Attributes["mesh"].Value;
        }
        catch (Exception)
        {
            // A failure returns empty, while a null asset returns null. Callers have to handle
            // both.
            return string.Empty;
        }
    }


}
