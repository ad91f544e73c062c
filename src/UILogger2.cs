/*
 * Shows an editable, scrollable IMGUI text area over a UI background while the window is open,
 * writing any edits back into cacheText. LateUpdate turns the background scale and the world
 * position into a screen rect, and OnGUI draws inside that rect. The static Log appends a line
 * through the singleton instance and pushes the scroll position to the end.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UILogger2 : SingletonBase<UILogger2>
{
	[HideInInspector]
	public string cacheText = string.Empty;
	
	public UISprite background;
	public int fontSize = 30;
	public Font font;
	public Color fontColor = Color.black;
	public bool wordWrap = false;
	
	public Window window;
	public Camera uiCamera;
	
	protected Vector2 _Size
	{
		get
		{
			return background.transform.localScale;
		}
	}

	protected TextEditor _TextEditor
	{
		get
		{
			int id = GUIUtility.keyboardControl;
			return (TextEditor)GUIUtility.GetStateObject(typeof(TextEditor), id);
		}
	}
	
	private Vector2 _cacheSize;
	private Vector3 _cachePosition;
	
	private Rect _rect;
	
	private Vector2 scrollPos = Vector2.zero;
	private GUIStyle _style = new GUIStyle();
	
	private Vector2 prevCursorPos;
	
	protected override void OnAwake ()
	{
		base.OnAwake ();

		_style.clipping = TextClipping.Clip;
		_style.padding.left = 10; 
		_style.padding.right= 10; 
		_style.padding.top = 10; 
		_style.padding.bottom = 10; 
	}
	
	protected virtual void LateUpdate()
	{
		if (!window.IsOpened)
		{
			return;
		}

		if ( _cacheSize != _Size || _cachePosition != transform.position)
		{
			float sceneHeight = ScreenResolution.SceneSize.y;
			float screenHeight = ScreenResolution.ScreenSize.y;
	
			Vector2 backgroundSize = _Size * ScreenResolution.HeightScale;
	
			Vector2 worldToScreenPoint = uiCamera.WorldToScreenPoint(transform.position);
			// GUI space grows downward, so the camera's screen y is flipped against the scene
			// height and shifted by the difference between scene and screen heights. The rect is
			// then centred on that point.
			Vector2 windowInPoint = new Vector2(worldToScreenPoint.x, sceneHeight - worldToScreenPoint.y - (sceneHeight-screenHeight));
	
			Vector2 offset = windowInPoint - backgroundSize*0.5f;
			_rect = new Rect(offset.x, offset.y, backgroundSize.x, backgroundSize.y);
			
			_cacheSize = backgroundSize;
			_cachePosition = transform.position;
		}	
	}
	
	protected void OnGUI()
	{
		if(!window.IsOpened)
		{
			return;
		}

		_style.wordWrap = wordWrap;
		_style.fontSize = fontSize;
		_style.normal.textColor = fontColor;
		
		GUI.skin.settings.cursorColor = fontColor;
		
        Vector2 labelSize = _style.CalcSize(new GUIContent(cacheText));
        
        GUILayout.BeginArea(_rect);
		
		scrollPos = GUILayout.BeginScrollView(scrollPos, false, false);
		
		// The minimum width and height are taken from the measured text size, so the scroll view
		// grows to fit all of cacheText.
		string newText = GUILayout.TextArea(cacheText, _style, GUILayout.ExpandHeight(true), GUILayout.ExpandWidth(true), GUILayout.MinWidth(labelSize.x), GUILayout.MinHeight(labelSize.y));
		
		if( cacheText != newText )
		{
			cacheText = newText;
		}
		
		GUILayout.EndScrollView();
		
		GUILayout.EndArea();
	}
	
	protected void OnDrawGizmos()
	{
		if (!window.IsOpened)
		{
			return;
		}

		if( SingletonBase<ScreenResolution>.Instance.rootUI != null )
		Gizmos.DrawWireCube(transform.position, _Size * SingletonBase<ScreenResolution>.Instance.rootUI.transform.localScale.y);
	}
	
	
	public static void Log(object content)
	{
		SingletonBase<UILogger2>.Instance.cacheText += content.ToString() + '\n';
		// Setting y to float.MaxValue asks the scroll view to show the bottom, so the newest line
		// is visible on the next draw.
		SingletonBase<UILogger2>.Instance.scrollPos.y = float.MaxValue;
	}
}
