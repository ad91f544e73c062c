using System;

using UnityEngine;

[Serializable]
public class Pin
{
    public enum Type
    {
        VCC = 0,
        GND = 1,
        ADC	= 2,
        IN	= 3, OUT = 4,
        M_plus	= 5,	M_minus = 6,
        D_plus	= 7,	D_minus = 8,
        DATA    = 9,
        RX = 10, TX = 11,
        NC = 12,
    }

    public float	maxVoltage = 5.0f;
    public float	minVoltage;
    public float	maxCurrent = 1.0f;
    public Type		type;
}

[RequireComponent(typeof(MeshRenderer))]
public class Port : MonoBehaviour
{
    public string			key;
    public string			name;

    [SerializeField]
    public Pin[]			pins;
    public Mesh				mesh;
    public Material			normalMaterial;
    public Material			selectMaterial;
    public GameObject		snapPoint;
    [HideInInspector]
    public GameObject		owner;

	// Use this for initialization
	void Awake ()
    {
        SelectedChanged();
        VisibleChanged();
	}

	void Start ()
    {
	}

	// Update is called once per frame
	void Update ()
    {
	}

    void SelectedChanged()
    {
        BaseObject _baseobject = GetComponent<BaseObject>();

        if(_baseobject == null)
        {
            return;
        }

        if (_baseobject.selected)
        {
            this.renderer.sharedMaterial = selectMaterial;
        }
        else
        {
            this.renderer.sharedMaterial = normalMaterial;
        }
    }

    void VisibleChanged()
    {
        BaseObject _baseobject = GetComponent<BaseObject>();

        if (_baseobject == null)
        {
            return;
        }

        this.renderer.enabled = _baseobject.visible;
    }
}
