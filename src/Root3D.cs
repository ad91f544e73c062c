using UnityEngine;

/// <summary>
/// Root of the 3D view: its camera, the UI camera, and the root of the windows that float in 3D
/// (told to "Refresh" when the viewport changes).
/// </summary>
public class Root3D : SingletonBase<Root3D>
{
	public Camera camera3D;
	public Camera cameraUI;
	public GameObject bilboardWindowRoot;
}
