/*
 * Orbits the camera around lookAtPos, with the pose held as yaw xAngle, pitch yAngle and
 * distanceFrom. Update rebuilds position and rotation from these every frame, so Move, MoveOffset
 * and the mouse helpers change the view only by setting them. Reset jumps straight to a camera
 * position and target, and AnimateReset blends toward them, feeding the blended pose back into the
 * angles and distance.
 */
using UnityEngine;

[ExecuteInEditMode]
public class OrbitControl : MonoBehaviour 
{	
	public Vector3 lookAtPos;
	
	public float distanceFrom = 200.0f;
	public float xAngle;
	public float yAngle;
	
	public float yMinLimit = -90f;
	public float yMaxLimit = 90f;
	
	bool _animate = false;
	
	Vector3 _startViewPos;
	Vector3 _startLookAtPos;

	Vector3 _endViewPos;
	Vector3 _endLookAtPos;
	float _time;

	Vector3 _cameraOffset = Vector3.zero;	
	
	void Awake()
	{
	}
			
	void Start () 
	{
		Reset( transform.position, lookAtPos);
	}
		
	void Update() 
	{
		if(_animate)
		{
			if(_time > 1.0f)
			{					
				_animate = false;
			}
			else
			{
				transform.position = Vector3.Lerp( _startViewPos, _endViewPos, _time );
				lookAtPos = Vector3.Lerp( _startLookAtPos, _endLookAtPos, _time );					
				transform.LookAt( lookAtPos );
				
				// The blended pose is turned back into angles and distance so that the orbit
				// rebuild below reproduces it instead of overriding it.
				distanceFrom = Vector3.Distance( transform.position, lookAtPos);
				xAngle = transform.eulerAngles.y;
				yAngle = transform.eulerAngles.x;
				
				yAngle = ClampAngle( yAngle, yMinLimit, yMaxLimit );					
				// Doubling the step gives an animation of about half a second.
				// The step that would pass t = 1 lands on it, so the end pose is shown before the end.
				_time = _time < 1.0f && _time + Time.deltaTime * 2 > 1.0f ? 1.0f : _time + Time.deltaTime * 2;
			}			
		}

		// Keeps the distance between three times the near plane and 85% of the far plane; with
		// near 0.3 and far 1000 that is 0.9 to 850.
		distanceFrom = Mathf.Clamp( distanceFrom, camera.nearClipPlane * 3, camera.farClipPlane * 0.85f);
		
		transform.rotation = Quaternion.Euler( yAngle, xAngle, 0);
		transform.position = lookAtPos - transform.forward * distanceFrom;

		if(_cameraOffset != Vector3.zero)
		{
			// Applied after positioning in local space, so the pan shifts the camera without
			// moving lookAtPos.
			transform.Translate( _cameraOffset, Space.Self);
		}
	}
	
	#region animate container
	public void AnimateReset( Vector3 lookAt)
	{
		AnimateReset( transform.position, lookAt);
	}
	
	public void AnimateReset( Vector3 view, Vector3 lookAt)
	{
		// Animation always starts from the current pose, so a second call mid-animation continues
		// smoothly. That pose already holds the pan offset, so the offset is cleared.
		ResetOffset();
		_startViewPos = transform.position;
		_startLookAtPos = lookAtPos;

		_endViewPos = view;
		_endLookAtPos = lookAt;

		_time = 0;
		_animate = true;		
	}
	#endregion
	
	#region non-animated reset container
	public void Reset( Vector3 lookAt )
	{
		Reset( transform.position, lookAt);
	}
	
	public void Reset( Vector3 view, Vector3 lookAt )
	{
		ResetOffset();
		
		transform.position = view;
		transform.LookAt( lookAt);
		
		xAngle = transform.eulerAngles.y;
		yAngle = transform.eulerAngles.x;		
		yAngle = ClampAngle( yAngle, yMinLimit, yMaxLimit );
		
		lookAtPos = lookAt;
		distanceFrom = Vector3.Distance( view, lookAt);
	}
	#endregion

	public void ResetOffset()
	{
		_cameraOffset = Vector3.zero;
	}

	public void ChangeLookAtPos()
	{
		// Moves the pivot to the point distanceFrom ahead of the camera, which may be panned, so
		// clearing the offset leaves the camera where it is.
		lookAtPos = transform.position + transform.forward * distanceFrom;
		ResetOffset ();
	}
	
	#region movement container
	public void MoveOffset( float x, float y )
	{
		Move( xAngle + x, yAngle + y, distanceFrom);
	}
	
	public void MoveOffset( float distance )
	{
		Move( xAngle, yAngle, distanceFrom + distance);
	}
	
	public void Move( float x, float y )
	{
		Move( x, y, distanceFrom );
	}

	public void Move( float distance )
	{
		Move ( xAngle, yAngle, distance );
	}
	
	public void Move( float x, float y, float distance )
	{
		xAngle = x;
		yAngle = y;
		yAngle = ClampAngle( yAngle, yMinLimit, yMaxLimit );
		distanceFrom = distance;
	}
	#endregion
	
	#region function
	public void MouseDragMove()
	{
		MoveOffset ( Input.GetAxis ("Mouse X") * 5, -Input.GetAxis ("Mouse Y") * 5);
	}
	
	public void MouseWheelMove()
	{
		// Scales the wheel step by the current distance, so a step of 0.1 at distance 200 brings
		// the camera 20 closer.
		MoveOffset ( -Input.GetAxis("Mouse ScrollWheel") * distanceFrom);
	}
	
		
	/// <summary>
	/// Wraps the angle once into -180..180 before clamping, since eulerAngles.x reports 0..360: a
	/// pitch of 350 becomes -10 and passes the default limits of -90 and 90.
	/// </summary>
	float ClampAngle( float angle, float min, float max)
	{
		if( angle < -180)
			angle = 360 + angle;
		
		if( angle > 180 )
			angle -= 360;
		
		return Mathf.Clamp( angle, min, max);
	}
	#endregion

	#region property
	public Vector3 CameraOffset
	{ 
		get { return _cameraOffset; } 
		set { _cameraOffset = value; }
	}
	#endregion
}
