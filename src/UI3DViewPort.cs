/*
 * Fits a set of 3D cameras to the screen area covered by a background widget inside a window. On
 * each late update while the window is open, a change in the background's world scale or position
 * triggers Reset. Reset projects the background's corners through the UI camera into normalized
 * viewport coordinates and applies them as each camera's rect and orthographic size. It also makes
 * the background transparent in play mode and broadcasts Refresh to the billboard window root.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UI3DViewPort : UIControlBase
{
    public Camera[] cameras;
    public ViewPortRoot viewPortRoot;
    Vector3 _prevScale, _prevPosition;
    float _prevFullSize;
    protected override void OnAwake()
    {
    }

    protected override void OnStart()
    {
    }

    protected override void OnUpdate()
    {
    }

    protected override void OnLateUpdate()
    {
        if(!window.IsOpened){
            return;
        }
        if (cameras != null && background != null)
        {
            if (background.transform.lossyScale != _prevScale)
            {
                _prevScale = background.transform.lossyScale;
                Reset();
            }
            if (background.transform.position != _prevPosition)
            {
                _prevPosition = background.transform.position;
                Reset();
            }
        }
    }

    public void Reset()
    {
        if (!window.IsOpened)
        {
            return;
        }
        if (Application.isPlaying)
        {
            background.color = new Color(background.color.r, background.color.g, background.color.b, 0f);
        }
        Vector3 worldPosition = background.transform.position;
        // The background's world extent is taken as its lossy scale, so the corners lie half of it
        // away from the center; a scale of (4, 2) at the origin gives corners (-2, 1) and (2, -1).
        Vector2 worldHalfSize = background.transform.lossyScale * 0.5f;
        Vector3 topLeft = new Vector3(worldPosition.x - worldHalfSize.x, worldPosition.y + worldHalfSize.y, worldPosition.z);
        Vector3 bottomRight = new Vector3(worldPosition.x + worldHalfSize.x, worldPosition.y - worldHalfSize.y, worldPosition.z);

        Camera uiCamera = ScreenResolution.Instance.cameraUI.camera;
        Vector3 screenTopLeft = uiCamera.WorldToScreenPoint(topLeft);
        Vector3 screenBottomRight = uiCamera.WorldToScreenPoint(bottomRight);
        // Screen y grows upward, so the bottom-right corner supplies the rect's y origin and the
        // top-left corner sets its height.
        Rect screenRect = new Rect(
            screenTopLeft.x / Screen.width,
            screenBottomRight.y / Screen.height,
            (screenBottomRight.x - screenTopLeft.x) / Screen.width,
            (screenTopLeft.y - screenBottomRight.y) / Screen.height);

        float fullSize = screenRect.height;
        foreach (Camera camera in cameras)
        {
            if (screenRect != camera.rect)
            {
                camera.rect = screenRect;
            }
            if (camera.orthographicSize != fullSize)
            {
                camera.orthographicSize = fullSize;
            }
        }
        Root3D.Instance.bilboardWindowRoot.BroadcastMessage("Refresh");
    }
}
