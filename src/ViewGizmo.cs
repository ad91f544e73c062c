/*
 * Pins an axis gizmo to a screen point. Every frame it casts a ray from gizmoCamera through
 * screenPos, given as fractions of the screen with y measured from the top, and places the gizmo
 * depth units along that ray with no rotation and a uniform scale of size.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ViewGizmo : MonoBehaviour
{
	private Vector2 DefaultPos;
	public Vector2 screenPos = Vector2.zero;
	
	public float size = 0.001f;
	public float depth = 0.2f;
	
	public GameObject origin;
	public GameObject xAxis;
	public GameObject yAxis;
	public GameObject zAxis;

	public Camera gizmoCamera;
	public UIPanel FullScreen;

	private bool _visible = true;

	private void Start ()
	{
		DefaultPos = screenPos;
		SetGizmoTransform();
	}
	
	private void Update ()
	{
		SetGizmoTransform();
	}

	private void SetGizmoTransform ()
	{
		float screenX = 0f;
		if(SingletonBase<ScreenResolution>.Instance != null)
		{
			// Measures x across the scaled scene width around the screen centre: scene width 1024,
			// scale 0.75, screen width 1280 and x 0.1 give 332.8 pixels.
			screenX = ScreenResolution.SceneSize.x * (screenPos.x - 0.5f) * ScreenResolution.HeightScale + Screen.width/2;
		}
		else
		{
			screenX = Screen.width * screenPos.x;
		}
		  
		Vector2 screenToRay = new Vector2(screenX,Screen.height * screenPos.y);
		screenToRay.y = Screen.height - screenToRay.y;
		
		Ray transformRayFromScreen = gizmoCamera.ScreenPointToRay(screenToRay);
		
		transform.position = transformRayFromScreen.GetPoint(depth);
		transform.rotation = Quaternion.identity;
		transform.localScale = new Vector3(1.0f,1.0f,1.0f) * size;
	}

	#region Common
	public bool visible
	{
		get { return _visible; }
		set { _visible = value; 
			// Disabling the component also stops the per-frame repositioning.
			enabled = value;
			
			origin.renderer.enabled = value;
			xAxis.renderer.enabled = value;
			yAxis.renderer.enabled = value;
			zAxis.renderer.enabled = value;
		}
	}
	#endregion
	

	public void SetGizmoPosition(Vector2 _pos)
	{
		screenPos = _pos;
	}
	
	public void RestoreGizmoPosition()
	{
		screenPos = DefaultPos;
	}
}
