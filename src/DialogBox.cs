/*
 * Base for centered dialog windows. Awake disables the component, so nothing draws until Show
 * enables it. OnGUI then lays out the window each frame, with a client area for OnGUIProcess and
 * buttons below. A button, Return or Escape sets result, calls OnOK or OnCancel and disables the
 * component; result keeps the outcome until Show resets it to None.
 */
using UnityEngine;

public class DialogBox : MonoBehaviour {
	public enum Result {
		None,
		OK,
		Cancel,
	}

	public string windowTitle;
	public Vector2 windowSize = new Vector2(400, 400);
	public int windowID = 1000;
	public bool guiEnable = true;
	public bool okOnly = false;
	[HideInInspector]
	public Result result = Result.None;
	
	private Vector2 _clientMargin = new Vector2(10, 10);
	private float _titleHeight = 15;
	private Vector2 _buttonSize = new Vector2(80, 25);
	private float _buttonMargin = 5;
	protected bool _guiOKEnable = true;
	protected GUIContent _guiOK;
	protected GUIContent _guiCancel;
	protected Rect _windowRect;
	
	protected virtual void OnInitialized() {
	}
	
	protected virtual void OnGUIProcess(Rect rectClient) {
	}
	
	protected virtual void OnKeyPressed() {
	}
	
	protected virtual void OnOK() {
	}
	
	protected virtual void OnCancel() {
	}
	
	private void Awake() {
		enabled = false;
		_guiOK = new GUIContent("OK");
		_guiCancel = new GUIContent("Cancel");
		OnInitialized();
	}
	
	private void Start () {
	}
	
	private void Update () {
	}

	private void LateUpdate () {
		if (Input.anyKey) {
			OnKeyPressed();
		}
	}
	
	private void OnGUI () {
		bool guiEnableOld = GUI.enabled;
		GUI.enabled = guiEnable;
		// The rectangle is recomputed from the screen size on every pass, so the window stays
		// centered.
		_windowRect = new Rect((Screen.width - windowSize.x) * 0.5f, (Screen.height - windowSize.y) * 0.5f, windowSize.x, windowSize.y);
		_windowRect = GUI.Window(windowID, _windowRect, WindowGUIProcess, windowTitle);
		GUI.enabled = guiEnableOld;
	}
	
	private void WindowGUIProcess(int id) {
		if (id == windowID) {
			// Draw client.
			Rect rectClient = new Rect(_clientMargin.x, _clientMargin.y + _titleHeight, _windowRect.width - 2 * _clientMargin.x, _windowRect.height - (_titleHeight + 3 * _clientMargin.y + _buttonSize.y));
			OnGUIProcess(rectClient);
			
			// Draw push button.
			Rect rectButton = new Rect(_windowRect.width - (_clientMargin.x + 2 * _buttonSize.x + _buttonMargin), _windowRect.height - (_clientMargin.y + _buttonSize.y), _buttonSize.x, _buttonSize.y);
			if (!okOnly) {
				GUI.enabled = guiEnable && _guiOKEnable;
				if (GUI.Button(rectButton, _guiOK)) {
					result = Result.OK;
					OnOK();
					enabled = false;
				}
				GUI.enabled = guiEnable;
			}

			rectButton.x += _buttonSize.x + _buttonMargin;

			if (!okOnly) {
				if (GUI.Button(rectButton, _guiCancel)) {
					result = Result.Cancel;
					OnCancel();
					enabled = false;
				}
			} else {
				if (GUI.Button(rectButton, _guiOK)) {
					result = Result.OK;
					OnOK();
					enabled = false;
				}
			}
			
			// Accelerator
			if (Event.current.isKey) {
				// Return is ignored while _guiOKEnable is false, which lets subclasses block
				// confirmation; Escape always cancels.
				if (Event.current.keyCode == KeyCode.Return && _guiOKEnable) {
					result = Result.OK;
					OnOK();
					enabled = false;
				} else if (Event.current.keyCode == KeyCode.Escape) {
					result = Result.Cancel;
					OnCancel();
					enabled = false;
				}
			}
		}
	}

	public virtual void Show() {
		enabled = true;
		GUI.FocusWindow(windowID);
		result = Result.None;
	}
}
