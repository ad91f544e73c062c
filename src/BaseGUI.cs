/*
 * Turns Unity callbacks and Input polling into virtual events for subclasses. LateUpdate sorts the
 * mouse state into down, drag, up, click, wheel, move or two-finger zoom. During left-button drags
 * it tracks a selection rectangle, which OnGUI draws when _drawDragArea is set. Setting
 * _showDialog suspends mouse events, key accelerators and GUI input.
 */
using UnityEngine;

public class BaseGUI : MonoBehaviour {
	protected  bool			_mouseDrag;
	protected  bool			_showDialog;
	protected  bool			_drawDragArea;
	protected  bool			_mouseInput = true;
	protected  Vector2		_screenPos;
	protected  Vector2		_dragStartPos;
	protected  Texture2D	_dragTexture;
	protected  Rect			_dragRect;

	// Events
	#region Event
	protected virtual void OnCreated() {
	}

	protected virtual void OnInitialized() {
	}

	protected virtual void OnQuiting() {
	}

	protected virtual void OnUpdate() {
	}
	
	protected virtual void OnDraw() {
	}
	
	protected virtual void OnMouseUp() {
	}
	
	protected virtual void OnMouseDown() {
	}
	
	protected virtual void OnMouseMove() {
	}
	
	protected virtual void OnMouseDrag() {
	}

	protected virtual void OnMouseWheel() {
	}

	protected virtual void OnMouseUpAsButton() {
	}

	protected virtual void OnTouchZoom() {
	}

	protected virtual void OnKeyAccelerator() {
	}
	#endregion Event

	private void Awake() {
		// Create drag texture.
		_dragTexture = new Texture2D(1, 1);
		_dragTexture.SetPixel(0, 0, new Color(0, 1, 0, 0.4f));
		_dragTexture.Apply();

		OnCreated();
	}

	private void Start() {
		OnInitialized();
	}

	private void Update() {
		OnUpdate();
	}

	// Mouse and Keyboard event is processed in LateUpdate()
	// because MessageBox.OnGUI call this always too.
	private void LateUpdate() {
		_screenPos = Input.mousePosition;
		// Input.mousePosition counts y from the bottom while GUI rectangles count from the top, so
		// y is flipped to match _dragRect.
		_screenPos.y = Screen.height - _screenPos.y;

		if (!_showDialog) {
			if (_mouseDrag) {
				if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1)) {
					_mouseDrag = false;
					OnMouseUp();
					// A click needs release at exactly the press position; moving even one pixel
					// makes it a drag only.
					if (Mathf.Abs(_dragStartPos.x - _screenPos.x) == 0 && Mathf.Abs(_dragStartPos.y - _screenPos.y) == 0) {
						OnMouseUpAsButton();
					}
					
					_dragRect.width = 0;
					_dragRect.height = 0;
				} else {
					if (Input.GetMouseButton(0)) {
						// Min and Abs keep width and height non-negative whichever way the pointer
						// moves from the start.
						_dragRect.x = Mathf.Min(_dragStartPos.x, _screenPos.x);
						_dragRect.y = Mathf.Min(_dragStartPos.y, _screenPos.y);
						_dragRect.width = Mathf.Abs(_dragStartPos.x - _screenPos.x);
						_dragRect.height = Mathf.Abs(_dragStartPos.y - _screenPos.y);
					}
						
					OnMouseDrag();
				}
			} else {
				if (_mouseInput) {
					if (Input.touchCount >= 2) {
						OnTouchZoom();
					} else if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1)) {
						_mouseDrag = true;
						OnMouseDown();
						_dragStartPos = _screenPos;
						if (Input.GetMouseButton(0)) {
							_dragRect.x = _dragStartPos.x;
							_dragRect.y = _dragStartPos.y;
							_dragRect.width = 0;
							_dragRect.height = 0;
						}
					} else if (Input.GetAxis("Mouse ScrollWheel") != 0) {
						OnMouseWheel();
					} else {
						OnMouseMove();
					}
				}
			}
		}
	}
	
	private void OnGUI() {
		GUI.enabled = !_showDialog;
		OnDraw();
		if (_drawDragArea && _mouseDrag) {
			GUI.DrawTexture(_dragRect, _dragTexture);
		}
		
		MessageBox.OnGUI();

		// Accelerators run only after MessageBox.OnGUI, and only while no dialog is shown.
		if (Event.current.isKey && !_showDialog) {
			OnKeyAccelerator();
		}
	}

	private void OnApplicationQuit() {
		OnQuiting();
	}

	private void OnDestroy() {
		Destroy(_dragTexture);
	}

	protected Rect GetClientRect(Rect rect) {
		// Insets by 5 pixels on each side, so (0, 0, 100, 50) becomes (5, 5, 90, 40).
		return new Rect(rect.x + 5, rect.y + 5, rect.width - 10, rect.height - 10);
	}
}
