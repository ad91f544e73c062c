/*
 * Holds the design resolution and converts between it and the real window. HeightScale is the
 * window height divided by the design height, and LastTouchPosition maps the last touch into scene
 * units centred on the screen. Each update compares the window size with the size last seen and
 * calls onScreenResize on a change. That includes the first update, because the stored size starts
 * at zero. The handler added at awake enforces a minimum width and resets every viewport.
 */
using UnityEngine;


public class ScreenResolution : SingletonBase<ScreenResolution> {
    public static Vector2 SceneSize
    {
        get
        {
            return Instance._resolutionSize;
        }
    }
    public static Vector2 ScreenSize
    {
        get
        {
            return new Vector2(Screen.width, Screen.height);
        }
    }
    public static Vector2 LastTouchPosition
    {
        get
        {
            // Moves the origin to the screen centre and divides by HeightScale. For example,
            // window 1600x1200 with scene height 768 gives a scale of 1.5625, a touch at (800,600)
            // maps to (0,0), and a touch at (956,600) maps to (99.84,0).
            return (UICamera.lastTouchPosition - ScreenSize * 0.5f) / HeightScale;
        }
    }
    public UIRoot rootUI;
    public UICamera cameraUI;
    [SerializeField]
    private Vector2 _resolutionSize = new Vector2(1024, 768);
    public static float SceneRatio
    {
        get
        {
            // Falls back to a ratio of 1 and logs an error when the design height is not positive.
            if (SceneSize.y > 0) {
                return SceneSize.x / SceneSize.y;
            }
            else {
                Debug.LogError("Resolution Size가 제대로 지정되지 않았습니다. " + SceneSize);
                return 1.0f;
            }
        }
    }
    public static float HeightScale
    {
        get
        {
            return ScreenSize.y / SceneSize.y;
        }
    }


    private float _minimumRatio;

    public bool fpsView = true;
    private Rect _framePerSecondRect = new Rect(0, 0, 100, 30);
    private float _framePerSeconds = 0;


    protected override void OnAwake()
    {
        base.OnAwake();

        // Design aspect ratio, for example 1024/768 ≈ 1.333; the resize handler below uses it as
        // the minimum width-to-height ratio.
        _minimumRatio = _resolutionSize.x / _resolutionSize.y;
        onScreenResize += () =>
        {
            // The minimum width for the current height. For example, at height 900 it is 1200, so
            // a window narrower than 1200 is widened to 1200x900.
            int minWidth = Mathf.RoundToInt(Screen.height * _minimumRatio);
            if (Screen.width < minWidth) {
                Debug.Log("Resize Screen true");
                Screen.SetResolution(minWidth, Screen.height, Screen.fullScreen);
            }
            else {
                Debug.Log("Resize Screen false");
            }

            foreach (var viewPort in ViewPortRoot.Instance._viewPorts) {
                viewPort.Reset();
            }
        };

    }

    int lastScreenWidth;
    int lastScreenHeight;
    public System.Action onScreenResize;

    protected override void OnUpdate()
    {
        base.OnUpdate();

        if (fpsView) {
            // Taken from this frame's delta alone, so the label shows an instantaneous, unsmoothed
            // rate.
            _framePerSeconds = 1.0f / Time.deltaTime;
        }

        if (lastScreenWidth != Screen.width || lastScreenHeight != Screen.height) {
            lastScreenWidth = Screen.width;
            lastScreenHeight = Screen.height;

            if (onScreenResize != null) onScreenResize();

        }
    }

    protected void OnGUI()
    {
        if (fpsView) {
            UnityEngine.GUI.color = Color.red;
            UnityEngine.GUI.Label(_framePerSecondRect, _framePerSeconds.ToString());
        }
    }


}
