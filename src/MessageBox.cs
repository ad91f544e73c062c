/*
 * Shows one static dialog at a time. Show stores the message, buttons and title, centres the
 * window and resets the result, and OnGUI must then be called from a GUI pass each frame to draw
 * it. Pressing a button sets result and closes the box, so callers poll IsShow and result. A
 * second Show replaces the first, and result keeps its value after closing until the next Show.
 */
using UnityEngine;

// 윈도우 2가지
// 1. dialog result type
// 2. message box type
public class MessageBox
{
    public enum Result
    {
        None,
        OK,
        Cancel,
        Yes,
        No
    }

    public enum ResultType
    {
        OK,
        YesNo,
        YesNoCancel
    }

    public enum Type
    {
        Notification,
        Warning,
        Critical
    }

    private static Type _type = Type.Notification;
    private static string _message;
    private static bool _isShow = false;
    private static ResultType _resultType = ResultType.OK;
    private static Result _result = Result.None;

    private static float _titleHeight = 15f;
    private static Vector2 _buttonSize = new Vector2(80f, 25f);

    /// <summary>
    /// Fixed window ID, used for drawing, raising and focusing the window, and checked in
    /// WindowGUIProcess.
    /// </summary>
    private static int _windowID = 3421;
    private static Rect _windowRect;
    private static string _windowTitle;

    public static bool IsShow
    {
        get { return _isShow; }
    }

    public static Result result
    {
        get { return _result; }
    }

    public static void Show(Vector2 size, string message)
    {
        Show(size, message, ResultType.OK, Type.Notification);
    }

    public static void Show(Vector2 size, string message, ResultType resultType)
    {
        Show(size, message, resultType, Type.Notification);
    }

    public static void Show(Vector2 size, string message, Type type)
    {
        Show(size, message, ResultType.OK, type);
    }

    public static void Show(Vector2 size, string message, ResultType resultType, Type type)
    {
        // Centres the window on screen: a 300 by 150 box on a 1920 by 1080 screen starts at (810,
        // 465).
        _windowRect = new Rect((Screen.width - size.x) / 2f, (Screen.height - size.y) / 2f, size.x, size.y);
        _message = message;

        _resultType = resultType;
        _type = type;
        switch (_type)
        {
            case Type.Notification: _windowTitle = "Notification"; break;
            case Type.Warning: _windowTitle = "Warning"; break;
            case Type.Critical: _windowTitle = "Critical"; break;
        }

        _result = Result.None;

        _isShow = true;
    }

    public static void OnGUI()
    {
        if (!_isShow)
        {
            return;
        }

        bool oldEnabled = GUI.enabled;
        // Forces controls enabled so the buttons respond even when the caller has disabled GUI,
        // then restores the caller's setting.
        GUI.enabled = true;

        _windowRect = GUI.Window(_windowID, _windowRect, WindowGUIProcess, _windowTitle);
        GUI.BringWindowToFront(_windowID);
        GUI.FocusWindow(_windowID);

        GUI.enabled = oldEnabled;
    }

    private static void WindowGUIProcess(int id)
    {
        if (id != _windowID) return;

        // The message fills the space below the title down to the button row: a window 150 high
        // leaves a message area 95 high.
        Rect messageRect = new Rect(5f, 5f + _titleHeight, _windowRect.width - 10f, _windowRect.height - (_titleHeight + 15f + _buttonSize.y));
        GUI.Label(messageRect, _message);

        // Buttons are right-aligned. x starts at the window's right edge and moves left one
        // 85-pixel slot, 80 wide plus a 5 gap, per button. For YesNo in a 300-wide window, Yes is
        // at 130 and No at 215, ending 5 pixels short of the edge.
        Rect buttonRect = new Rect(_windowRect.width, _windowRect.height - (5f + _buttonSize.y), _buttonSize.x, _buttonSize.y);
        switch (_resultType)
        {
            case ResultType.OK:
                {
                    buttonRect.x -= (5f + _buttonSize.x);
                    if (GUI.Button(buttonRect, "OK"))
                    {
                        _result = Result.OK;
                    }
                }
                break;

            case ResultType.YesNo:
                {
                    buttonRect.x -= 2 * (5f + _buttonSize.x);
                    if (GUI.Button(buttonRect, "Yes"))
                    {
                        _result = Result.Yes;
                    }

                    buttonRect.x += (5f + _buttonSize.x);
                    if (GUI.Button(buttonRect, "No"))
                    {
                        _result = Result.No;
                    }
                }
                break;

            case ResultType.YesNoCancel:
                {
                    buttonRect.x -= 3 * (5f + _buttonSize.x);
                    if (GUI.Button(buttonRect, "Yes"))
                    {
                        _result = Result.Yes;
                    }

                    buttonRect.x += (5f + _buttonSize.x);
                    if (GUI.Button(buttonRect, "No"))
                    {
                        _result = Result.No;
                    }

                    buttonRect.x += (5f + _buttonSize.x);
                    if (GUI.Button(buttonRect, "Cancel"))
                    {
                        _result = Result.Cancel;
                    }
                }
                break;
        }

        // close message box
        if (_result != Result.None)
        {
            // Any button closes the box, and result keeps its value for the caller to read.
            _isShow = false;
        }
    }
}
