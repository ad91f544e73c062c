/*
 * Keeps a name-sorted list of the 3D viewports among its direct children and lets only one of
 * their windows stay open at a time. Refresh rebuilds the list, wires each window's open and close
 * callbacks, and opens the main viewport by index. Opening any viewport closes the others and
 * refits its cameras. Setting refreshNow rebuilds once on the next update.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class ViewPortRoot : SingletonBase<ViewPortRoot>
{
    public bool refreshNow = false;
    public int mainViewPortIndex = 0;

    public List<UI3DViewPort> _viewPorts;
    private List<UI3DViewPort> _openedViewPort = new List<UI3DViewPort>();
    public UI3DViewPort OpenedViewPort
    {
        get
        {
            // Returns the first viewport in the opened list, or null when none is open.
            return _openedViewPort.Count > 0 ? _openedViewPort[0] : null;
        }
    }

    protected override void OnAwake()
    {
        base.OnAwake();
        Refresh();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        if (refreshNow)
        {
            refreshNow = false;
            Refresh();
        }
    }

    void LateUpdate()
    {
    }

    public void CloseAllBut(UI3DViewPort viewPort)
    {
        foreach (UI3DViewPort vp in _viewPorts)
        {
            if (viewPort == vp)
            {
                continue;
            }
            if (!vp.window.IsOpened)
            {
                continue;
            }
            vp.window.Close();
        }
    }

    public void Refresh()
    {
        _viewPorts = new List<UI3DViewPort>();
        for (int i = 0; i < transform.childCount; i++)
        {
            UI3DViewPort vp = transform.GetChild(i).GetComponent<UI3DViewPort>();
            if (vp != null)
            {
                _viewPorts.Add(vp);
                vp.viewPortRoot = this;
            }
        }
        // Sorting by object name gives mainViewPortIndex a stable order; children named "B" and
        // "A" map to indices 1 and 0, whatever their order in the hierarchy.
        _viewPorts.Sort(delegate(UI3DViewPort vp1, UI3DViewPort vp2) { return vp1.name.CompareTo(vp2.name); });
        for (int i = 0; i < _viewPorts.Count; i++)
        {
            UI3DViewPort vp = _viewPorts[i];
            // Callbacks are cleared before new ones are added, so repeated Refresh calls do not
            // stack handlers. Each closure captures its own iteration's vp.
            vp.window.onOpen = null;
            vp.window.onOpen += delegate() {
                CloseAllBut(vp);
                vp.Reset();
                if (!_openedViewPort.Contains(vp))
                {
                    _openedViewPort.Add(vp);
                }
            };
            vp.window.onClose = null;
            vp.window.onClose += delegate() {
                if (_openedViewPort.Contains(vp))
                {
                    _openedViewPort.Remove(vp);
                }
            };
        }
        OpenMain3D();
    }

    public void OpenMain3D()
    {
        // A negative index opens no viewport.
        if (mainViewPortIndex < 0)
        {
            return;
        }
        _viewPorts[mainViewPortIndex].window.Open();
    }
}
