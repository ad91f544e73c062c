/*
 * Turns raw mouse and touch input into drag, click, wheel, move and zoom callbacks for subclasses,
 * and draws the selection rectangle. Each update, OnUpdateUI calls OnLateUpdate, which reads the
 * mouse in GUI coordinates, starts a drag on button down, grows _dragRect while the left button is
 * held and ends the drag on release. OnGUI paints the rectangle while a drag is active.
 * WindowsOpenCheck gates input on the shared dialogs and the _toCheckOpen list, and the ProgressUI
 * coroutines keep the progress window open until ProgressDone or a timeout.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


using SystemWindows = System.Windows.Forms.Control;

public class GUIMainMiddle : GUIMainBase
{
    public UIConfirmWindow messageWindow;
    protected bool _onCancel;
    protected bool _mouseDrag;
    protected bool _drawDragArea;
    protected bool _FileIO;
    protected Vector2 _screenPos;
    protected Vector2 _dragStartPos;
    protected Texture2D _dragTexture;
    protected Rect _dragRect;

	[SerializeField]
	protected Window[] _toCheckOpen;

    protected override void OnAwakeData()
    {
        base.OnAwakeData();
        // A 1x1 translucent green texture, stretched by GUI.DrawTexture over _dragRect, fills the
        // drag area.
        _dragTexture = new Texture2D(1, 1);
        _dragTexture.SetPixel(0, 0, new Color(0.0f, 1.0f, 0.0f, 0.4f));
        _dragTexture.Apply();
    }

    protected override void OnAwakeEvent()
    {
        base.OnAwakeData();
    }

    protected override void OnLoadUI() { }
    protected override void OnStartUI() { base.OnStartUI(); }
    protected override void OnUpdateUI() { base.OnUpdateUI(); OnLateUpdate(); }
    protected override void OnGUI()
    {
        base.OnGUI();
        OnDraw();
        if (_drawDragArea && _mouseDrag)
        {
            GUI.DrawTexture(_dragRect, _dragTexture);
        }

        MessageBox.OnGUI();
    }


    protected virtual void OnCreated() { }
    protected virtual void OnInitialized() { }
    protected virtual void OnQuiting() { }
    protected virtual void OnDraw() { }
    protected virtual void OnMouseUp() { }
    protected virtual void OnMouseDown() { }
    protected virtual void OnMouseMove() { }
    protected virtual void OnMouseDrag() { }
    protected virtual void OnMouseWheel() { }
    protected virtual void OnMouseUpAsButton() { }
    protected virtual void OnTouchZoom() { }

    protected bool isProgress = true;
    protected bool _mouseInput = true;

    /// <summary>
    /// Keeps the progress window open, checking once per frame, until ProgressDone clears
    /// isProgress. An empty or null title becomes "Loading UI...".
    /// </summary>
    protected virtual IEnumerator ProgressUI(string title)
    {
        isProgress = true;
        if (string.IsNullOrEmpty(title))
        {
            title = "Loading UI...";
        }
        progressWindow.titleText.text = title;
        progressWindow.Open();
        while (isProgress) { yield return null; }
        progressWindow.Close();
    }
    /// <summary>
    /// Shows the progress window for a fixed number of seconds, regardless of isProgress.
    /// </summary>
    protected virtual IEnumerator ProgressUI(float _time)
    {
        progressWindow.titleText.text = "Loading UI...";
        progressWindow.Open();
        yield return new WaitForSeconds(_time);
        progressWindow.Close();
    }
    protected void ProgressDone()
    {
        isProgress = false;
    }

    protected virtual void OnLateUpdate()
    {
        // Input.mousePosition counts y from the bottom and GUI counts it from the top, so y is
        // flipped: on a 1080 pixel screen, a mouse y of 100 becomes 980.
        _screenPos = Input.mousePosition;
        _screenPos.y = Screen.height - _screenPos.y;
        // While any modal or listed window is open, mouse handling stops, except the release that
        // ends a drag.
        if (!WindowsOpenCheck() || _mouseDrag && (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1)))
        {
            if (_mouseDrag)
            {
                if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
                {
                    _mouseDrag = false;
                    OnMouseUp();
                    // A release at exactly the start position also counts as a button-style click;
                    // a movement of one pixel makes it a drag only.
                    if (Mathf.Abs(_dragStartPos.x - _screenPos.x) == 0f && Mathf.Abs(_dragStartPos.y - _screenPos.y) == 0f)
                    {
                        OnMouseUpAsButton();
                    }

                    _dragRect.width = 0.0f;
                    _dragRect.height = 0.0f;
                }
                else
                {
                    if (Input.GetMouseButton(0))
                    {
                        // The rectangle is normalised so that dragging up or left still gives a
                        // positive width and height. A drag from (200,300) to (150,100) gives x
                        // 150, y 100, width 50 and height 200.
                        _dragRect.x = Mathf.Min(_dragStartPos.x, _screenPos.x);
                        _dragRect.y = Mathf.Min(_dragStartPos.y, _screenPos.y);
                        _dragRect.width = Mathf.Abs(_dragStartPos.x - _screenPos.x);
                        _dragRect.height = Mathf.Abs(_dragStartPos.y - _screenPos.y);
                    }
                    OnMouseDrag();
                }
            }
            else if (_mouseInput)
            {
                // Two or more touches take precedence over mouse buttons, the wheel and plain
                // movement.
                if (Input.touchCount >= 2)
                {
                    OnTouchZoom();
                }
                else if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
                {
                    _mouseDrag = true;
                    OnMouseDown();
                    _dragStartPos = _screenPos;
                    if (Input.GetMouseButton(0))
                    {
                        _dragRect.x = _dragStartPos.x;
                        _dragRect.y = _dragStartPos.y;
                        _dragRect.width = 0.0f;
                        _dragRect.height = 0.0f;
                    }
                }
                else if (Input.GetAxis("Mouse ScrollWheel") != 0f)
                {
                    OnMouseWheel();
                }
                else
                {
                    OnMouseMove();
                }
            }
        }
    }


    /// <summary>
    /// Returns true if any of the four shared dialogs or any window in _toCheckOpen is open.
    /// _toCheckOpen is iterated without a null check, so the array and its entries must be
    /// assigned.
    /// </summary>
    protected bool WindowsOpenCheck()
    {
        bool anyOpen = false;

        if (dimWindow != null) anyOpen |= dimWindow.IsOpened;
        if (confirmWindow != null) anyOpen |= confirmWindow.IsOpened;
        if (promptWindow != null) anyOpen |= promptWindow.IsOpened;
        if (progressWindow != null) anyOpen |= progressWindow.IsOpened;

        foreach (Window window in _toCheckOpen)
        {
            anyOpen |= window.IsOpened;
        }

        return anyOpen;
    }
}
