/*
 * Shows an immediate-mode GUI text area over a UI element and keeps the edited string in the
 * serialized _cacheText. OnLateUpdate turns the element's world position and Size into a GUI
 * rectangle through uiCamera, and OnGUI draws the area there. Focus follows the static
 * FocusedTextEditor, which is set by Focus and on enable. The focused editor claims GUI focus,
 * moves to next or prev on Tab or Shift+Tab, and scrolls to keep the cursor visible.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UITextEditor2 : UIControlBase
{
	private const float PressingThresholdTime = 0.2f;
	
	/// <summary>
	/// Static, so the Tab delay is shared by every editor: after one editor moves focus, the newly
	/// focused one ignores any Tab that comes within 0.2 s instead of moving focus again.
	/// </summary>
	private static float _prevTime = 0;
	private static float _currentTime = 0;

	public Font font;
	public bool wordWrap = false;
	public int fontSize = 30;

	public Color fontColor = Color.black;
	public bool multiline = true;
	public int maxLength = 20;

	public int _userPadding = 10;	
	
	public UITextEditor2 next = null;
	public UITextEditor2 prev = null;
	
	public static UITextEditor2 FocusedTextEditor
	{
		get; protected set;
	}

	public Camera uiCamera;
	
	[SerializeField]
		private string _cacheText = string.Empty;
		public string Text
	{
		get { return _cacheText; }
		private set{ _cacheText = value; }
	}
	private GUIStyle _style = new GUIStyle();
	private Rect _rect;
	
	private Vector2 _cacheSize;
	private Vector3 _cachePosition;
	
	private Vector2 _scrollPos;
	private Vector2 _prevCursorPos;
	private string _guiControlName;
	
	protected TextEditor _TextEditor
	{
		get
		{
			// Returns the GUI state of whichever control holds keyboard focus, so it reflects this
			// editor only while this editor is focused.
			return (TextEditor)GUIUtility.GetStateObject( typeof(TextEditor), GUIUtility.keyboardControl );   
		}
	}
	
	protected override void OnAwake(){

		_style.clipping = TextClipping.Clip;
		
		// Padding
		_style.padding.left = _userPadding;
		_style.padding.right = _userPadding;
		_style.padding.top = _userPadding;
		_style.padding.bottom = _userPadding;

		// The instance ID makes the control name unique per object, and the focus check in OnGUI
		// relies on that.
		_guiControlName = gameObject.GetInstanceID().ToString();
	}
	
	protected override void OnStart()
	{

	}
	
	protected override void OnUpdate()
	{

	}
	
	protected override void OnEnable()
	{
		base.OnEnable();
		Focus();
	}
	
	protected override void OnLateUpdate()
	{
		if(false == IsOpened) return;
		
		if(_cacheSize != Size || _cachePosition != transform.position)
		{
			float maxSceneHeight = ScreenResolution.SceneSize.y;
			float screenHeight = ScreenResolution.ScreenSize.y;
			
			Vector2 realSize = this.Size * ScreenResolution.HeightScale;
			Vector2 realScreenPos = uiCamera.WorldToScreenPoint (transform.position);
			// Flips y into GUI coordinates, whose origin is at the top. The expression reduces to
			// screen height minus screen y, so y 600 on a screen 768 high becomes 168.
			Vector2 realPos = new Vector2 (realScreenPos.x, maxSceneHeight - realScreenPos.y - (maxSceneHeight - screenHeight));
			// The rectangle needs its top-left corner, so half the size is subtracted from the
			// centre: a 200x50 area centred at (400, 168) starts at (300, 143).
			Vector2 pos = realPos - realSize * .5f;
			
			_rect = new Rect( pos.x, pos.y, realSize.x, realSize.y);  
			_cacheSize = realSize;
			_cachePosition = transform.position;
		}
	}
	
	protected void OnGUI()
	{
		_style.wordWrap = wordWrap;
		_style.fontSize = Mathf.FloorToInt(fontSize * ScreenResolution.HeightScale);
		_style.normal.textColor = fontColor;
		GUI.skin.settings.cursorColor = fontColor ;
		
		bool bFocusProcessed = false;
		bool focused = (FocusedTextEditor == this);
		
		// The text's natural size is the area's minimum size, so longer text grows the content and
		// scrolls inside the rectangle.
		Vector2 minSize = _style.CalcSize( new GUIContent(Text) );
		
		GUILayout.BeginArea (_rect);
		_scrollPos = GUILayout.BeginScrollView( _scrollPos, false, false);
		
		if ( focused )
		{
			if(GUI.GetNameOfFocusedControl() != _guiControlName)
			{
				// Skips the cursor-scroll step below on the pass that takes focus.
				bFocusProcessed = true;
				
				GUI.FocusControl(_guiControlName);
				
				_TextEditor.MoveTextEnd();
			}
			
			Event  e = Event.current;
			bool focusNext = (null != e) && ( e.keyCode == KeyCode.Tab ) && (e.type == EventType.KeyDown);
			if (focusNext) 
			{
				_currentTime = Time.timeSinceLevelLoad;
				if (_currentTime - _prevTime > PressingThresholdTime) {
					_prevTime = _currentTime;
					if (Event.current.shift) {
						if (prev != null) {
							prev.Focus ();
						}
					} else {
						if (next != null) {
							next.Focus ();
						}
					}
				}
			}
			
		}
		
		// textarea is needed for multi line; named on every pass, so the focus check above finds it
		GUI.SetNextControlName(_guiControlName);
		string newText = GUILayout.TextArea(Text, maxLength, _style, 
		                                    GUILayout.ExpandHeight(true),
		                                    GUILayout.ExpandWidth(true),
		                                    GUILayout.MinWidth(minSize.x),
		                                    GUILayout.MinHeight(minSize.y));
		if (multiline) 
		{
			Text = newText;
		} 
		else 
		{
			//remove linebreak
			Text = newText.Replace( "\n",string.Empty).Replace( "\r",string.Empty);
		}
		
		if ( focused && !bFocusProcessed)
		{
			Vector2 curCursorPos = _TextEditor.graphicalCursorPos;
			Vector2 scrollPosNew = _scrollPos;
			
			//make sure visible cursor
			if(curCursorPos != _prevCursorPos)
			{
				// Keeps the cursor one font size inside the left and right edges and two font
				// sizes above the bottom. With width 300, scroll 0 and font 30 the right limit is
				// 270, so a cursor at x 290 scrolls the view by 20.
				float scrollRight = _rect.width + scrollPosNew.x - fontSize;
				float scrollLeft = scrollPosNew.x + fontSize;
				float scrollBottom = _rect.height + scrollPosNew.y - fontSize * 2;
				float scrollTop = scrollPosNew.y;
				
				if(curCursorPos.x > scrollRight)
				{
					scrollPosNew.x += curCursorPos.x - scrollRight;
				}
				else if(curCursorPos.x < scrollLeft)
				{
					scrollPosNew.x -= scrollLeft - curCursorPos.x;
				}
				
				if(curCursorPos.y > scrollBottom)
				{
					scrollPosNew.y += curCursorPos.y - scrollBottom;
				}
				else if( curCursorPos.y < scrollTop)
				{
					scrollPosNew.y -= scrollTop - curCursorPos.y;
				}
				
				if(scrollPosNew != _scrollPos)
				{
					_scrollPos = scrollPosNew;
				}
				
				_prevCursorPos = curCursorPos;
			}
		}
		
		GUILayout.EndScrollView();
		GUILayout.EndArea();
	}
	
	protected override void OnDrawGizmos()
	{
		base.OnDrawGizmos();
		
		if(false == IsOpened) return;
		
		// Draws the editor's bounds in the Scene view, scaled like the root UI.
		if(SingletonBase<ScreenResolution>.Instance.rootUI != null)
		{
			Gizmos.DrawWireCube( transform.position,
			                    Size * SingletonBase<ScreenResolution>.Instance.rootUI.transform.localScale.y);
		}
	}
	
	public void SetText( string text)
	{
		Text = text;
	}
	
	public void ResetText()
	{
		Text = string.Empty;
	}
	
	public void Focus()
	{
		if(window != null)
		{
			window.Select();
		}
		FocusedTextEditor = this;
	}
	
	public void Unfocus()
	{
		// Clears focus only if this editor holds it, so unfocusing an editor without focus leaves
		// the focused one alone.
		if( FocusedTextEditor == this)
		{
			FocusedTextEditor = null;
		}
	}
}
