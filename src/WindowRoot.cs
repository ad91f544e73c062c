/*
 * Parent of windows on a UI panel that keeps their draw order. Windows register in Awake and again
 * on every select, which moves them to the end of the list. Refresh gives each window a z of its
 * list index times zStep and then sorts the list by name. Start centers the root at play time and
 * refreshes once, and setting refreshNow reruns Refresh on the next Update.
 */
using UnityEngine;
using System.Collections.Generic;


[RequireComponent(typeof(UIPanel))]
[ExecuteInEditMode]
public class WindowRoot : MonoBehaviour
{
    /// <summary>
    /// FullScreen Clip Mode.
    /// </summary>
    public bool fullScreenClipMode = true;

    public bool refreshNow;

    /// <summary>
    /// Z Order가 어긋나지 않도록 cache position값을 갖고 있는 변수입니다.
    /// Editor모드 에서 캐싱된 위치로 복구하는 용도로 사용.
    /// </summary>    
    [SerializeField]
    public Vector3 cachePosition;

    protected List<Window> _windowList = new List<Window>();

    /// <summary>
    /// Z step of a subsequently added panel.
    /// </summary>
    public float zStep = -10f;

    [SerializeField] 
    protected UIPanel _panel;

    protected Window _selectedWindow;

    public UIPanel Panel
    {
        get
        {
            if (_panel == null)
            {
                _panel = GetComponent<UIPanel>();
            }
            return _panel;
        }
    }

    public Window SelectedWindow
    {
        get { return _selectedWindow; }
    }

    protected void Awake()
    {
    }

    protected void Start()
    {
        if (Application.isPlaying)
        {
            _SetCenterPosition(0, 0);            
        }

        Refresh();
    }

    protected void Update()
    {
        if (refreshNow)
        {
            refreshNow = false;

            Refresh();
        }
    }

    void _FullScreenClipMode()
    {
        if (fullScreenClipMode)
        {
            // The clip rectangle is centered on the panel origin and covers the full scene size.
            Panel.clipRange = new Vector4(0, 0, ScreenResolution.SceneSize.x, ScreenResolution.SceneSize.y);
        }
    }

    public void Refresh()
    {
        for (int i = 0; i < _windowList.Count; i++)
        {
            Transform t = _windowList[i].transform;            
            // With zStep -10, three windows get z values of 0, -10 and -20, so the last one
            // registered, which is the selected window, gets the lowest z.
            t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y, i * zStep);
        }

        // The sort runs after the positions are set, so it changes only the order the next
        // Register and Refresh start from.
        _windowList.Sort((Window w1, Window w2)
            => w1.name.CompareTo(w2.name));
    }

    public void Register(Window window)
    {
        // Removing first keeps each window in the list once and moves a reselected window to the
        // end.
        if (_windowList.Contains(window))
        {
            _windowList.Remove(window);
        }

        _windowList.Add(window);
    }    

    public void OnSelect(Window window)
    {
        Register(window);

        Refresh();

        // The selection is recorded only after the z order has been redone.
        _selectedWindow = window;
    }    

    void _SetCenterPosition(float x, float y)
    {
        transform.localPosition = new Vector3(x, y, transform.localPosition.z);
    }
}
