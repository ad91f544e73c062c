using System;
using System.Collections;
using System.Text;
using System.Globalization;
using System.Xml;
using System.IO;

using UnityEngine;

/// <summary>
/// use it only with MeshFilter and MeshRenderer.
/// </summary>
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class Part : BaseComponent
{
    public string			key;
    public string			category;
	public string			series;
    public string			name;
    public string			author;

    public Texture2D		image;

    public Mesh				mesh;
    public Material			material;
    public Material[]		subMaterials;

    public TextAsset		xml;
    
	[HideInInspector]
    public ArrayList		holes;
    [HideInInspector]
	public ArrayList		ports;
    [HideInInspector]
    public ArrayList		emuls;

	// Use this for initialization
	void Awake ()
	{
        Refresh();
        RefreshChilds();
	}

	void Start ()
    {
	}

	// Update is called once per frame
	void Update ()
    {
	}

    void VisibleChanged()
    {
        BaseObject owner = GetComponent<BaseObject>();

        foreach (Hole _hole in holes)
        {
            if(_hole.gameObject.collider != null)
            {
                _hole.gameObject.collider.enabled = owner.visible;
            }
            
            foreach(Transform snap in _hole.transform)
            {
                if (snap.gameObject.collider != null)
                {
                    snap.gameObject.collider.enabled = owner.visible;
                }

                foreach (Transform psnap in snap.transform)
                {
                    if (psnap.gameObject.collider != null)
                    {
                        psnap.gameObject.collider.enabled = owner.visible;
                    }
                }
            }
        }

        foreach (Port _port in ports)
        {
            BaseObject _pobject = _port.GetComponent<BaseObject>();
            if (_pobject != null)
            {
                _pobject.visible = owner.visible;
            }
        }
    }

    public void RefreshChilds()
    {
        if (holes == null)
            holes = new ArrayList();
        holes.Clear();

        if (ports == null)
            ports = new ArrayList();
        ports.Clear();

        if (emuls == null)
            emuls = new ArrayList();
        emuls.Clear();

        foreach (Transform child in this.transform)
        {
            Hole _hole = child.GetComponent<Hole>();
            if (_hole != null)
            {
                holes.Add(_hole);
                continue;
            }
            
            Port _port = child.GetComponent<Port>();
            if (_port != null)
            {
                ports.Add(_port);
            }

            ServoController _servo = child.GetComponent<ServoController>();
            if (_servo != null)
            {
                emuls.Add(_servo.gameObject);
            }
        }
    }

    public void DestroyChilds()
    {
        RefreshChilds();

        foreach (Hole _hole in holes)
        {
            GameObject.DestroyImmediate(_hole.gameObject);
        }
        holes.Clear();

        foreach (Port _port in ports)
        {
            GameObject.DestroyImmediate(_port.gameObject);
        }
        ports.Clear();

        foreach(GameObject _servo in emuls)
        {
            GameObject.DestroyImmediate(_servo);
        }
        emuls.Clear();
    }

    public void Save(string file)
    {
        if (file == null) return;
        if (file.Length == 0) return;

        RefreshChilds();

        XmlDocument _doc = new XmlDocument();

        XmlDeclaration _declare = _doc.CreateXmlDeclaration("1.0", null, null);
        _declare.Encoding = "UTF-8";
        _declare.Standalone = "yes";
        _doc.AppendChild(_declare);

        XmlAttribute _attr;

        //AttrPart
        XmlElement _part    = _doc.CreateElement("Part");
        _attr = _doc.CreateAttribute("key"); _attr.Value = key; _part.Attributes.Append(_attr);
        _attr = _doc.CreateAttribute("category"); _attr.Value = category; _part.Attributes.Append(_attr);
        _attr = _doc.CreateAttribute("series"); _attr.Value = series; _part.Attributes.Append(_attr);
        _attr = _doc.CreateAttribute("name");  _attr.Value = name; _part.Attributes.Append(_attr);
        _attr = _doc.CreateAttribute("author"); _attr.Value = author; _part.Attributes.Append(_attr);
        _attr = _doc.CreateAttribute("image"); _attr.Value = image != null ? image.name : string.Empty; _part.Attributes.Append(_attr);
        {
            XmlElement _render  = _doc.CreateElement("Render");
            _attr = _doc.CreateAttribute("mesh"); _attr.Value = mesh != null ? mesh.name : string.Empty; _render.Attributes.Append(_attr);
            _attr = _doc.CreateAttribute("material"); _attr.Value = material != null ? material.name : string.Empty; _render.Attributes.Append(_attr);
            for (int i = 0; i < subMaterials.Length; ++i)
            {
                XmlElement _submaterial = _doc.CreateElement("Material");
                _attr = _doc.CreateAttribute("key"); _attr.Value = subMaterials[i] != null ? subMaterials[i].name : string.Empty; _submaterial.Attributes.Append(_attr);
                _render.AppendChild(_submaterial);
            }
            _part.AppendChild(_render);

            //AttrHoleList
            XmlElement _holes = _doc.CreateElement("Holes");
            foreach (Hole _hole in holes)
            {
                XmlElement _xhole  = _doc.CreateElement("Hole");
                _attr = _doc.CreateAttribute("key"); _attr.Value = _hole.key; _xhole.Attributes.Append(_attr);
                _attr = _doc.CreateAttribute("p"); _attr.Value = Common.VectorToString(_hole.transform.localPosition); _xhole.Attributes.Append(_attr);
                _attr = _doc.CreateAttribute("q"); _attr.Value = Common.QuaternionToString(_hole.transform.localRotation); _xhole.Attributes.Append(_attr);
                _holes.AppendChild(_xhole);
            }
            _part.AppendChild(_holes);

            //AttrPortList
            XmlElement _ports = _doc.CreateElement("Ports");
            foreach (Port _port in ports)
            {
                XmlElement _xport = _doc.CreateElement("Port");
                _attr = _doc.CreateAttribute("key"); _attr.Value = _port.key; _xport.Attributes.Append(_attr);
                _attr = _doc.CreateAttribute("name"); _attr.Value = _port.name; _xport.Attributes.Append(_attr);
                _attr = _doc.CreateAttribute("p"); _attr.Value = Common.VectorToString(_port.transform.localPosition); _xport.Attributes.Append(_attr);
                _attr = _doc.CreateAttribute("q"); _attr.Value = Common.QuaternionToString(_port.transform.localRotation); _xport.Attributes.Append(_attr);
                _ports.AppendChild(_xport);
            }
            _part.AppendChild(_ports);

            CtrlTable _ctrltable = this.GetComponent<CtrlTable>();
            if(_ctrltable != null)
            {
                //AttrControlTable
                XmlElement _xctrltable  = _doc.CreateElement("ControlTable");
                foreach(CtrlItem _item in _ctrltable.items)
                {
                    XmlElement xit  = _doc.CreateElement("Item");
                    _attr = _doc.CreateAttribute("address"); _attr.Value = _item.address.ToString(); xit.Attributes.Append(_attr);
                    _attr = _doc.CreateAttribute("name"); _attr.Value = _item.name; xit.Attributes.Append(_attr);
                    _attr = _doc.CreateAttribute("default"); _attr.Value = _item.initValue.ToString(); xit.Attributes.Append(_attr);
                    _attr = _doc.CreateAttribute("min"); _attr.Value = _item.minValue.ToString(); xit.Attributes.Append(_attr);
                    _attr = _doc.CreateAttribute("max"); _attr.Value = _item.maxValue.ToString(); xit.Attributes.Append(_attr);
                    _xctrltable.AppendChild(xit);
                }
                _part.AppendChild(_xctrltable);
            }

            //AttrEmulation
            XmlElement _emulation = _doc.CreateElement("Emulation");
            foreach (GameObject _obj in emuls)
            {
                ServoController _servo = _obj.GetComponent<ServoController>();
                if(_servo != null)
                {
                    XmlElement _xservo = _doc.CreateElement("Servo");
                    _attr = _doc.CreateAttribute("p"); _attr.Value = Common.VectorToString(_servo.transform.localPosition); _xservo.Attributes.Append(_attr);
                    _attr = _doc.CreateAttribute("q"); _attr.Value = Common.QuaternionToString(_servo.transform.localRotation); _xservo.Attributes.Append(_attr);
                    _attr = _doc.CreateAttribute("angle"); _attr.Value = _servo.angleRange.ToString(CultureInfo.InvariantCulture); _xservo.Attributes.Append(_attr);
                    _attr = _doc.CreateAttribute("value"); _attr.Value = _servo.valueRange.ToString(); _xservo.Attributes.Append(_attr);
                    _attr = _doc.CreateAttribute("speed"); _attr.Value = _servo.maxSpeed.ToString(CultureInfo.InvariantCulture); _xservo.Attributes.Append(_attr);
                    _attr = _doc.CreateAttribute("center"); _attr.Value = _servo.centerValue.ToString(); _xservo.Attributes.Append(_attr);

                    _emulation.AppendChild(_xservo);
                }
            }
            _part.AppendChild(_emulation);
        }

        _doc.AppendChild(_part);

        _doc.Save(file);
    }

    public void Load(LoadOption option)
    {
        if (xml == null) return;
        
        XmlDocument _doc = new XmlDocument();
        try
        {
            StringReader _stream = new StringReader(xml.text);
            _doc.Load(XmlReader.Create(_stream));

            Load(_doc, option);
        }
        catch (Exception e)
        {
            Debug.LogError("Failed to load from asset!");
            Debug.LogError(e.Message);
        }
    }

    public void Load(string file, LoadOption option)
    {
        if (file == null) return;
        if (file.Length == 0) return;

        XmlDocument _doc = new XmlDocument();
        _doc.XmlResolver = null;
        try
        {
            _doc.Load(file);
            Load(_doc, option);
            xml = null;
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }
    }

    public void Load(XmlDocument xmldoc, LoadOption option)
    {
        //Destroy Childs
        DestroyChilds();

        //AttrPart
        XmlElement _part = xmldoc.SelectSingleNode("/Part") as XmlElement;
        key = _part.Attributes["key"].Value;
        category = _part.Attributes["category"].Value;
        series  = _part.Attributes["series"].Value;
        name    = _part.Attributes["name"].Value;
        author  = _part.Attributes["author"].Value;

        string _imagename = _part.Attributes["image"].Value;
        if(_imagename.Length > 0)
        {
            image = Resources.Load("Texture/" + _imagename, typeof(Texture2D)) as Texture2D;
        }

        XmlNodeList _nodes;

        {
            XmlElement _render  = xmldoc.SelectSingleNode("/Part/Render") as XmlElement;
            
            string _meshname = _render.Attributes["mesh"].Value;
            if(_meshname.Length > 0)
            {
                mesh = Resources.Load("Mesh/" + _meshname, typeof(Mesh)) as Mesh;
            }

            string _materialname = _render.Attributes["material"].Value;
            if(_materialname.Length > 0)
            {
                material = Resources.Load("Material/" + _materialname, typeof(Material)) as Material;
            }

            _nodes = _render.SelectNodes("/Part/Render/Material");
            subMaterials = new Material[_nodes.Count];
            for (int i = 0; i < _nodes.Count; ++i)
            {
                _materialname = _nodes[i].Attributes["key"].Value;
                if (_materialname.Length > 0)
                {
                    subMaterials[i] = Resources.Load("Material/" + _materialname, typeof(Material)) as Material;
                }
            }


            if(option == LoadOption.Design || option == LoadOption.Full)
            {   //AttrHoleList
                _part = xmldoc.SelectSingleNode("/Part") as XmlElement;

                _nodes = _part.SelectNodes("/Part/Holes/Hole");
                for (int i = 0; i < _nodes.Count; ++i)
                {
                    string _key = _nodes[i].Attributes["key"].Value;
                    if (_key.Length > 0)
                    {
                        GameObject _hole = Instantiate(Resources.Load("Prefab/Hole/" + _key, typeof(GameObject))) as GameObject;
                        _hole.transform.parent = this.transform;
                        _hole.transform.localPosition = Common.StringToVector(_nodes[i].Attributes["p"].Value);
                        _hole.transform.localRotation = Common.StringToQuaternion(_nodes[i].Attributes["q"].Value);

                        Hole holecomp = _hole.GetComponent<Hole>();
                        holecomp.owner = this.gameObject;
                        this.holes.Add(holecomp);

                        SnapObject snap = _hole.GetComponent<SnapObject>();
                        if(snap != null)
                        {
                            snap.Refresh();
                        }
                    }
                }
                
                //AttrPortList
                _nodes = _part.SelectNodes("/Part/Ports/Port");
                for (int i = 0; i < _nodes.Count; ++i)
                {
                    string _key = _nodes[i].Attributes["key"].Value;
                    if (_key.Length > 0)
                    {
                        GameObject _port = Instantiate(Resources.Load("Prefab/Port/" + _key, typeof(GameObject))) as GameObject;
                        _port.transform.parent = this.transform;
                        _port.transform.localPosition = Common.StringToVector(_nodes[i].Attributes["p"].Value);
                        _port.transform.localRotation = Common.StringToQuaternion(_nodes[i].Attributes["q"].Value);

                        Port portcomp = _port.GetComponent<Port>();
                        portcomp.owner = this.gameObject;
                        portcomp.name = _nodes[i].Attributes["name"].Value;
                        this.ports.Add(portcomp);

                        SnapObject snap = _port.GetComponent<SnapObject>();
                        if (snap != null)
                        {
                            snap.Refresh();
                        }
                    }
                }

                SnapObject local = this.GetComponent<SnapObject>();
                if (local != null)
                {
                    local.Refresh();
                }
            }

            if (option == LoadOption.Design || option == LoadOption.Skeleton || option == LoadOption.Full)
            {   //AttrControlTable
                _part = xmldoc.SelectSingleNode("/Part") as XmlElement;

                _nodes = _part.SelectNodes("/Part/ControlTable/Item");
                if (_nodes.Count > 0)
                {
                    CtrlTable _ctrltable = this.GetComponent<CtrlTable>();
                    if (_ctrltable == null)
                    {
                        _ctrltable = this.gameObject.AddComponent<CtrlTable>();
                    }

                    _ctrltable.items = new CtrlItem[_nodes.Count];

                    for (int i = 0; i < _nodes.Count; ++i)
                    {
                        _ctrltable.items[i] = new CtrlItem(
                            int.Parse(_nodes[i].Attributes["address"].Value),
                            _nodes[i].Attributes["name"].Value,
                            int.Parse(_nodes[i].Attributes["default"].Value),
                            int.Parse(_nodes[i].Attributes["min"].Value),
                            int.Parse(_nodes[i].Attributes["max"].Value)
                        );
                    }
                }
                else
                {
                    CtrlTable _ctrltable = this.GetComponent<CtrlTable>();
                    if(_ctrltable != null)
                    {
                        GameObject.DestroyImmediate(_ctrltable);
                    }
                }
            }

            if (option == LoadOption.Skeleton || option == LoadOption.Full)
            {   //AttrEmulation
                _part = xmldoc.SelectSingleNode("/Part") as XmlElement;

                _nodes = _part.SelectNodes("/Part/Emulation/Servo");
                if (_nodes.Count > 0)
                {
                    for (int i = 0; i < _nodes.Count; ++i)
                    {
                        GameObject _servo = new GameObject();
                        _servo.name = "servo";
                        _servo.transform.parent = this.transform;
                        _servo.transform.localPosition = Common.StringToVector(_nodes[i].Attributes["p"].Value);
                        _servo.transform.localRotation = Common.StringToQuaternion(_nodes[i].Attributes["q"].Value);

                        ServoController _comp = _servo.AddComponent<ServoController>();
                        _comp.angleRange = float.Parse(_nodes[i].Attributes["angle"].Value, CultureInfo.InvariantCulture);
                        _comp.maxSpeed = float.Parse(_nodes[i].Attributes["speed"].Value, CultureInfo.InvariantCulture);
                        _comp.valueRange = int.Parse(_nodes[i].Attributes["value"].Value);
                        _comp.centerValue = int.Parse(_nodes[i].Attributes["center"].Value);
                        _comp.Refresh();
                    }
                }
            }
        }
        Refresh();
        RefreshLayer();
    }

    /// <summary>
    /// Refresh game object name and mesh
    /// </summary>
    public void Refresh()
    {
        this.gameObject.name = string.Format("{0}[{1:d}]", key, guid);
        
        if(mesh != null)
        {
            MeshFilter _comp = GetComponent<MeshFilter>();
            _comp.sharedMesh = mesh;
            MeshCollider _coll = GetComponent<MeshCollider>();
            if(_coll != null)
            {
                _coll.sharedMesh = mesh;
            }
        }

        if(material != null)
        {
            MeshRenderer _comp = GetComponent<MeshRenderer>();
            Material[] _materials = new Material[1 + subMaterials.Length];
            _materials[0] = material;
            for (int i = 0; i < subMaterials.Length; ++i)
            {
                _materials[1 + i] = subMaterials[i];
            }
            _comp.sharedMaterials = _materials;
        }

        CtrlTable _ctrltable = GetComponent<CtrlTable>();
        if (_ctrltable != null)
        {
            _ctrltable.RefreshTable();
        }
    }

    public void RefreshLayer()
    {
        BaseObject[] _objs = this.GetComponentsInChildren<BaseObject>();
        foreach(BaseObject _object in _objs)
        {
            _object.SaveLayer();
        }
    }

    public void Change(LoadOption option)
    {
        if (xml == null) return;

        XmlDocument _doc = new XmlDocument();
        try
        {
            StringReader _stream = new StringReader(xml.text);
            _doc.Load(XmlReader.Create(_stream));

            Change(_doc, option);
        }
        catch (Exception e)
        {
            Debug.LogError("Failed to load from asset!");
            Debug.LogError(e.Message);
        }
    }

    public void Change(string file, LoadOption option)
    {
        if (file == null) return;
        if (file.Length == 0) return;

        XmlDocument _doc = new XmlDocument();
        _doc.XmlResolver = null;
        try
        {
            _doc.Load(file);
            Change(_doc, option);
            xml = null;
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }
    }

    public void Change(XmlDocument xmldoc, LoadOption option)
    {
        //AttrPart
        XmlElement _part = xmldoc.SelectSingleNode("/Part") as XmlElement;
        key = _part.Attributes["key"].Value;
        category = _part.Attributes["category"].Value;
        series = _part.Attributes["series"].Value;
        name = _part.Attributes["name"].Value;
        author = _part.Attributes["author"].Value;

        string _imagename = _part.Attributes["image"].Value;
        if (_imagename.Length > 0)
        {
            image = Resources.Load("Texture/" + _imagename, typeof(Texture2D)) as Texture2D;
        }

        XmlNodeList _nodes;

        {
            XmlElement _render = xmldoc.SelectSingleNode("/Part/Render") as XmlElement;

            string _materialname = _render.Attributes["material"].Value;
            if (_materialname.Length > 0)
            {
                material = Resources.Load("Material/" + _materialname, typeof(Material)) as Material;
            }

            _nodes = _render.SelectNodes("/Part/Render/Material");
            subMaterials = new Material[_nodes.Count];
            for (int i = 0; i < _nodes.Count; ++i)
            {
                _materialname = _nodes[i].Attributes["key"].Value;
                if (_materialname.Length > 0)
                {
                    subMaterials[i] = Resources.Load("Material/" + _materialname, typeof(Material)) as Material;
                }
            }
        }
            
        Refresh();
    }

    public static GUIContent GUIContentsFromAsset(TextAsset xml)
    {
        if (xml == null)
            return null;

        XmlDocument _doc = new XmlDocument();
        try
        {
            StringReader _stream = new StringReader(xml.text);
            _doc.Load(XmlReader.Create(_stream));

            XmlElement _part = _doc.SelectSingleNode("/Part") as XmlElement;
            
            GUIContent _content         = new GUIContent();
            _content.text               = _part.Attributes["name"].Value;
            _content.tooltip            = _part.Attributes["series"].Value;

            string _imagename           = _part.Attributes["image"].Value;
            if (_imagename.Length > 0)
            {
                _content.image          = Resources.Load("Texture/" + _imagename, typeof(Texture2D)) as Texture2D;
            }

            return _content;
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

        XmlDocument _doc = new XmlDocument();
        try
        {
            StringReader _stream = new StringReader(xml.text);
            _doc.Load(XmlReader.Create(_stream));

            XmlElement _render = _doc.SelectSingleNode("/Part/Render") as XmlElement;
            string _meshname = _render.Attributes["mesh"].Value;
            
            return _meshname;
        }
        catch (Exception)
        {
            return string.Empty;
        }
    }
}
