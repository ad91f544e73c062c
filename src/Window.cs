/*
 * Base for UI windows that open and close their child controls, keep their draw order through a
 * parent WindowRoot, and track which OK and Cancel buttons are current. Awake wires the button
 * clicks to OK and Cancel and registers the window with its root. Open activates inactive
 * children, opens nested tabbed windows, item roots and control groups, raises onOpen, pushes this
 * window's buttons onto shared stacks, selects the window and opens linked windows. Close hides
 * active children, raises onClose only when the window was open, and then closes linked windows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

[ExecuteInEditMode]
public class Window : MonoBehaviour
{
    public bool fullScreen;
    public UISprite background;
    public UILabel titleText;

    public UICommonButton okButton;
    public UICommonButton cancelButton;

    /// <summary>
    /// OK나 Cancel 버튼이 눌리기 이전에 Close되는 경우가 있습니다.
    /// 이 경우 버튼은 Close 상태가 되지만 컨트롤러는 그대로 남아있게 되므로
    /// stack에 남은 컨트롤러를 제거해야 합니다.
    /// 이를 위해 컨트롤러를 추가하는 시점과 제거하는 시점을 적절히 지정할 필요가 있음.
    /// </summary>
    static Stack<UICommonButton> _okButtonStack = new Stack<UICommonButton>();

    /// <summary>
    /// Both stacks are static and shared by every window, with the most recently opened window's
    /// button on top.
    /// </summary>
    static Stack<UICommonButton> _cancelButtonStack = new Stack<UICommonButton>();

    public UIDragObject2[] uiDragObjects;

    /// <summary>
    /// UIItemsRootControl에서 이벤트 받기 시작/멈춤 합니다.
    /// cancelKey /restoreKey 는 따로 지정하지 않습니다.
    /// </summary>
    public bool cancelListFocuser;

    public Window[] openWithWindows;
    public Window[] closeWithWindows;

    public System.Action onOK;
    public System.Action onCancel;
    public System.Action onOpen;
    public System.Action onOpenAndDelay;
    public System.Action onClose;

    /// <summary>
    /// Filled on first access through Root.
    /// </summary>
    WindowRoot _root;
    [SerializeField]
    bool _isOpened;

    [HideInInspector, SerializeField]
    bool _prevIsOpened;

    public bool IsOpened
    {
        get { return _isOpened; }
    }

    public bool IsFocused
    {
        // The focused window is static, so only one window across all roots counts as focused.
        get { return _FocusedWindow == this; }
    }
    
    protected static Window _FocusedWindow
    {
        get;
        set;
    }
    
    public static UICommonButton FocusedOkButton
    {
        get
        {
            // Reading the property pops the top button, so each read consumes it; a second read
            // returns the button below it, or null.
            if (_okButtonStack.Count > 0)
            {
                return _okButtonStack.Pop();
            }
            return null;
        }
        // If the button is already in the stack, it is taken out before the push. Reopening a
        // window therefore does not stack its button twice, nor drop another window's button.
        protected set
        {
            if (_okButtonStack.Contains(value))
            {
                // Where enumerates from the top down, and the Stack constructor pushes in that
                // order, so Reverse keeps the old order. For example, A, B, C from the top with B
                // removed gives A, C, reversed to C, A, and pushing those leaves A on top again.
                _okButtonStack = new Stack<UICommonButton>(_okButtonStack.Where(b => b != value).Reverse());
            }
            _okButtonStack.Push(value);
        }
    }

    public static UICommonButton FocusedCancelButton
    {
        get
        {
            if (_cancelButtonStack.Count > 0)
            {
                return _cancelButtonStack.Pop();
            }
            return null;
        }
        protected set
        {
            if(_cancelButtonStack.Contains(value))
            {
                // Rebuilds the stack the same way as the OK stack, then puts this cancel button on
                // top.
                _cancelButtonStack = new Stack<UICommonButton>(_cancelButtonStack.Where(b => b != value).Reverse());
            }

            _cancelButtonStack.Push(value);
        }
    }

    public WindowRoot Root
    {
        get
        {
            if (_root == null)
            {
                // Only the direct parent is checked; a parent without WindowRoot leaves the value
                // null with no warning, and the lookup is retried on each access.
                if (transform.parent == null)
                {
                    Debug.LogWarning(" Parent is null");
                }
                else
                {
                    _root = transform.parent.GetComponent<WindowRoot>();
                }
            }
            return _root;
        }
    }    

    protected virtual void Awake()
    {
        if (okButton != null)
        {
            okButton.onClick += OK;
        }

        if (cancelButton != null)
        {
            cancelButton.onClick += Cancel;
        }

        // Without a root, the window is never registered and its drag objects keep their own
        // restrict panel.
        if (Root != null)
        {
            Root.Register(this);

            if (uiDragObjects != null)
            {
                foreach(var d in uiDragObjects)
                {
                    // Dragging is confined to the root's panel.
                    d.restrictPanel = Root.Panel;
                }
            }
        }
    }

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
    }

    public void Select()
    {
        if (Root != null)
        {
            // The root moves this window to the end of its list and redoes the z order, so this
            // window is drawn in front.
            Root.OnSelect(this);
        }

        _FocusedWindow = this;
    }

    protected virtual void OK()
    {
        Debug.Log("OK");

        if (onOK != null)
        {
            onOK();
        }

        // The callback runs before Close, so it still sees the window as open.
        Close();
    }

    protected virtual void Cancel()
    {
        Debug.Log("Cancel");

        if (onCancel != null)
        {
            onCancel();
        }

        Close();
    }

    public void OpenAtCenter()
    {
        OpenAt(Vector2.zero);
    }

    public virtual void OpenAt(Vector2 screenPosition)
    {
        // Assigning a Vector2 sets z to 0; the z order is restored when Open calls Select, which
        // refreshes the root.
        transform.localPosition = screenPosition;

        Open();
    }

    public virtual void Open()
    {
        _isOpened = true;

        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);

            // Only inactive children are changed; children that are already active, including
            // nested windows, are not reopened.
            if (!child.gameObject.activeSelf)
            {
                child.gameObject.SetActive(true);

                Window window = child.GetComponent<Window>();

                if (window != null)
                {                    
                    UITabButtonGroup tabButtonGroup = child.GetComponent<UITabButtonGroup>();

                    // A nested window is opened only when it also has a tab group; any other
                    // nested window is only activated.
                    if(tabButtonGroup != null)
                    {
                        window.Open();                        
                        tabButtonGroup.Refresh();
                    }
                }
                else
                {
                    UIItemsRootControl itemsRootController = child.GetComponent<UIItemsRootControl>();

                    if (itemsRootController != null)
                    {
                        itemsRootController.Open();                        
                    }
                    else
                    {
                        UIControlGroup subControlObjectGroup = child.GetComponent<UIControlGroup>();

                        if(subControlObjectGroup != null)
                        {
                            subControlObjectGroup.Open();
                        }
                    }
                }
            }
        }

        if (onOpen != null)
        {
            onOpen();            
        }

        if (cancelButton != null)
        {            
            // Pushing here puts this window's buttons above those of earlier windows, so they are
            // the first ones popped.
            FocusedCancelButton = cancelButton;
        }
        
        if(okButton != null)
        {            
            FocusedOkButton = okButton;
        }

        Select();
        
        // 비활성화 상태에서 호출을 하면 nullException이 발생하므로 활성화되엇을 경우에만 호출
        if(gameObject.activeInHierarchy)
            StartCoroutine(_DelayAndForceUpdate());

        // Each linked window selects itself as it opens, so the last entry in openWithWindows ends
        // up focused.
        foreach(var w in openWithWindows)
        {
            w.Open();
        }

        if(cancelListFocuser)
        {
            // This static flag pauses focus events for the item roots while the window is open;
            // Close clears it.
            UIItemsRootControl.focuserStop = true;
        }
    }

    public virtual void Close()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);

            if (child.gameObject.activeSelf)
            {
                if(child.GetComponent<UIItemsRootControl>() == null)
                {
                    // Each active child gets Close before it is hidden; children without a Close
                    // method are ignored.
                    child.SendMessage("Close", SendMessageOptions.DontRequireReceiver);
                    child.gameObject.SetActive(false);
                }
                else
                {
                    child.SendMessage("Close", SendMessageOptions.DontRequireReceiver);
                    child.gameObject.SetActive(false);
                }
            }
        }

        // onClose fires only on a change from open to closed, so closing a window that is already
        // closed raises nothing.
        if (IsOpened)
        {
            if (onClose != null)
            {
                onClose();
            }
        }

        // The flag is cleared after onClose, so onClose still sees this window as open, and
        // before the linked windows, so two windows that list each other close each other once.
        _isOpened = false;

        foreach(var w in closeWithWindows)
        {
            if (w.IsOpened)
            {
                w.Close();
            }
        }

        if(cancelListFocuser)
        {
            UIItemsRootControl.focuserStop = false;
        }
    }

    IEnumerator _DelayAndForceUpdate()
    {
        // onOpenAndDelay runs about 0.1 seconds after Open, after the checkbox colors are forced,
        // and only if the window was active in the hierarchy when it opened.
        yield return new WaitForSeconds(0.1f);

        var checkboxList = GetComponentsInChildren<UICheckbox>();

        foreach (var checkbox in checkboxList)
        {
            checkbox.ForceUpdateColor();
        }
        
        if (onOpenAndDelay != null)
        {
            onOpenAndDelay();
        }
    }

    public static Window FindWindow(Transform target)
    {
        // Looks at the target and then each parent in turn, returning the first Window found, or
        // null after the top of the hierarchy.
        Window toret = target.GetComponent<Window>();

        if (toret == null && target.parent != null)
        {
            toret = FindWindow(target.parent);
        }

        return toret;
    }

    public void Refresh()
    {
        // Outside the editor this returns at once and does nothing.
        if (!Application.isEditor)
        {
            return;
        }

        if (fullScreen && background != null)
        {
            // The background is stretched to the scene size; a 1280 by 720 scene gives a scale of
            // (1280, 720, 1).
            background.transform.localScale
                = new Vector3(ScreenResolution.SceneSize.x, ScreenResolution.SceneSize.y, 1);
        }
    }
}
