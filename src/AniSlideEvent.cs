using UnityEngine;

/// <summary>
/// One step of the assembly slide show (AniSlideShow), on the object it moves, shows or hides.
/// A Move step animates the object's local pose from start (exploded) to end (assembled); a
/// Visible step shows the object, a VisibleAll step the object and everything under it. Each step
/// keeps a camera view, relative to the robot.
/// </summary>
public class AniSlideEvent : MonoBehaviour
{
	public enum Type
	{
		Move,
		Visible,
		VisibleAll
	}

	// Length of a step at PlaySpeed 1, in seconds.
	private const float StepTime = 1.0f;
	// Length of the default exploded move.
	private const float DefaultMoveDistance = 40.0f;

	public Type type;

	/// <summary>
	/// Place in the show's order; negative when the step is not listed.
	/// </summary>
	public int Index = -1;

	[HideInInspector]
	public AniSlideShow master;

	public Vector3 startMovePos;
	public Quaternion startMoveRot = Quaternion.identity;
	public Vector3 endMovePos;
	public Quaternion endMoveRot = Quaternion.identity;

	public Vector3 viewPos;
	public Vector3 viewLookAtPos;

	private bool _visiblePath;
	private float _playSpeed = 1.0f;

	private bool _playing;
	private bool _reverse;
	private bool _report;
	private float _time;

	#region Life cycle
	void Update()
	{
		if (!_playing)
		{
			return;
		}

		_time += Time.deltaTime * _playSpeed / StepTime;
		if (_time > 1.0f)
		{
			_time = 1.0f;
		}

		if (type == Type.Move)
		{
			float t = _reverse ? 1.0f - _time : _time;
			transform.localPosition = Vector3.Lerp(startMovePos, endMovePos, t);
			transform.localRotation = Quaternion.Slerp(startMoveRot, endMoveRot, t);
		}

		if (_time >= 1.0f)
		{
			_playing = false;
			if (_report)
			{
				// DoneEventPlaying is private to the show; it starts the next step.
				master.SendMessage("DoneEventPlaying", this);
			}
		}
	}

	void OnDisable()
	{
		// A step the show leaves stops where it is and reports nothing.
		_playing = false;
	}

	// The path of a Move step: a line from the start to the end position.
	void OnRenderObject()
	{
		if (!_visiblePath || type != Type.Move)
		{
			return;
		}

		Vector3 from = startMovePos;
		Vector3 to = endMovePos;
		if (transform.parent != null)
		{
			from = transform.parent.TransformPoint(startMovePos);
			to = transform.parent.TransformPoint(endMovePos);
		}

		Common.GetLineMaterial().SetPass(0);
		GL.PushMatrix();
		GL.Begin(GL.LINES);
		GL.Color(Color.white);
		GL.Vertex(from);
		GL.Vertex(to);
		GL.End();
		GL.PopMatrix();
	}
	#endregion

	#region Properties
	public bool visiblePath
	{
		get { return _visiblePath; }
		set { _visiblePath = value; }
	}

	public float PlaySpeed
	{
		get { return _playSpeed; }
		set { _playSpeed = value; }
	}
	#endregion

	#region Initialize
	/// <summary>
	/// A step made by the user: the object's pose is both start and end, the view is the current
	/// camera view.
	/// </summary>
	public void Initialize(Type a_type)
	{
		type = a_type;
		SaveStartMove();
		SaveEndMove();
		SaveView();
		_visiblePath = false;
	}

	/// <summary>
	/// A step made by the program: as Initialize, but the view turns to the object, keeping the
	/// camera's direction and distance.
	/// </summary>
	public void InitializeAuto(Type a_type)
	{
		type = a_type;
		SaveStartMove();
		SaveEndMove();
		SaveView();
		AimView(transform.position);
		_visiblePath = false;
	}

	/// <summary>
	/// Called on the steps of a copied object. An unlisted copy (a_listed false) stores its Index
	/// as negative, -(Index + 2), as steps taken out of the show do; a_listed true turns such an
	/// Index back. The copy does not play.
	/// </summary>
	public void CopiedEvent(bool a_listed)
	{
		if (!a_listed && Index >= 0)
		{
			Index = -(Index + 2);
		}
		else if (a_listed && Index <= -2)
		{
			Index = -Index - 2;
		}

		_playing = false;
		_visiblePath = false;
		enabled = false;
	}

	/// <summary>
	/// Called before the step is removed: the object is left as after the step (assembled,
	/// shown).
	/// </summary>
	public void DestroyEvent()
	{
		_playing = false;
		_visiblePath = false;

		switch (type)
		{
			case Type.Move:
				LoadEndMove();
				break;

			case Type.Visible:
				Show();
				break;

			case Type.VisibleAll:
				ShowAll();
				break;
		}
	}
	#endregion

	#region Pose
	public void SaveStartMove()
	{
		startMovePos = transform.localPosition;
		startMoveRot = transform.localRotation;
	}

	public void LoadStartMove()
	{
		transform.localPosition = startMovePos;
		transform.localRotation = startMoveRot;
	}

	public void SaveEndMove()
	{
		endMovePos = transform.localPosition;
		endMoveRot = transform.localRotation;
	}

	public void LoadEndMove()
	{
		transform.localPosition = endMovePos;
		transform.localRotation = endMoveRot;
	}

	/// <summary>
	/// The object moved by a_move (world space) where it is assembled: start and end move with it.
	/// </summary>
	public void SaveMoveDelta(Vector3 a_move)
	{
		Vector3 delta = a_move;
		if (transform.parent != null)
		{
			delta = Quaternion.Inverse(transform.parent.rotation) * a_move;
		}

		startMovePos += delta;
		endMovePos += delta;
	}

	/// <summary>
	/// The assembled pose is now a_pos, a_rot (local): end takes it, start keeps its offset and
	/// turn from end.
	/// </summary>
	public void SaveMoveChange(Vector3 a_pos, Quaternion a_rot)
	{
		Vector3 offset = startMovePos - endMovePos;
		Quaternion turn = startMoveRot * Quaternion.Inverse(endMoveRot);

		endMovePos = a_pos;
		endMoveRot = a_rot;
		startMovePos = a_pos + offset;
		startMoveRot = turn * a_rot;
	}

	/// <summary>
	/// End is the current pose; start is DefaultMoveDistance above it (parent's up).
	/// </summary>
	public void SaveDefaultMove()
	{
		SaveDefaultMove(Vector3.up * DefaultMoveDistance);
	}

	/// <summary>
	/// "LoNeY" / "LoNeZ": start lies DefaultMoveDistance along the object's own negative Y / Z
	/// axis; any other name gives the default move.
	/// </summary>
	public void SaveDefaultMove(string a_direction)
	{
		Quaternion rot = transform.localRotation;
		if (a_direction == "LoNeY")
		{
			SaveDefaultMove(rot * (-Vector3.up) * DefaultMoveDistance);
		}
		else if (a_direction == "LoNeZ")
		{
			SaveDefaultMove(rot * (-Vector3.forward) * DefaultMoveDistance);
		}
		else
		{
			SaveDefaultMove();
		}
	}

	/// <summary>
	/// End is the current pose; start is end + a_move (in the parent's space, as Fixer/Cable.Depth).
	/// </summary>
	public void SaveDefaultMove(Vector3 a_move)
	{
		SaveEndMove();
		startMovePos = endMovePos + a_move;
		startMoveRot = endMoveRot;
	}
	#endregion

	#region View
	/// <summary>
	/// Keeps the 3D camera's current view.
	/// </summary>
	public void SaveView()
	{
		OrbitControl orbit = Orbit();
		Vector3 origin = Robot.Instance.transform.position;
		Transform cam = orbit.transform;

		viewPos = cam.position - origin;
		// The point the camera looks at, with its pan offset.
		viewLookAtPos = cam.position + cam.forward * orbit.distanceFrom - origin;
	}

	/// <summary>
	/// Turns the 3D camera to the step's view (animated).
	/// </summary>
	public void LoadView()
	{
		OrbitControl orbit = Orbit();
		Vector3 origin = Robot.Instance.transform.position;

		orbit.ResetOffset();
		orbit.AnimateReset(viewPos + origin, viewLookAtPos + origin);
	}

	/// <summary>
	/// The view moves by a_move.
	/// </summary>
	public void SaveViewMove(Vector3 a_move)
	{
		viewPos += a_move;
		viewLookAtPos += a_move;
	}

	/// <summary>
	/// The object moved by a_move and turned by a_rotation: the view follows it, turning about the
	/// object's place.
	/// </summary>
	public void SaveViewMove(Vector3 a_move, Quaternion a_rotation)
	{
		Vector3 pivot = transform.position - Robot.Instance.transform.position;
		Vector3 oldPivot = pivot - a_move;

		viewPos = pivot + a_rotation * (viewPos - oldPivot);
		viewLookAtPos = pivot + a_rotation * (viewLookAtPos - oldPivot);
	}

	/// <summary>
	/// The object has a new group: the view turns to the nearest group above it, keeping its
	/// direction and distance.
	/// </summary>
	public void SaveGroupView()
	{
		for (Transform t = transform.parent; t != null; t = t.parent)
		{
			if (t.GetComponent<Group>() != null)
			{
				Vector3 offset = viewPos - viewLookAtPos;
				viewLookAtPos = t.position - Robot.Instance.transform.position;
				viewPos = viewLookAtPos + offset;
				return;
			}
		}
	}

	/// <summary>
	/// Takes the view of another step.
	/// </summary>
	public void ViewAlign(AniSlideEvent a_event)
	{
		viewPos = a_event.viewPos;
		viewLookAtPos = a_event.viewLookAtPos;
	}

	// Looks at a_target (world) from the current camera direction and distance.
	private void AimView(Vector3 a_target)
	{
		Vector3 offset = viewPos - viewLookAtPos;
		viewLookAtPos = a_target - Robot.Instance.transform.position;
		viewPos = viewLookAtPos + offset;
	}

	private OrbitControl Orbit()
	{
		return Root3D.Instance.camera3D.GetComponent<OrbitControl>();
	}
	#endregion

	#region Visibility
	public void Show()
	{
		GetComponent<BaseObject>().visible = true;
	}

	public void Hide()
	{
		GetComponent<BaseObject>().visible = false;
	}

	/// <summary>
	/// Shows the object and every object under it.
	/// </summary>
	public void ShowAll()
	{
		foreach (BaseObject bo in GetComponentsInChildren<BaseObject>())
		{
			bo.visible = true;
		}
	}

	public void HideAll()
	{
		foreach (BaseObject bo in GetComponentsInChildren<BaseObject>())
		{
			bo.visible = false;
		}
	}
	#endregion

	#region Play
	/// <summary>
	/// Plays the step from its start, in StepTime / PlaySpeed seconds, with its view; at the end
	/// it tells its show, which goes on with the next step.
	/// </summary>
	public void Play()
	{
		LoadView();
		Begin(false, true);
	}

	/// <summary>
	/// Plays the step once (a_reverse: from end to start, hiding instead of showing) and tells
	/// nobody.
	/// </summary>
	public void PlayOnce(bool a_reverse)
	{
		Begin(a_reverse, false);
	}

	// The pose changes in Update; a Visible step shows (or hides) at once and holds for the step.
	private void Begin(bool a_reverse, bool a_report)
	{
		_reverse = a_reverse;
		_report = a_report;
		_time = 0.0f;
		_playing = true;

		switch (type)
		{
			case Type.Visible:
				if (a_reverse)
					Hide();
				else
					Show();
				break;

			case Type.VisibleAll:
				if (a_reverse)
					HideAll();
				else
					ShowAll();
				break;
		}
	}
	#endregion
}
