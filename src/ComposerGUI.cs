using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Main screen. It has a menu for opening the browsers, shows one loaded item at a time, provides
/// orbit camera input and handles clicking to select holes and ports.
/// </summary>
public class ComposerGUI : BaseGUI
{
    PartBrowser _partBrowser;
    OrbitControl _orbitControl;
    FixerBrowser _fixerBrowser;
    CableBrowser _cableBrowser;
    GameObject _loadObject = null;



    BaseObject _selectedBO;

    ItemView _itemView;

    public Rect guiRectMenu = new Rect(0, 20, 100, 200);
    public Rect guiRectItem = new Rect(0, 20, 100, 150);

	// Constructor
	public ComposerGUI()
	{
	}

	// GUI Manage Function
	protected override void OnCreated()
	{
        _partBrowser = this.GetComponent<PartBrowser>();
        _orbitControl = this.GetComponent<OrbitControl>();
        _fixerBrowser = this.GetComponent<FixerBrowser>();
        _cableBrowser = this.GetComponent<CableBrowser>();

        _itemView = new ItemView();
    }

	protected override void OnInitialized()
	{
    }

	protected override void OnUpdate()
	{
	}

	protected override void OnDraw()
	{
		_mouseInput = true;

        Rect rectVoid = new Rect(5, guiRectMenu.y, guiRectMenu.width, guiRectMenu.height);
        GUI.Box(rectVoid, string.Empty);

        // Clicks over the menu are kept from reaching the scene so that they do not change the
        // selection.
        if (rectVoid.Contains(_screenPos))
        {
            _mouseInput = false;
        }
        Rect rectClient = GetClientRect(rectVoid);

        GUILayout.BeginArea(rectClient);
        // Dividing by 4.2 and not by 4 leaves spacing so the four buttons fit inside the area.
        float height = rectClient.height / 4.2f;
        if (GUILayout.Button("Part", GUILayout.Height(height)))
        {   
            StartCoroutine(OpenPart());
            
        }
        if (GUILayout.Button("Fixer", GUILayout.Height(height)))
        {
            StartCoroutine(OpenFixer());
        }
        if (GUILayout.Button("Cable", GUILayout.Height(height)))
        {
            StartCoroutine(OpenCable());
        }
        if (GUILayout.Button("Quit", GUILayout.Height(height)))
        {
            Application.Quit();
        }
        GUILayout.EndArea();

        if(_loadObject != null)
        {
            Rect rectItem = new Rect(Screen.width - (guiRectItem.width + 5), guiRectItem.y, guiRectItem.width, guiRectItem.height);
            _itemView.OnGUI(rectItem);                
        }

    }

	protected override void OnKeyAccelerator()
	{
    
	}

	protected override void OnMouseDown()
	{
	}

	protected override void OnMouseUp()
	{
        if(Input.GetMouseButtonUp(0))
        {
            // The previous selection is always cleared first, so clicking empty space leaves
            // nothing selected.
            if(_selectedBO != null)
            {
                _selectedBO.selected = false;
            }

            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Only objects on the Hole and Port layers can be picked, so the loaded item's body
            // does not block the ray.
            int mask = (1 << LayerMask.NameToLayer("Hole") | 1 << LayerMask.NameToLayer("Port"));
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, mask))
            {
                _selectedBO = hit.collider.GetComponent<BaseObject>();
                if(_selectedBO != null)
                {
                    _selectedBO.selected = true;
                }
            }
        }
    }

	protected override void OnMouseDrag()
	{
        if(Input.GetMouseButton(1) && _orbitControl != null)
        {
            _orbitControl.MouseDragMove();
        }

    }

	protected override void OnMouseMove()
	{
	}

	protected override void OnMouseWheel()
	{
        if(_orbitControl != null)
            _orbitControl.MouseWheelMove();
	}

	// Utility Function
    IEnumerator OpenPart()
    {
        _showDialog = true;

        _partBrowser.Show();

        // The dialog result is polled once per frame until the user closes it. The coroutine keeps
        // the GUI responsive in the meantime.
        while(_partBrowser.result == DialogBox.Result.None)
        {
            yield return new WaitForEndOfFrame();
        }

        if(_partBrowser.result == DialogBox.Result.OK)
        {
            if(_loadObject != null)
            {
                // Only one item is shown at a time, and the old one is destroyed immediately so it
                // cannot collide with the new one in the same frame.
                GameObject.DestroyImmediate(_loadObject);
            }

            _loadObject = new GameObject();

            _loadObject.transform.position = Vector3.zero;
            _loadObject.transform.rotation = Quaternion.identity;

            Part part = _loadObject.AddComponent<Part>();
            part.xml = _partBrowser.selectedPart;
            // Design loads the holes as well, which makes them selectable.
            part.Load(LoadOption.Design);

            _itemView.image = part.image;
            _itemView.text = part.name;
        }
        _showDialog = false;
    }

	IEnumerator OpenFixer()
	{
        _showDialog = true;

        _fixerBrowser.Show();

        while (_fixerBrowser.result == FixerBrowser.Result.None)
        {
            yield return new WaitForEndOfFrame();
        }

        if (_fixerBrowser.result == FixerBrowser.Result.OK)
        {
            if (_loadObject != null)
            {
                GameObject.DestroyImmediate(_loadObject);
            }

            _loadObject = new GameObject();

            _loadObject.transform.position = Vector3.zero;
            _loadObject.transform.rotation = Quaternion.identity;

            Fixer fixer = _loadObject.AddComponent<Fixer>();
            fixer.xml = _fixerBrowser.selectedFixer;
            fixer.Load(LoadOption.Design);

            _itemView.image = fixer.image;
            _itemView.text = fixer.name;
        }

        _showDialog = false;
    }

    IEnumerator OpenCable()
    {
        _showDialog = true;

        _cableBrowser.Show();

        while (_cableBrowser.result == CableBrowser.Result.None)
        {
            yield return new WaitForEndOfFrame();
        }

        if (_cableBrowser.result == CableBrowser.Result.OK)
        {
            if (_loadObject != null)
            {
                GameObject.DestroyImmediate(_loadObject);
            }

            _loadObject = new GameObject();

            _loadObject.transform.position = Vector3.zero;
            _loadObject.transform.rotation = Quaternion.identity;

            Cable cable = _loadObject.AddComponent<Cable>();
            cable.xml = _cableBrowser.selectedCable;
            cable.Load(LoadOption.Design);

            _itemView.image = cable.image;
            _itemView.text = cable.name;
        }

        _showDialog = false;
    }
}
