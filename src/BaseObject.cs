using UnityEngine;

/// <summary>
/// Editor state of one design object (part, fixer, cable, group, port, snap handle): selection,
/// visibility, snap highlight, its saved local pose and its layer.
/// </summary>
public class BaseObject : MonoBehaviour
{
	/// <summary>
	/// Saved local pose, the one written to the design file.
	/// </summary>
	public Vector3 position;
	public Quaternion rotation = Quaternion.identity;

	public bool selectable = true;

	/// <summary>
	/// -1: not a copy. Otherwise the number of VisibleAll groups the object's events are hidden in.
	/// </summary>
	[HideInInspector]
	public int _copiedLevel = -1;

	[SerializeField]
	private bool _visible = true;
	[SerializeField]
	private int _layer;

	private bool _selected;
	private bool _coSelected;
	private bool _focused;

	void Awake()
	{
		SaveTransform();
		if (_visible)
		{
			SaveLayer();
		}
		RefreshOutline();
	}

	void Start()
	{
		// Again here for an outline component added after this one; and the pose the creator gave
		// (AttachFixer/AttachCable place the object after adding this component).
		SaveTransform();
		RefreshOutline();
	}

	public bool selected
	{
		get { return _selected; }
		set
		{
			_selected = value;
			RefreshOutline();
			SendMessage("SelectedChanged", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Selected along with another object (the mate of a selected snap point).
	/// </summary>
	public bool coSelected
	{
		get { return _coSelected; }
		set
		{
			_coSelected = value;
			RefreshOutline();
		}
	}

	/// <summary>
	/// Snap highlight: set while a snap point touches a partner.
	/// </summary>
	public bool focused
	{
		get { return _focused; }
		set
		{
			_focused = value;
			RefreshOutline();
		}
	}

	/// <summary>
	/// A hidden object draws nothing, cannot be hit (collider off) and tells its other components
	/// through VisibleChanged.
	/// </summary>
	public bool visible
	{
		get { return _visible; }
		set
		{
			_visible = value;

			if (renderer != null)
			{
				renderer.enabled = value;
			}
			if (collider != null)
			{
				collider.enabled = value;
			}

			SendMessage("VisibleChanged", SendMessageOptions.DontRequireReceiver);
		}
	}

	public void SaveTransform()
	{
		position = transform.localPosition;
		rotation = transform.localRotation;
	}

	public void LoadTransform()
	{
		transform.localPosition = position;
		transform.localRotation = rotation;
	}

	/// <summary>
	/// Remembers the layer, which a hidden object gets back when shown.
	/// </summary>
	public void SaveLayer()
	{
		_layer = gameObject.layer;
	}

	/// <summary>
	/// Copied level of an object placed under a_base: the number of groups with a VisibleAll
	/// event from a_base up to the robot, or -1 when there is none.
	/// </summary>
	public void SetCopiedLevel(Transform a_base)
	{
		int level = 0;
		for (Transform t = a_base; t != null && t.GetComponent<Robot>() == null; t = t.parent)
		{
			foreach (AniSlideEvent e in t.GetComponents<AniSlideEvent>())
			{
				if (e.type == AniSlideEvent.Type.VisibleAll)
				{
					level++;
					break;
				}
			}
		}

		_copiedLevel = (level == 0) ? -1 : level;
	}

	// The outline (ShapeObject) is drawn while the object is selected, co-selected or focused.
	private void RefreshOutline()
	{
		ShapeObject shape = GetComponent<ShapeObject>();
		if (shape != null)
		{
			shape.enabled = _selected || _coSelected || _focused;
		}
	}
}
