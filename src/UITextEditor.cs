/*
 * Draws an IMGUI text area over this control's UI rect and keeps its text in _cacheText. Only one
 * editor at a time is focused, through the static FocusedTextEditor. OnGUI gives IMGUI keyboard
 * focus to that editor, moves focus to next or prev on Tab or Shift+Tab, and scrolls so the caret
 * stays visible. An editor takes focus whenever it is enabled, and LateUpdate recomputes its
 * screen rect from Size, position and screen scale.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UITextEditor : UIControlBase
{
	/// <summary>
	/// A Tab key-down moves focus only if more than 0.2 seconds of level time have passed since the
	/// last one that did. The timestamps are static, so all editors share that interval.
	/// </summary>
	private const float PressingThresholdTime = 0.2f;
	private static float _prevTime;
	private static float _currentTime;
	
	public static UITextEditor FocusedTextEditor
	{
		get;
		protected set;
	}
	
	public string Text
	{
		get{ return _cacheText; }
		private set{ _cacheText = value; }
	}
	
	public int fontSize = 30;
	public Font font;
	public Color fontColor = Color.black;
	public bool wordWrap = false;
	
	public bool multiline = true;
	public int maxLength = 20;
	
	[SerializeField]
	private string _cacheText = string.Empty;
	private string _guiControlName;

	public Camera uiCamera;
	
	private Rect _rect;
	
	private Vector2 _cacheSize;
	private Vector3 _cachePosition;
	
	private Vector2 _scrollPos = Vector2.zero;
	private GUIStyle _style = new GUIStyle();
	
	private Vector2 _prevCursorPos;
	
	public UITextEditor next;
	public UITextEditor prev;
	
	protected TextEditor _TextEditor
	{
		get
		{
			int id = GUIUtility.keyboardControl;
			return (TextEditor)GUIUtility.GetStateObject(typeof(TextEditor), id);
		}
	}
	
	protected override void OnAwake ()
	{
		_style.clipping = TextClipping.Clip;
		_style.padding.left = 10; 
		_style.padding.right= 10; 
		_style.padding.top = 10; 
		_style.padding.bottom = 10; 
		
		// The instance ID string gives each editor its own IMGUI control name, which is used to
		// find and set keyboard focus.
		_guiControlName = gameObject.GetInstanceID().ToString(); 
	}
	
	protected override void OnStart ()
	{
		
	}
	
	protected override void OnUpdate ()
	{
		
	}	
	
	protected override void OnEnable ()
	{
		base.OnEnable ();
		
		// Enabling an editor focuses it, so the editor enabled last holds FocusedTextEditor.
		Focus();
	}
	
	protected override void OnLateUpdate ()
	{
		if (!IsOpened)
		{
			return;
		}
		
		if ( _cacheSize != Size || _cachePosition != transform.position)
		{
			float sceneHeight = ScreenResolution.SceneSize.y;
			float screenHeight = ScreenResolution.ScreenSize.y;
	
			Vector2 backgroundSize = Size * ScreenResolution.HeightScale;
	
			Vector2 worldToScreenPoint = uiCamera.WorldToScreenPoint(transform.position);
			Vector2 windowInPoint = new Vector2(worldToScreenPoint.x, sceneHeight - worldToScreenPoint.y - (sceneHeight-screenHeight));
	
			Vector2 offset = windowInPoint - backgroundSize*0.5f;
			_rect = new Rect(offset.x, offset.y, backgroundSize.x, backgroundSize.y);
			
			_cacheSize = backgroundSize;
			_cachePosition = transform.position;
		}			
	}
	
	
	protected void OnGUI ()
	{
		_style.wordWrap = wordWrap;
		// The font scales with screen height; for example, fontSize 30 at HeightScale 0.5 gives
		// 15.
		_style.fontSize = Mathf.FloorToInt(fontSize * ScreenResolution.HeightScale);
		_style.normal.textColor = fontColor;
		
		GUI.skin.settings.cursorColor = fontColor;
		
		bool isFocusChanged = false;
		bool isFocused = FocusedTextEditor == this;

		Vector2 labelSize = _style.CalcSize(new GUIContent(Text));
		
		GUILayout.BeginArea(_rect);
		
		_scrollPos = GUILayout.BeginScrollView(_scrollPos, false, false);

		if (isFocused)
		{
			// If this editor is focused but IMGUI focus is elsewhere, it takes the focus and puts
			// the caret at the end. isFocusChanged then skips the caret scroll check for this
			// pass.
			if (GUI.GetNameOfFocusedControl() != _guiControlName)
			{
				isFocusChanged = true;
				GUI.FocusControl(_guiControlName);
				_TextEditor.MoveTextEnd();
			}

			Event current = Event.current;
			bool tab = (current != null && current.keyCode == KeyCode.Tab && current.type == EventType.KeyDown);
			if (tab)
			{
				//Tab키를 처리한다
				_currentTime = Time.timeSinceLevelLoad;
				if ((_currentTime - _prevTime) > PressingThresholdTime)
				{
					_prevTime = _currentTime;

					if (Event.current.shift)
					{
						if (prev != null)
						{
							prev.Focus();
						}
					}
					else
					{
						if (next != null)
						{
							next.Focus();
						}
					}
				}
			}
		}

		// maxLength caps typed input at 20 characters by default. The control is named on every
		// pass, so the focus check above finds it while it keeps the focus.
		GUI.SetNextControlName(_guiControlName);
		string newText = GUILayout.TextArea(Text, maxLength, _style, GUILayout.ExpandHeight(true), GUILayout.ExpandWidth(true), GUILayout.MinWidth(labelSize.x), GUILayout.MinHeight(labelSize.y));
		
		// text가 multiline이 false면 한줄로만 표시하자.
		if (multiline)
		{
			Text = newText;
		}
		else
		{
			// Single-line mode removes line feeds and carriage returns from whatever the text area
			// returns.
			Text = newText.Replace ("\n", string.Empty).Replace ("\r", string.Empty);
		}

		if (isFocused && !isFocusChanged)
		{
			Vector2 graphicalCursorPos = _TextEditor.graphicalCursorPos;
			Vector2 curScrollPos = _scrollPos;
			
			if (graphicalCursorPos != _prevCursorPos)
			{
				// The caret must stay one fontSize inside the left and right edges and two
				// fontSize above the bottom, and the scroll moves just enough to bring it back.
				// With width 200, scroll x 0 and fontSize 30, a caret at x 190 passes the limit of
				// 170, so scroll x becomes 20.
				float limitMaxX = _rect.width + curScrollPos.x - fontSize;
				float limitMinX = curScrollPos.x + fontSize;
				//커서가 경계밖으로 나가려 하면 스크롤바의 위치를 조절하여 커서를 보이도록 한다.
				// x 위치를 체크
	        	float limitMaxY = _rect.height + curScrollPos.y - fontSize*2;
	        	float limitMinY = curScrollPos.y;
	        	if(graphicalCursorPos.x > limitMaxX)
	        	{
	            	curScrollPos.x += graphicalCursorPos.x - limitMaxX;
	        	}
	       		else if(graphicalCursorPos.x < limitMinX)
	        	{
	            	curScrollPos.x -= limitMinX - graphicalCursorPos.x;
	        	}
	
				// y 위치를 체크
	        	if(graphicalCursorPos.y > limitMaxY)
	        	{
	            	curScrollPos.y += graphicalCursorPos.y - limitMaxY;
	        	}
	       		else if(graphicalCursorPos.y < limitMinY)
	        	{
	            	curScrollPos.y -= limitMinY - graphicalCursorPos.y;
	        	}

	       		if (curScrollPos != _scrollPos)
	       		{
	       			_scrollPos = curScrollPos;
	       		}
		   		// Because this is updated only after the caret moves, the limits are checked again
		   		// only when the caret moves.
		   		_prevCursorPos = graphicalCursorPos;
	       	}
		}
		
		GUILayout.EndScrollView();
		
		GUILayout.EndArea();
	}

	protected override void OnDrawGizmos ()
	{
		base.OnDrawGizmos ();
		
		if (!IsOpened)
		{
			return;
		}
		
		if( SingletonBase<ScreenResolution>.Instance.rootUI != null )
		Gizmos.DrawWireCube(transform.position, Size * SingletonBase<ScreenResolution>.Instance.rootUI.transform.localScale.y);
	}

	public void SetText(string text)
	{
		Text = text;
	}

	public void ResetText()
	{
		Text = string.Empty;
	}
	
	public void Focus()
	{
		// Focusing also selects the owning window when there is one.
		if( window != null )
		window.Select();
		
		FocusedTextEditor = this;
	}
	
	public void Unfocus()
	{
		// The static focus is cleared only if this editor holds it, so unfocusing one editor never
		// takes focus away from another.
		if( FocusedTextEditor == this )
		{
			FocusedTextEditor = null;
		}
	}
}
