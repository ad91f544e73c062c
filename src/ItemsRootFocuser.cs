/*
 * Draws a rectangular outline around the focused items root after the camera renders, using
 * immediate-mode GL in normalized screen coordinates. The outline thickness comes from lineWidth
 * and is converted to half-widths in 0–1 screen units at awake and again on every screen resize.
 * Drawing is skipped while focuser drawing is stopped, input is ignored, or the top of the focus
 * stack is missing, disabled or closed. Unlike FindCurrentItemsRoot, it reads the stack top
 * without popping stale entries.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class ItemsRootFocuser : MonoBehaviour {

    public Color lineColor = Color.green;
    public float lineWidth = 2.0f;
    public Material glMaterial;

    private Camera _uiCamera;

    private Vector2 _screenSize;
    private float _pixelWidth;
    private float _pixelHeight;

    /// <summary>
    /// Points are projected with the UI camera held by ScreenResolution, not with the camera this
    /// component sits on. Subscribing to onScreenResize keeps the line thickness right after the
    /// window changes size.
    /// </summary>
    protected void Awake()
    {
        _uiCamera = SingletonBase<ScreenResolution>.Instance.cameraUI.camera;

        _CalculateParameters();
        SingletonBase<ScreenResolution>.Instance.onScreenResize += _CalculateParameters;
    }

    private void _CalculateParameters()
    {
        _screenSize = ScreenResolution.ScreenSize;
        // Half the line width in normalized units, scaled by HeightScale so it grows with the
        // window. For example, lineWidth 2 at a 1024x768 window with scene height 768 gives
        // 2/1024*1*0.5 ≈ 0.00098 across.
        _pixelWidth = lineWidth / _screenSize.x * ScreenResolution.HeightScale * 0.5f;
        _pixelHeight = lineWidth / _screenSize.y * ScreenResolution.HeightScale * 0.5f;
    }

    protected virtual void OnPostRender()
    {
        if (UIItemsRootControl.focuserStop) return;

        if (SingletonBase<GUIMainBase>.Instance.IgnoredKey) return;

        UIItemsRootControl itemsRootControl = UIItemsRootControl.keyFocusedStack.Current;
        if (itemsRootControl == null || !itemsRootControl.enabled || !itemsRootControl.IsOpened) return;

        if (itemsRootControl != null) {
            Vector2[] points = new Vector2[4];

            // Horizontal: the top edge sits half the control's height above boundary1, and the
            // bottom edge sits the same distance below boundary2. The height is converted from
            // scene units to screen pixels by HeightScale and then to 0–1.
            if (itemsRootControl.direction == UIItemsRootControl.Direction.Horizontal) {
                float halfHeight = itemsRootControl.Size.y * 0.5f / _screenSize.y * ScreenResolution.HeightScale;

                Vector3 screenPosition1 = _uiCamera.WorldToScreenPoint(itemsRootControl.boundary1.position);
                // Dividing by the screen size maps pixels to the 0–1 range that GL.LoadOrtho
                // expects; z is dropped when the point is stored as a Vector2.
                screenPosition1 = new Vector3(
                    screenPosition1.x / _screenSize.x,
                    screenPosition1.y / _screenSize.y,
                    1.0f);
                Vector3 screenPosition2 = _uiCamera.WorldToScreenPoint(itemsRootControl.boundary2.position);
                screenPosition2 = new Vector3(
                    screenPosition2.x / _screenSize.x,
                    screenPosition2.y / _screenSize.y,
                    1.0f);

                points[0] = new Vector2(
                    screenPosition1.x,
                    screenPosition1.y + halfHeight
                    );

                points[1] = new Vector2(
                    screenPosition2.x,
                    screenPosition1.y + halfHeight
                    );

                points[2] = new Vector2(
                    screenPosition2.x,
                    screenPosition2.y - halfHeight
                    );

                points[3] = new Vector2(
                    screenPosition1.x,
                    screenPosition2.y - halfHeight
                    );
            }
            else if (itemsRootControl.direction == UIItemsRootControl.Direction.Vertical) {
                float halfWidth = itemsRootControl.Size.x * 0.5f / _screenSize.x * ScreenResolution.HeightScale;

                Vector3 screenPosition1 = _uiCamera.WorldToScreenPoint(itemsRootControl.boundary1.position);
                screenPosition1 = new Vector3(
                    screenPosition1.x / _screenSize.x,
                    screenPosition1.y / _screenSize.y,
                    1.0f);
                Vector3 screenPosition2 = _uiCamera.WorldToScreenPoint(itemsRootControl.boundary2.position);
                screenPosition2 = new Vector3(
                    screenPosition2.x / _screenSize.x,
                    screenPosition2.y / _screenSize.y,
                    1.0f);

                points[0] = new Vector2(
                    screenPosition1.x - halfWidth,
                    screenPosition1.y
                    );

                points[1] = new Vector2(
                    screenPosition1.x + halfWidth,
                    screenPosition1.y
                    );

                points[2] = new Vector2(
                    screenPosition2.x + halfWidth,
                    screenPosition2.y
                    );

                points[3] = new Vector2(
                    screenPosition2.x - halfWidth,
                    screenPosition2.y
                    );
            }

            // LoadOrtho maps 0–1 onto the screen to match the normalized points. Each edge is
            // drawn as its own quad, padded by the half line width on both axes, so the corners
            // overlap and the outline has no gaps.
            GL.PushMatrix();
            this.glMaterial.SetPass(0);
            GL.LoadOrtho();

            GL.Color(lineColor);

            GL.Begin(GL.QUADS);
            GL.Vertex(points[0] + new Vector2(-_pixelWidth, _pixelHeight));
            GL.Vertex(points[1] + new Vector2(_pixelWidth, _pixelHeight));
            GL.Vertex(points[1] + new Vector2(_pixelWidth, -_pixelHeight));
            GL.Vertex(points[0] + new Vector2(-_pixelWidth, -_pixelHeight));
            GL.End();

            GL.Begin(GL.QUADS);
            GL.Vertex(points[1] + new Vector2(_pixelWidth, _pixelHeight));
            GL.Vertex(points[2] + new Vector2(_pixelWidth, -_pixelHeight));
            GL.Vertex(points[2] + new Vector2(-_pixelWidth, -_pixelHeight));
            GL.Vertex(points[1] + new Vector2(-_pixelWidth, _pixelHeight));
            GL.End();

            GL.Begin(GL.QUADS);
            GL.Vertex(points[2] + new Vector2(_pixelWidth, -_pixelHeight));
            GL.Vertex(points[3] + new Vector2(-_pixelWidth, -_pixelHeight));
            GL.Vertex(points[3] + new Vector2(-_pixelWidth, _pixelHeight));
            GL.Vertex(points[2] + new Vector2(_pixelWidth, _pixelHeight));
            GL.End();

            GL.Begin(GL.QUADS);
            GL.Vertex(points[3] + new Vector2(-_pixelWidth, -_pixelHeight));
            GL.Vertex(points[0] + new Vector2(-_pixelWidth, _pixelHeight));
            GL.Vertex(points[0] + new Vector2(_pixelWidth, _pixelHeight));
            GL.Vertex(points[3] + new Vector2(_pixelWidth, -_pixelHeight));
            GL.End();

            GL.PopMatrix();
        }
    }
}
