// Stand-in of the NGUI toolkit: the UI camera's event system. It sends the UI messages
// (OnHover, OnPress, OnSelect, OnClick, OnDoubleClick, OnDrag, OnScroll, OnTooltip) to UI objects;
// the input device stand-in drives it through the static methods below.
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
	/// <summary>
	/// Seconds the pointer rests on an object before it gets OnTooltip(true).
	/// </summary>
	public float tooltipDelay = 1f;

	/// <summary>
	/// Last pointer position, in screen pixels.
	/// </summary>
	static public Vector2 lastTouchPosition = Vector2.zero;

	/// <summary>
	/// Whether the selected object is a text input.
	/// </summary>
	static public bool inputHasFocus = false;

	static UICamera mInstance;
	static GameObject mHover;
	static GameObject mSel;
	static GameObject mTooltip;
	static float mHoverTime;
	static bool mPressed;
	static Vector3 mLastMouse;
	static int mEventFrame = -1;

	/// <summary>
	/// Object that receives keyboard input. Changing it sends OnSelect(false) to the old one and
	/// OnSelect(true) to the new one.
	/// </summary>
	static public GameObject selectedObject
	{
		get { return mSel; }
		set
		{
			if (mSel == value) return;
			GameObject old = mSel;
			mSel = value;
			inputHasFocus = mSel != null && mSel.GetComponent<UIInput>() != null;
			if (old != null) Notify(old, "OnSelect", false);
			if (mSel != null) Notify(mSel, "OnSelect", true);
		}
	}

	/// <summary>
	/// Whether the pointer is over the object.
	/// </summary>
	static public bool IsHighlighted (GameObject go)
	{
		return mHover != null && mHover == go;
	}

	static void Notify (GameObject go, string funcName, object obj)
	{
		if (go != null) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	static void Notify (GameObject go, string funcName)
	{
		if (go != null) go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Puts the pointer on the object, as seen by the UI camera.
	/// </summary>
	static void PointAt (GameObject go)
	{
		if (mInstance != null && go != null)
			lastTouchPosition = mInstance.camera.WorldToScreenPoint(go.transform.position);
	}

	static void HideTooltip ()
	{
		if (mTooltip != null)
		{
			GameObject go = mTooltip;
			mTooltip = null;
			Notify(go, "OnTooltip", false);
		}
	}

	// ----- Delivery, called by the input device stand-in -----

	/// <summary>
	/// The pointer enters (true) or leaves (false) the object.
	/// </summary>
	static public void Hover (GameObject go, bool isOver)
	{
		mEventFrame = Time.frameCount;
		if (isOver)
		{
			if (mHover == go) return;
			HideTooltip();
			if (mHover != null) Notify(mHover, "OnHover", false);
			mHover = go;
			mHoverTime = Time.time;
			PointAt(go);
			Notify(go, "OnHover", true);
		}
		else if (mHover == go)
		{
			HideTooltip();
			mHover = null;
			Notify(go, "OnHover", false);
		}
	}

	/// <summary>
	/// A button goes down (true) or up (false) on the object. Going down selects it.
	/// </summary>
	static public void Press (GameObject go, bool isPressed)
	{
		mEventFrame = Time.frameCount;
		HideTooltip();
		if (isPressed)
		{
			Hover(go, true);
			mPressed = true;
			Notify(go, "OnPress", true);
			selectedObject = go;
		}
		else
		{
			mPressed = false;
			mHoverTime = Time.time;
			Notify(go, "OnPress", false);
		}
	}

	/// <summary>
	/// Press and release on the object, then OnClick.
	/// </summary>
	static public void Click (GameObject go)
	{
		Press(go, true);
		Press(go, false);
		Notify(go, "OnClick");
	}

	/// <summary>
	/// Two clicks on the object, the second one followed by OnDoubleClick.
	/// </summary>
	static public void DoubleClick (GameObject go)
	{
		Click(go);
		Click(go);
		Notify(go, "OnDoubleClick");
	}

	/// <summary>
	/// The pointer moves by delta pixels while pressed on the object.
	/// </summary>
	static public void Drag (GameObject go, Vector2 delta)
	{
		mEventFrame = Time.frameCount;
		lastTouchPosition += delta;
		Notify(go, "OnDrag", delta);
	}

	/// <summary>
	/// The wheel turns over the object.
	/// </summary>
	static public void Scroll (GameObject go, float delta)
	{
		Hover(go, true);
		Notify(go, "OnScroll", delta);
	}

	/// <summary>
	/// Gives the object keyboard focus.
	/// </summary>
	static public void Select (GameObject go)
	{
		selectedObject = go;
	}

	// ----- Per frame -----

	void Awake ()
	{
		mInstance = this;
		mLastMouse = Input.mousePosition;
	}

	void OnDestroy ()
	{
		if (mInstance == this) mInstance = null;
	}

	void Update ()
	{
		// A pointer move or button press that no UI event came with this frame happened away
		// from the UI: the pointer leaves the hovered object, a press clears the selection.
		bool uiEvent = mEventFrame == Time.frameCount;
		Vector3 mouse = Input.mousePosition;
		if (mouse != mLastMouse)
		{
			mLastMouse = mouse;
			if (!uiEvent)
			{
				lastTouchPosition = mouse;
				if (mHover != null) Hover(mHover, false);
			}
		}
		if (!uiEvent && (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2)))
			selectedObject = null;

		// The selected or hovered object may have been destroyed.
		if (mSel == null) { mSel = null; inputHasFocus = false; }
		if (mHover == null) mHover = null;
		if (mTooltip == null) mTooltip = null;

		// Resting on an object shows its tooltip.
		if (mHover != null && mTooltip == null && !mPressed && Time.time - mHoverTime >= tooltipDelay)
		{
			mTooltip = mHover;
			Notify(mTooltip, "OnTooltip", true);
		}
	}
}
