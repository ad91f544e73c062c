/*
 * Manages a scrollable, clipped list of UIItemBase items laid out in a grid along one Direction,
 * with picking, keyboard navigation, drag-and-drop, copy and undo hooks. Item sizes are computed
 * lazily from the background scale and the prefab's BoxCollider. FocusByFloatIndex turns a
 * fractional first-visible index into an itemsRoot offset, a scrollbar value and the set of active
 * items. Wheel, drag and scrollbar input all end in FocusByFloatIndex, and a flag keeps the
 * scrollbar from feeding its own changes back. Picks go through ForcePick or ForceMultiPick, which
 * keep _pickedItems in pick order and raise onPick. Subclasses supply AutoScroll,
 * FindItemByDirectionPosition, _SortByPosition and the data, paste and undo hooks.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Items are placed by ItemID, not by list position: layout, visibility and the scrollbar range all
/// read ItemID, so items must stay sorted by it.
/// </summary>
public abstract class UIItemsRootControl : UIControlBase
{
    public enum Direction
    {
        Horizontal,
        Vertical
    }
    
    /// <summary>
    /// Holding a key repeats its action each time the accumulated hold time passes this many
    /// seconds, which gives about five steps per second.
    /// </summary>
    private const float PressingThresholdTime = 0.2f;
    /// <summary>
    /// These hold timers are static, so every list shares them instead of keeping its own.
    /// </summary>
    private static float upwardPressingTime;
    private static float downwardPressingTime;
    private static float tabPressingTime;
    public static bool focuserStop = false;

    public bool useArrowKey = true;
    /// <summary>
    /// Number of items across the axis that does not scroll. Sizes, layout and index math all
    /// divide or multiply by it, so it must be at least 1.
    /// </summary>
    public int columsCount  = 1;
    public Direction direction = Direction.Vertical;

    /// <summary>
    /// Refresh multiplies the background scale by this to get the panel clip size.
    /// </summary>
    public Vector2 clipScale = Vector2.one;
    /// <summary>
    /// Refresh puts boundary1 at the top edge (Vertical) or left edge (Horizontal) of the
    /// background and boundary2 at the opposite edge. The distance between them sets how many items
    /// fit.
    /// </summary>
    public Transform boundary1;
    public Transform boundary2;
    public UIScrollBar scrollbar;
    public UIPanel panel;
    public Transform itemsRoot;
    /// <summary>
    /// Open reactivates these as well as the direct children.
    /// </summary>
    public Transform[] exceptionItem;
    public GameObject listItemPrefab;

    /// <summary>
    /// When true, dragging moves the picked items (drag-and-drop). When false, dragging scrolls the
    /// list in OnLateUpdate.
    /// </summary>
    public bool useDragdropOrScroll;
    public bool useMultiPicker;
    public bool useCopyPaste;
    /// <summary>
    /// When true, multi-item operations raise onPick once, for the final item, instead of once per
    /// item, and ResetPickedItems raises none.
    /// </summary>
    public bool useLastPickEvent;

    /// <summary>
    /// Explicit Tab and Shift+Tab targets. When they are null, CheckPressTabKey cycles
    /// keyFocusedStack instead.
    /// </summary>
    public UIItemsRootControl next;
    public UIItemsRootControl prev;

    /// <summary>
    /// Kept in pick order. PickedItem is the first entry, and the last entry is the anchor for
    /// Shift ranges and Down-arrow moves.
    /// </summary>
    protected List<UIItemBase> _pickedItems = new List<UIItemBase>();
    /// <summary>
    /// Items lifted by a press in drag-and-drop mode. FocusByFloatIndex keeps them active even when
    /// they are scrolled out of range.
    /// </summary>
    protected List<UIItemBase> _dragItems = new List<UIItemBase>();

    /// <summary>
    /// NaN means the size has not been computed yet. The getters below fill these once and nothing
    /// in this class resets them, so later changes to the background or columsCount are not picked
    /// up.
    /// </summary>
    private float _itemXYRatio = float.NaN;
    private float _itemScale = float.NaN;
    private float _itemWidth = float.NaN;
    private float _itemHeight = float.NaN;
    /// <summary>
    /// Used both as the widget depth increase and as the local z shift for dragged items, so they
    /// draw above the rest.
    /// </summary>
    public int itemZOffset = 5;
    public float scrollSpeed = 1f;
    public float dragThreshold = 0.2f;

    public List<UIItemBase> items;

    protected RealDeltaTime _realDeltaTime;
    /// <summary>
    /// Set when Refresh runs while the object is inactive; OnEnable then runs Refresh again.
    /// </summary>
    protected bool _shouldRefresh;
    /// <summary>
    /// True while _UpdateScrollbar writes to the scrollbar, so _DoScroll ignores the change that
    /// write causes.
    /// </summary>
    protected bool _ignoreScrollCallbacks;
    protected UIItemBase _downItem;
    /// <summary>
    /// Screen position at press time. In scroll-drag mode OnLateUpdate moves it forward each frame,
    /// so each delta covers only the latest movement.
    /// </summary>
    protected Vector2 _downScreenPosition;
    /// <summary>
    /// itemsRoot position at press time. Drag subtracts how far the root has moved since then.
    /// </summary>
    protected Vector3 _downRootPosition;
    protected bool _isDragging;

    /// <summary>
    /// Further reduces _ScrollbarSize, which raises the highest index that can be focused.
    /// </summary>
    public float toleranceCountOffset;
    /// <summary>
    /// _scrollValue holds the latest wheel delta from Scroll. _scrollAmount is the decaying total
    /// that OnLateUpdate consumes.
    /// </summary>
    protected float _scrollValue;
    protected float _scrollAmount;
    /// <summary>
    /// One-shot flag. OnLateUpdate clears it and raises onUpdateFrame, even when the component is
    /// disabled.
    /// </summary>
    public bool isUpdateFrame;

    public System.Action<UIItemBase> onPick;
    public System.Action onScroll;
    public System.Action onDrag;
    public System.Action onDrop;
    public System.Action<int> onFocusByIndex;
    public System.Action onUpdateItems;
    public System.Action onUpdateFrame;
    public System.Action onClear;
    public System.Action<UIItemBase> onDoublePick;

    protected List<DataListItem> _copiedData = new List<DataListItem>();
    [SerializeField]
    private UICommonButton _undoButton;
    [SerializeField]
    private UICommonButton _redoButton;
    private UndoRedoBuffer _undoRedoBuffer = new UndoRedoBuffer();

    protected UIItemsRootControl()
    {
    }

    public abstract void AutoScroll();

    public abstract UIItemBase FindItemByDirectionPosition(float directionPosition);

    /// <summary>
    /// Shared by all lists. Its Current entry is the list with keyboard focus; KeyFocus sets it and
    /// Tab rotates it.
    /// </summary>
    public static DontOverlapStack<UIItemsRootControl> keyFocusedStack = new DontOverlapStack<UIItemsRootControl>();

    // Properties
    public static UIItemsRootControl HoveredRoot
    {
        // Set only by HoverFocus within this class. OnLateUpdate ends a drag once another root
        // becomes hovered.
        get;
        protected set;
    }

    public int ItemCount { get { return items.Count; } }
    /// <summary>
    /// Rounds the fractional slot count up, e.g. 6.2 becomes 7. This is the size of the window of
    /// active items.
    /// </summary>
    public int ToleranceCount { get { return Mathf.CeilToInt(_ToleranceFloatCount); } }
    public bool isScrolling { get; protected set; }
    public bool isGrabbing { get; set; }
    public float downTime { get; set; }

    public UIItemBase PickedItem
    {
        get
        {
            if (PickedItems.Count == 0)
            {
                return null;
            }

            return PickedItems[0];
        }
    }

    public List<UIItemBase> PickedItems
    {
        get { return _pickedItems; }
    }

    protected float _ItemXYRatio
    {
        get
        {
            if (float.IsNaN(_itemXYRatio))
            {
                // Width-to-height ratio of the prefab collider, e.g. a 50×25 collider gives 2.
                _itemXYRatio = ((BoxCollider)listItemPrefab.collider).size.x / ((BoxCollider)listItemPrefab.collider).size.y;
            }
            return _itemXYRatio;
        }
    }

    /// <summary>
    /// Scale that makes the prefab collider fill one cell across the list. Vertical example:
    /// background width 300, columsCount 3 and collider 50×25 give _ItemWidth 100, ratio 2,
    /// _ItemHeight 50 and _ItemScale 100/50 = 2.
    /// </summary>
    protected float _ItemScale
    {
        get
        {
            if (float.IsNaN(_itemScale))
            {
                switch (direction)
                {
                case Direction.Horizontal:
                    _itemScale = _ItemHeight / ((BoxCollider)listItemPrefab.collider).size.y;
                    break;
                case Direction.Vertical:
                    _itemScale = _ItemWidth / ((BoxCollider)listItemPrefab.collider).size.x;
                    break;
                }
            }
            return _itemScale;
        }
    }

    /// <summary>
    /// The cross-axis size comes from the background and the scroll-axis size follows the prefab
    /// ratio. _ItemHeight and _ItemWidth call each other only in opposite Direction cases, so they
    /// never recurse endlessly.
    /// </summary>
    protected float _ItemHeight
    {
        get
        {
            if (float.IsNaN(_itemHeight))
            {
                switch (direction)
                {
                case Direction.Horizontal:
                    _itemHeight = background.transform.localScale.y / columsCount;
                    break;
                case Direction.Vertical:
                    _itemHeight = _ItemWidth / _ItemXYRatio;
                    break;
                }
            }
            return _itemHeight;
        }
    }

    protected float _ItemWidth
    {
        get
        {
            if (float.IsNaN(_itemWidth))
            {
                switch (direction)
                {
                case Direction.Horizontal:
                    _itemWidth = _ItemHeight * _ItemXYRatio;
                    break;
                case Direction.Vertical:
                    _itemWidth = background.transform.localScale.x / columsCount;
                    break;
                }
            }
            return _itemWidth;
        }
    }

    /// <summary>
    /// Number of item slots between the boundaries, plus one extra row. Vertical example:
    /// boundaries at y 150 and -150, gap 50 and 2 columns give 300/50*2 + 2 = 14. A zero gap
    /// returns -1.
    /// </summary>
    protected virtual float _ToleranceFloatCount
    {
        get
        {
            if (_ItemGapsize == 0)	return -1f;

            switch (direction)
            {
            case Direction.Horizontal:
                return (boundary2.localPosition.x - boundary1.localPosition.x) / _ItemGapsize * columsCount + columsCount;
            case Direction.Vertical:
                return (boundary1.localPosition.y - boundary2.localPosition.y) / _ItemGapsize * columsCount + columsCount;
            }
            return -1f;
        }
    }

    /// <summary>
    /// One past the last item's ID, which relies on the sorted order. Returns 1 when the list is
    /// empty.
    /// </summary>
    protected virtual float _ScrollbarMax { get { return (ItemCount == 0) ? 1f : items[ItemCount - 1].ItemID + 1; } }
    /// <summary>
    /// Visible span used for scrollbar math: the slot count minus two rows and the offset, e.g. 14
    /// - 4 - 0 = 10.
    /// </summary>
    protected float _ScrollbarSize { get { return ToleranceCount - columsCount * 2 - toleranceCountOffset ; } }
    protected float _FocusedFloatIndex { get; set; }
    protected int _FocusedIndex { get { return Mathf.FloorToInt(_FocusedFloatIndex); } }

    /// <summary>
    /// The boundary centers are shifted back by half an item on each axis. FocusByFloatIndex uses
    /// them to align the list with the middle of the boundaries.
    /// </summary>
    protected float _XPositionOffset { get { return _ItemWidth * -0.5f; } }
    protected float _YPositionOffset { get { return _ItemHeight * -0.5f; } }
    protected float _BoundaryCenterX { get { return (boundary1.localPosition.x + boundary2.localPosition.x) * 0.5f + _XPositionOffset; } }
    protected float _BoundaryCenterY { get { return (boundary1.localPosition.y + boundary2.localPosition.y) * 0.5f + _YPositionOffset; } }
    /// <summary>
    /// Distance between consecutive rows along the scroll axis, i.e. the item size times the
    /// itemsRoot zoom.
    /// </summary>
    protected float _ItemGapsize
    {
        get
        {
            switch (direction)
            {
            case Direction.Horizontal:
                return _ItemWidth * _ZoomScale;
            case Direction.Vertical:
                return _ItemHeight * _ZoomScale;
            }
            return -1f;
        }
    }

    /// <summary>
    /// itemsRoot scale along the scroll axis. The setter refocuses at the current index because
    /// both the gap and the root offset depend on this scale.
    /// </summary>
    protected virtual float _ZoomScale
    {
        get
        {
            switch (direction)
            {
            case Direction.Horizontal:
                return itemsRoot.localScale.x;
            case Direction.Vertical:
                return itemsRoot.localScale.y;
            }
            return -1f;
        }
        set
        {
            switch (direction)
            {
            case Direction.Horizontal:
                itemsRoot.localScale = new Vector3(value, itemsRoot.localScale.y, itemsRoot.localScale.z);
                break;
            case Direction.Vertical:
                itemsRoot.localScale = new Vector3(itemsRoot.localScale.x, value, itemsRoot.localScale.z);
                break;
            }

            FocusByFloatIndex(_FocusedFloatIndex);
        }
    }

    protected UIItemBase _DownItem
    {
        get { return _downItem; }
        set { _downItem = value; }
    }

    // Methods
    protected override void OnAwake()
    {
        // The handlers are assigned with =, which replaces any handler already set on the buttons.
        if (_undoButton != null)
        {
            _undoButton.onClick = OnUndo;
        }
        if (_redoButton != null)
        {
            _redoButton.onClick = OnRedo;
        }


        // Reuses an existing RealDeltaTime component and adds one only if none is present.
        // OnLateUpdate relies on it for frame time while scrolling.
        _realDeltaTime = this.GetComponent<RealDeltaTime>();
        if (_realDeltaTime == null)
        {
            _realDeltaTime = this.gameObject.AddComponent<RealDeltaTime>();
        }

        // Refresh builds layout from scene objects, so it runs only in play mode.
        if (Application.isPlaying)
        {
            Refresh();
        }
    }

    protected override void OnStart ()
    {
        if (scrollbar != null)
        {
            _RefreshScrollbar();

            // Clearing onChange before adding leaves _DoScroll as its only handler.
            scrollbar.onChange = null;
            scrollbar.onChange += _DoScroll;
        }
    }

    protected override void OnRefresh()
    {
        Debug.Log("OnRefresh : " + this.name);
        _InitializeDataList();
        base.OnRefresh();
    }

    /// <summary>
    /// Moves the selection one enabled item up or down (left or right when Horizontal) on a key
    /// press, or repeatedly while the key is held. Does nothing when nothing is picked.
    /// </summary>
    public void CheckPressArrowKey ()
    {
        bool upArrow, downArrow;

        switch ( direction )
        {
        case Direction.Horizontal:

            upArrow = Input.GetKeyDown ( KeyCode.LeftArrow );
            downArrow = Input.GetKeyDown ( KeyCode.RightArrow );

            // Hold time builds up only while the key is down.
            if ( Input.GetKey ( KeyCode.LeftArrow ) ) upwardPressingTime += Time.deltaTime;
            if ( Input.GetKey ( KeyCode.RightArrow ) ) downwardPressingTime += Time.deltaTime;

            break;

        case Direction.Vertical:
            upArrow = Input.GetKeyDown ( KeyCode.UpArrow );
            downArrow = Input.GetKeyDown ( KeyCode.DownArrow );

            if ( Input.GetKey ( KeyCode.UpArrow ) ) upwardPressingTime += Time.deltaTime;
            if ( Input.GetKey ( KeyCode.DownArrow ) ) downwardPressingTime += Time.deltaTime;

            break;

        default:
            upArrow = false;
            downArrow = false;
            break;
        }

        // A fresh press, or a hold longer than the threshold, moves once. Resetting the timer
        // makes a held key repeat every 0.2 s.
        if ( upArrow || upwardPressingTime > PressingThresholdTime )
        {
            upwardPressingTime = 0f;
            if ( PickedItems.Count > 0 )
            {
                // The state is read before the selection is cleared, so the new pick keeps the
                // same Selected1 or Selected2 kind.
                SelectedState state = PickedItem.SelectedState;
                // Starts one before the first picked item and steps back over disabled items. If
                // it runs past the start, it falls back to the current item's index.
                int nextIndex = GetBoundIndex ( PickedItem.ItemIndex - 1 );
                while ( items[nextIndex].IsEnabled == false )
                {
                    nextIndex --;

                    if ( nextIndex < 0 )
                    {
                        nextIndex = PickedItem.ItemIndex;
                        break;
                    }
                }
                ResetPickedItems ();
                Pick ( nextIndex, state );
                AutoScroll ();
            }
        }
        if ( downArrow || downwardPressingTime > PressingThresholdTime )
        {
            downwardPressingTime = 0f;
            if ( PickedItems.Count > 0 )
            {
                SelectedState state = PickedItem.SelectedState;
                // Starts after the last picked item, so a multi-selection collapses to the item
                // after its end. Running past the end falls back to the first picked item.
                int nextIndex = GetBoundIndex ( PickedItems[PickedItems.Count - 1].ItemIndex + 1 );
                while ( items[nextIndex].IsEnabled == false )
                {
                    nextIndex ++;

                    if ( nextIndex >= items.Count )
                    {
                        nextIndex = PickedItem.ItemIndex;
                        break;
                    }
                }
                ResetPickedItems ();
                Pick ( nextIndex, state );
                AutoScroll ();
            }
        }
    }

    /// <summary>
    /// Moves keyboard focus to another list on Tab, going backward with Shift. A held Tab repeats
    /// like the arrow keys.
    /// </summary>
    public void CheckPressTabKey ()
    {
        bool tabKey = false;
        var stack = keyFocusedStack;
        tabKey = Input.GetKeyDown ( KeyCode.Tab );

        if ( Input.GetKey ( KeyCode.Tab ) ) tabPressingTime += Time.deltaTime;

        if ( tabKey || tabPressingTime > PressingThresholdTime )
        {
            tabPressingTime = 0;

            if ( !GUIMainBase.IsPressShift )
            {
                // An explicit next target takes focus after the current root is passed to
                // MoveLast. Without one, the shared stack advances by itself.
                if ( next != null )
                {
                    stack.MoveLast ( stack.Current );
                    stack.Current = next;
                }
                else
                {
                    stack.Next ();
                }
            }
            else
            {
                if ( prev != null )
                {
                    stack.MoveFirst ( stack.Current );
                    stack.Current = prev;
                }
                else
                {
                    stack.Prev ();
                }
            }
            // If the newly focused root has nothing picked, its first item is picked with
            // changeCursor set, so keyboard navigation has a starting point.
            UIItemsRootControl focusedRoot = GUIMainBase.FindCurrentItemsRoot ();
            if ( focusedRoot.PickedItems.Count == 0 )
            {
                focusedRoot.ResetPickedItems ();
                focusedRoot.Pick ( 0, SelectedState.Selected1, true );
            }
        }
    }

    protected override void OnUpdate ()
    {
    }

    protected override void OnLateUpdate()
    {
        // Checked before the enabled test, so onUpdateFrame fires even on a disabled list.
        if ( isUpdateFrame )
        {
            isUpdateFrame = false;
            if ( onUpdateFrame != null ) onUpdateFrame ();
        }

        if ( base.enabled == false ) return;

        if ( _isDragging )
        {
            // A drag ends when another root becomes hovered or when neither mouse button is held.
            if ( HoveredRoot != this || ( Input.GetMouseButton ( 0 ) == false && Input.GetMouseButton ( 1 ) == false ) )
            {
                _isDragging = false;
            }
        }
        if ( !useDragdropOrScroll && _isDragging )
        {
            float deltaMouse = 0f;
            switch ( direction )
            {
            case Direction.Horizontal:
                // Signs are chosen so that moving the pointer left (Horizontal) or up (Vertical)
                // raises the index.
                deltaMouse = -UICamera.lastTouchPosition.x + _downScreenPosition.x;
                break;

            case Direction.Vertical:
                deltaMouse = UICamera.lastTouchPosition.y - _downScreenPosition.y;
                break;
            }
            if ( deltaMouse != 0 )
            {
                // Converts pixels to index units. Example: a 100 px upward move with gap 50 and
                // SceneRatio 1 advances the index by 2. The down position is then moved forward so
                // the next frame measures only new movement.
                _FocusByDeltaFloatIndex ( deltaMouse / _ItemGapsize / ScreenResolution.SceneRatio );
                _downScreenPosition = UICamera.lastTouchPosition;
            }
        }

        if ( isScrolling == false )	return;

        float deltaTime = _realDeltaTime.UpdateRealTimeDelta ();

        // Wheel input adds up into _scrollAmount, which springs back to zero and scrolls in
        // proportion as it does. Scrolling stops once it is below 0.0001.
        _scrollAmount += _scrollValue;
        _scrollValue = 0;

        if ( Mathf.Abs ( _scrollAmount ) < 0.0001f ) isScrolling = false;

        _scrollAmount = NGUIMath.SpringLerp ( _scrollAmount, 0, 5, deltaTime);
        // The factor -5 sets direction and strength: a positive leftover amount lowers the index.
        float deltaFloat = -5 * _scrollAmount * scrollSpeed;
        _FocusByDeltaFloatIndex ( deltaFloat );
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        if (_shouldRefresh)
        {
            _shouldRefresh = false;
            Refresh();
        }
    }

    public override void Refresh()
    {
        // On an inactive object the work is deferred: OnEnable repeats the Refresh once the object
        // is shown.
        base.Refresh();

        if (!gameObject.activeInHierarchy)
        {
            _shouldRefresh = true;
            return;
        }

        Vector2 backgroundScale = background.transform.localScale;

        // Keeps the clip center and sets its size to the background scale times clipScale.
        panel.clipRange = new Vector4(
            panel.clipRange.x,
            panel.clipRange.y,
            backgroundScale.x * clipScale.x,
            backgroundScale.y * clipScale.y);

        // Resetting the itemsRoot scale brings _ZoomScale back to 1.
        itemsRoot.transform.localScale = Vector3.one;
        boundary1.transform.localScale = Vector3.one;
        boundary2.transform.localScale = Vector3.one;

        switch (direction)
        {
        case Direction.Horizontal:
            boundary1.transform.localPosition = new Vector3(backgroundScale.x * -0.5f, 0f, -1f);
            boundary2.transform.localPosition = new Vector3(backgroundScale.x * 0.5f, 0f, -1f);
            break;
        case Direction.Vertical:
            boundary1.transform.localPosition = new Vector3(0f, backgroundScale.y * 0.5f, -1f);
            boundary2.transform.localPosition = new Vector3(0f, backgroundScale.y * -0.5f, -1f);
            break;
        }

        // Sorting also moves every item to the position its ItemID gives.
        _SortByItemID();

        if (Application.isPlaying)
        {
            // Every item is hidden and rescaled, and FocusByFloatIndex(0) below shows only those
            // in the first window.
            foreach (UIItemBase item in items)
            {
                item.SetActive(false);
                item.transform.localScale = new Vector3(_ItemScale, _ItemScale, 1f);
            }
        }

        FocusByFloatIndex(0f);
    }

    /// <summary>
    /// Instantiates the prefab under itemsRoot at item scale. It neither adds the item to items nor
    /// sets its position.
    /// </summary>
    protected UIItemBase _AddItemBase()
    {
        GameObject child = NGUITools.AddChild(itemsRoot.gameObject, listItemPrefab);
        UIItemBase item = child.GetComponent<UIItemBase>();
        item.transform.localScale = new Vector3(_ItemScale, _ItemScale, 1f);
        return item;
    }

    /// <summary>
    /// Call after item IDs change: the list is re-sorted and re-laid out, and the same scroll
    /// position is applied again.
    /// </summary>
    public void UpdateItems()
    {
        _SortByItemID();
        FocusByFloatIndex(_FocusedFloatIndex);

        if(onUpdateItems != null)
        {
            onUpdateItems();
        }
    }

    /// <summary>
    /// Central scroll step. Clamps the index to [0, _ScrollbarMax - _ScrollbarSize], syncs the
    /// scrollbar, offsets itemsRoot and activates the items in the visible ID range. A disabled
    /// list or a closed window leaves everything unchanged, including _FocusedFloatIndex.
    /// </summary>
    public void FocusByFloatIndex(float floatIndex)
    {
        if (base.enabled == false)
        {
            return;
        }
        else if (window != null && !window.IsOpened)
        {
            return;
        }

        float min = 0;

        if (floatIndex < min)
        {
            floatIndex = min;
        }
        float tolerance = _ToleranceFloatCount;

        int toleranceCount = ToleranceCount;
        float max = _ScrollbarMax;
        float size = _ScrollbarSize;
        // Example: max 30 and size 10 allow indices 0 to 20. If size is larger than max, the limit
        // stays at 0.
        float maxFocusableIndex = max - size;
        if (maxFocusableIndex < min)
        {
            maxFocusableIndex = min;
        }
        if (floatIndex > maxFocusableIndex)
        {
            floatIndex = maxFocusableIndex;
        }
        _UpdateScrollbar(floatIndex, size, max);

        // Row offset of the view center. Example: tolerance 14, floatIndex 4 and 2 columns give (7
        // + 4) / 2 = 5.5, and the root moves by gap*(5.5 - 0.5) from the boundary center.
        float positionIndex = (tolerance / 2f + floatIndex) / (float)columsCount;

        Vector3 currentItemsRootPosition = itemsRoot.localPosition;
        switch (direction)
        {
        case Direction.Horizontal:
            itemsRoot.localPosition = new Vector3(
                _ItemGapsize * (-positionIndex + 0.5f) - _ZoomScale * _BoundaryCenterX, 
                currentItemsRootPosition.y, 
                currentItemsRootPosition.z
                );
            break;
        case Direction.Vertical:
            itemsRoot.localPosition = new Vector3(
                currentItemsRootPosition.x,
                _ItemGapsize * (positionIndex - 0.5f) + _ZoomScale * _BoundaryCenterY,
                currentItemsRootPosition.z
                );
            break;
        }

        // Active items are those with IDs from the start of the focused row up to one window's
        // length further. Example: index 4.6, 2 columns and ToleranceCount 14 give IDs 4 to 17.
        int convertedIndex = _ConvertFloatIndexToIntIndex(floatIndex);
        int rangeMin = convertedIndex;
        int rangeMax = convertedIndex + toleranceCount;

        foreach (UIItemBase item in items)
        {
            if (_dragItems.Contains(item) || (item.ItemID >= rangeMin && item.ItemID < rangeMax))
            {
                if (!item.Active)
                {
                    item.SetActive(true);
                }
            }
            else if (item.Active)
            {
                item.SetActive(false);
            }
        }

        // The handler gets the truncated index and runs before _FocusedFloatIndex is updated, so
        // handlers still see the previous value there.
        if (onFocusByIndex != null)
        {
            onFocusByIndex((int)floatIndex);
        }

        _FocusedFloatIndex = floatIndex;
    }

    /// <summary>
    /// Applies a relative scroll, sending anything at or below zero straight to 0.
    /// </summary>
    private void _FocusByDeltaFloatIndex(float deltaFloatIndex)
    {
        if (_FocusedFloatIndex + deltaFloatIndex <= 0f)
        {
            FocusByFloatIndex(0f);
        }
        else
        {
            FocusByFloatIndex(_FocusedFloatIndex + deltaFloatIndex);
        }
    }

    /// <summary>
    /// Floors to the first index of a row. Example: 7.9 with 3 columns gives 7, then 7/3 → 2, then
    /// 2*3 = 6.
    /// </summary>
    protected int _ConvertFloatIndexToIntIndex(float focusedIndex)
    {
        return Mathf.FloorToInt((float)Mathf.FloorToInt(focusedIndex) / (float)columsCount) * columsCount;
    }

    protected void _RefreshScrollbar()
    {
        _UpdateScrollbar(_FocusedFloatIndex, _ScrollbarSize, _ScrollbarMax);
    }

    /// <summary>
    /// Maps the index into scrollbar terms. Example: index 5, max 30 and size 10 give scrollValue
    /// 0.25 and barSize 10/30 ≈ 0.33. max == size avoids a division by zero, and barSize is capped
    /// at 0.999.
    /// </summary>
    protected void _UpdateScrollbar(float floatIndex, float size, float max)
    {
        if (scrollbar != null)
        {
            _ignoreScrollCallbacks = true;

            if (max == size)
            {
                scrollbar.scrollValue = 0;
            }
            else
            {
                scrollbar.scrollValue = floatIndex / (max - size);
            }

            if (max > 0)
            {
                var scrollSize = size / max;
                scrollbar.barSize = scrollSize > 0.999f ? 0.999f : scrollSize;
            }

            _ignoreScrollCallbacks = false;
        }
    }

    /// <summary>
    /// Orders items by ItemID, then places each one from its ID.
    /// </summary>
    protected void _SortByItemID()
    {
        items.Sort(delegate(UIItemBase item1, UIItemBase item2) { return item1.ItemID.CompareTo(item2.ItemID); });
        for (int i = 0; i < items.Count; i++)
        {
            RepositeByID(i);
        }
    }

    /// <summary>
    /// Turns an ID into a grid position: rows run along the scroll axis and columns are centered on
    /// 0. Vertical example: width 100, 3 columns and ID 4 give row 1, column 1, and position (0,
    /// -height, -1). The z of -1 matches what _RemoveDragItem restores.
    /// </summary>
    protected Vector3 _CalcPos(int id)
    {
        int directionIdx = id / columsCount;
        int columnIdx = id % columsCount;
        switch (direction)
        {
        case Direction.Horizontal:
            return new Vector3(_ItemWidth * directionIdx, -_ItemHeight * columnIdx - _ItemHeight * (columsCount - 1) * 0.5f, -1f);
        case Direction.Vertical:
            return new Vector3(_ItemWidth * columnIdx - _ItemWidth * (columsCount - 1) * 0.5f, -_ItemHeight * directionIdx, -1f);
        }

        Debug.LogError("Not Implement");
        return Vector3.zero;
    }

    protected void _RepositeItem(UIItemBase item)
    {
        item.transform.localPosition = _CalcPos(item.ItemID);
    }

    public void RepositeByID(int idx)
    {
        _RepositeItem(items[idx]);
    }

    /// <summary>
    /// Reactivates the children and exception items and re-enables the list. Enabling must come
    /// first, because FocusByFloatIndex returns early on a disabled list.
    /// </summary>
    public virtual void Open()
    {
        for (int idx = 0; idx < base.transform.childCount; idx++)
        {
            Transform child = base.transform.GetChild(idx);
            if (!child.gameObject.activeSelf)
            {
                if (child == itemsRoot)
                {
                    child.gameObject.SetActive(true);
                }
                else
                {
                    child.gameObject.SetActive(true);
                }
            }
        }
        for (int j = 0; j < exceptionItem.Length; j++)
        {
            exceptionItem[j].gameObject.SetActive(true);
        }
        base.enabled = true;

        // Refocusing at the floored index snaps to a whole item and reapplies visibility. The list
        // then takes keyboard focus.
        FocusByFloatIndex(_FocusedIndex);
        KeyFocus(); 
    }

    /// <summary>
    /// Hides every child and disables the list. The focused index and the picks are kept, so Open
    /// resumes at the same place.
    /// </summary>
    public virtual void Close()
    {
        for (int i = 0; i < base.transform.childCount; i++)
        {
            Transform child = base.transform.GetChild(i);
            if (child.gameObject.activeSelf)
            {
                child.gameObject.SetActive(false);
            }
        }
        base.enabled = false;
    }

    public void Clear()
    {
        // Destroys the item objects and empties both lists. The scrollbar is then updated for an
        // empty list, where _ScrollbarMax is 1.
        for (int i = 0; i < items.Count; i++)
        {
            Destroy(items[i].gameObject);
        }
        _pickedItems.Clear();
        items.Clear();

        _RefreshScrollbar();
        if (onClear != null)
        {
            onClear();
        }
    }



    public void HoverFocus()
    {
        // Selects the window only when hover moves to this list from another root, not on every
        // call.
        if (HoveredRoot != this)
        {
            window.Select();
            HoveredRoot = this;
        }
    }

    public void KeyFocus()
    {
        keyFocusedStack.Current = this;
    }

    /// <summary>
    /// Clamps an index to a valid item position, e.g. -1 becomes 0 and Count becomes Count-1. With
    /// a single item it always returns 0.
    /// </summary>
    public int GetBoundIndex(int idx)
    {
        if ( items.Count == 1 ) return 0;
        if (idx < 0)
        {
            return 0;
        }
        if (idx >= items.Count)
        {
            return (items.Count - 1);
        }
        return idx;
    }

    /// <summary>
    /// Only records the wheel delta and starts scrolling. OnLateUpdate applies it with damping.
    /// </summary>
    public void Scroll(float delta)
    {
        _scrollValue = delta;
        isScrolling = true;
        if (onScroll != null)
        {
            onScroll();
        }
    }

    /// <summary>
    /// Marks a drag in progress; OnLateUpdate handles scroll-mode movement. In drag-and-drop mode
    /// the dragged items move only while isGrabbing.
    /// </summary>
    public void Drag()
    {
        _isDragging = true;
        if (onDrag != null)
        {
            onDrag();
        }

        if (useDragdropOrScroll)
        {
            if (!isGrabbing)
            {
                return;
            }
            // The pointer's movement since the press, minus how far the root itself has moved,
            // divided by the zoom, keeps the dragged items under the pointer while the list
            // scrolls.
            Vector2 distance = itemsRoot.transform.localPosition - _downRootPosition;
            Vector2 mouseMove = (UICamera.lastTouchPosition - _downScreenPosition) / ScreenResolution.HeightScale;

            Vector2 dragAmount = (mouseMove - distance) / _ZoomScale;
            foreach (UIItemBase item in _dragItems)
            {
                item.DragPosition(dragAmount);
            }
        }
    }

    public void StopScrolling()
    {
        _scrollValue = 0;
        _scrollAmount = 0;
        isScrolling = false;
    }

    public void Pick(int itemIndex, SelectedState state)
    {
        Pick(itemIndex, state, false);
    }

    public void Pick(UIItemBase item, SelectedState state)
    {
        Pick(item, state, false);
    }

    /// <summary>
    /// Indices at or beyond Count are ignored.
    /// </summary>
    public void Pick(int itemIndex, SelectedState state, bool changeCursor)
    {
        if (itemIndex >= items.Count)
        {
            return;
        }
        Pick(items[itemIndex], state, changeCursor);
    }

    /// <summary>
    /// changeCursor moves keyboard focus to this list, but only while it is open.
    /// </summary>
    public void Pick(UIItemBase item, SelectedState state, bool changeCursor)
    {
        _NormalPick(item, state);
        if (IsOpened && changeCursor)
        {
            KeyFocus();
        }
    }

    public void PickProcess(int idx)
    {
        PickProcess(items[idx]);
    }

    /// <summary>
    /// Turns a click into a pick. The mouse buttons decide the state, and in multi-pick mode Shift
    /// or Ctrl pick a range or toggle an item.
    /// </summary>
    public void PickProcess(UIItemBase item)
    {

        SelectedState pickState = SelectedState.Deselected;
        // Left is checked last, so it wins when both buttons are down. Neither button leaves
        // Deselected.
        pickState = Input.GetMouseButtonUp(1) || Input.GetMouseButton(1) ? SelectedState.Selected2 : pickState;
        pickState = Input.GetMouseButtonUp(0) || Input.GetMouseButton(0) ? SelectedState.Selected1 : pickState;

        if ( pickState != SelectedState.Deselected ) KeyFocus();

        if (!useMultiPicker)
        {
            _NormalPick(item, pickState);
            return;
        }

        // 다중 선택 - pc 버젼,설명 및 추가 기능
        // control 키 누르고 아이템을 선택할 경우 중복 선택 가능
        // shift 키 누르고 아이템을 선택할 경우 시작 아이템 부터 끝 아이템까지 선택된다.
        bool isCtrlPress = GUIMainBase.IsPressCtrl;
        bool isShiftPress = GUIMainBase.IsPressShift;

        if( isShiftPress )
        {
            _ShiftPick ( item, pickState );
        }
        else if ( isCtrlPress )
        {
            _ControlPick ( item, pickState );
        }
        else
        {
            // In drag-and-drop mode the existing picks are not cleared first. Clicking an item
            // that already has the same state keeps the whole group for dragging, because
            // _NormalPick then only raises onPick.
            if(!useDragdropOrScroll) ResetPickedItems ();
            _NormalPick ( item, pickState );
        }
    }

    /// <summary>
    /// Picks every index between the last picked item (or the first item) and the clicked one. It
    /// iterates toward the clicked item, so that item is added last and becomes the next anchor.
    /// Example: anchor 2 and click 5 pick 2, 3, 4, 5. Clicking 1 picks 2, then 1.
    /// </summary>
    protected virtual void _ShiftPick ( UIItemBase item, SelectedState state )
    {
        int target = item.ItemIndex;
        int beforeTarget = PickedItems.Count > 0 ? PickedItems[PickedItems.Count - 1].ItemIndex : items[0].ItemIndex;
        int start = beforeTarget > target ? target : beforeTarget;
        int end = beforeTarget > target ? beforeTarget : target;
        ResetPickedItems ();
        if(target == start)
        {
            for ( var i = end; i >= start; i-- )
            {
                if ( useLastPickEvent == false )				ForcePick ( i, state );
                else if ( i == start ) 							ForceMultiPick ( i, state, true );
                else                                            ForceMultiPick ( i, state, false );
            }
        } 
        else
        {
            for ( var i = start; i <= end; i++ )
            {
                if ( useLastPickEvent == false )				ForcePick ( i, state );
                else if ( i == end ) 							ForceMultiPick ( i, state, true );
                else                                            ForceMultiPick ( i, state, false );
            }
        }
    }

    /// <summary>
    /// Toggles one item without touching the others. Picking an already picked item with the same
    /// state deselects it; with a different state, it switches the state.
    /// </summary>
    protected virtual void _ControlPick ( UIItemBase item, SelectedState state )
    {
        if ( !_pickedItems.Contains ( item ) )
        {
            ForcePick ( item, state );
        }
        else
        {
            if ( item.SelectedState == state )
            {
                ForcePick ( item, SelectedState.Deselected );
            }
            else
            {
                ForcePick ( item, state );
            }
        }
    }

    /// <summary>
    /// Disabled items are ignored. A different state replaces the whole selection with this item;
    /// the same state only raises onPick and keeps the selection.
    /// </summary>
    protected virtual void _NormalPick ( UIItemBase item, SelectedState state )
    {
        if ( item.IsEnabled == false ) return;

        if ( item.SelectedState != state )
        {
            ResetPickedItems ();
            ForcePick ( item, state );
        }
        else
        {
            if ( onPick != null )
            {
                onPick ( item );
            }
        }
    }

    /// <summary>
    /// Each pass deselects the last picked item, which removes it from _pickedItems, until the list
    /// is empty.
    /// </summary>
    public void ResetPickedItems ()
    {
        while ( _pickedItems.Count > 0 )
        {
            // With useLastPickEvent, removal goes through ForceMultiPick with isLast false, so
            // clearing raises no onPick.
            if ( useLastPickEvent == false ) 	ForcePick ( _pickedItems[_pickedItems.Count - 1], SelectedState.Deselected );
            else 								ForceMultiPick ( _pickedItems[_pickedItems.Count - 1], SelectedState.Deselected, false );				
        }
    }

    public void ForcePick(int idx, SelectedState selectedState)
    {
        ForcePick(items[idx], selectedState);
    }

    /// <summary>
    /// Disabled items can only be deselected. Selected1 and Selected2 both add the item once,
    /// Deselected removes it, and onPick always fires.
    /// </summary>
    public void ForcePick(UIItemBase item, SelectedState state)
    {
        if (item.IsEnabled == false && state != SelectedState.Deselected) return;

        // The item's state is written before the list changes, so onPick handlers see matching
        // values on both.
        item.SelectedState = state;
        switch (state)
        {
        case SelectedState.Deselected:
            _pickedItems.Remove(item);
            break;
        case SelectedState.Selected1:
            if (!_pickedItems.Contains(item))
            {
                _pickedItems.Add(item);
            }
            break;
        case SelectedState.Selected2:
            if (!_pickedItems.Contains(item))
            {
                _pickedItems.Add(item);
            }
            break;
        }
        if (onPick != null)
        {
            onPick(item);
        }
    }

    public void ForceMultiPick(int idx, SelectedState selectedState, bool isLast)
    {
        ForceMultiPick(items[idx], selectedState, isLast);
    }

    /// <summary>
    /// Same bookkeeping as ForcePick, but onPick fires only when isLast is true, so a range pick
    /// raises a single event.
    /// </summary>
    public void ForceMultiPick(UIItemBase item, SelectedState state, bool isLast)
    {
        if (item.IsEnabled == false && state != SelectedState.Deselected) return;

        item.SelectedState = state;
        switch (state)
        {
        case SelectedState.Deselected:
            _pickedItems.Remove(item);
            break;
        case SelectedState.Selected1:
            if (!_pickedItems.Contains(item))
            {
                _pickedItems.Add(item);
            }
            break;
        case SelectedState.Selected2:
            if (!_pickedItems.Contains(item))
            {
                _pickedItems.Add(item);
            }
            break;
        }
        if (onPick != null && isLast)
        {
            onPick(item);
        }
    }

    public void PickLastItem( SelectedState state, bool isForced )
    {
        // Picks only while the list is open, unless isForced is set.
        if ((isForced && ItemCount > 0) || (ItemCount > 0 && IsOpened))
        {
            Pick(ItemCount - 1, state);
            // Focuses so the last item sits near the middle of the window. Example: ID 30 and
            // ToleranceCount 11 give 30 - 5 + 1 = 26. FocusByFloatIndex clamps this to the
            // reachable range.
            int displayIdx = items[ItemCount - 1].ItemID - (int)(ToleranceCount * 0.5f) + 1;
            FocusByFloatIndex(displayIdx);
        }
    }

    public void PickLastItem( SelectedState state )
    {
        PickLastItem( state , false );
    }

    /// <summary>
    /// Records the press position, time and item for Drag and PressUpItem. In drag-and-drop mode
    /// every currently picked item is lifted as a drag item; the pressed item is lifted only if it
    /// is picked.
    /// </summary>
    public void PressDownItem(UIItemBase item)
    {
        _downScreenPosition = UICamera.lastTouchPosition;
        _downRootPosition = itemsRoot.transform.localPosition;
        downTime = Time.time;
        _DownItem = item;
        if (!useDragdropOrScroll)
        {
            return;
        }
        foreach (UIItemBase pickedItem in _pickedItems)
        {
            _AddDragItem(pickedItem);
            pickedItem.UpdateDownPosition();
        }
    }

    public void PressUpItem()
    {
        if (!useDragdropOrScroll)
        {
            return;
        }
        // Drop handling runs only if a drag actually happened; a plain click skips straight to
        // lowering the items.
        bool wasDrag = _isDragging;
        if (wasDrag)
        {
            // After sorting by ID, the lowest ID of the group is remembered. The subclass then
            // reorders by position, and if the group's lowest ID changed, the new order is pushed
            // to the undo buffer.
            _dragItems.Sort(delegate(UIItemBase item1, UIItemBase item2) { return item1.ItemID.CompareTo(item2.ItemID); });
            int prevItemId = _dragItems[0].ItemID;
            _SortByPosition(_dragItems);
            _RefreshActive();

            if (onDrop != null)
            {
                onDrop();
            }
            if (_dragItems[0].ItemID != prevItemId)
            {
                PushUndoBuffer();
            }
        }
        // Removing from the end lowers every drag item again and empties the list.
        while (_dragItems.Count > 0)
        {
            _RemoveDragItem(_dragItems[_dragItems.Count - 1]);
        }
        _RefreshScrollbar();
    }

    /// <summary>
    /// Raises the item in both widget depth and z, and marks it pressed. _RemoveDragItem undoes
    /// each step.
    /// </summary>
    private void _AddDragItem(UIItemBase dragItem)
    {
        _dragItems.Add(dragItem);
        dragItem.EventState = ButtonState.Pressed;
        dragItem.AddWidgetDepth(itemZOffset);
        dragItem.transform.localPosition -= new Vector3(0f, 0f, itemZOffset);
    }

    private void _RemoveDragItem(UIItemBase dragItem)
    {
        if (_dragItems.Contains(dragItem))
        {
            _dragItems.Remove(dragItem);
            dragItem.EventState = ButtonState.Idle;
            dragItem.AddWidgetDepth(-itemZOffset);
            // The z is set back to -1, the value used by _CalcPos, instead of subtracting the
            // offset again.
            dragItem.transform.localPosition = new Vector3(dragItem.transform.localPosition.x
                , dragItem.transform.localPosition.y, -1);
        }
    }

    /// <summary>
    /// Like the visibility pass in FocusByFloatIndex, but the range starts at the floored index
    /// itself rather than at its row start, and it makes no exception for drag items.
    /// </summary>
    private void _RefreshActive()
    {
        foreach (UIItemBase item in items)
        {
            if (_IsFocusedItem(item))
            {
                if (!item.Active)
                {
                    item.SetActive(true);
                }
            }
            else if (item.Active)
            {
                item.SetActive(false);
            }
        }
    }

    private bool _IsFocusedItem(UIItemBase item)
    {
        int itemID = item.ItemID;
        int focusedIndex = _FocusedIndex;
        int focusedEnd = focusedIndex + ToleranceCount - 1;
        // Inclusive range, e.g. index 4 and ToleranceCount 14 cover IDs 4 to 17.
        return (itemID >= focusedIndex && itemID <= focusedEnd);
    }


    private void _DoScroll(UIScrollBar scrollbar)
    {
        // Skips changes caused by _UpdateScrollbar, which would otherwise feed back into
        // FocusByFloatIndex.
        if (_ignoreScrollCallbacks)
        {
            return;
        }
        if (scrollbar.scrollValue < 0f || scrollbar.scrollValue > 1f)
        {
            Debug.LogError("Scrollbar의 scrollvalue 값의 범위는 0~1이어야 합니다.");
            return;
        }
        // Inverse of _UpdateScrollbar. Example: value 0.25, max 30 and size 10 give index 5.
        float maxScrollItemId = _ScrollbarMax - _ScrollbarSize;
        FocusByFloatIndex(scrollbar.scrollValue * maxScrollItemId);
    }

    protected abstract void _SortByPosition(List<UIItemBase> dragItems);

    protected virtual void _InitializeDataList()
    {
    }

    public virtual UIItemBase FindItemByID(int id)
    {
        // Linear search that returns the first item with this ID, or null if there is none.
        return items.Find((UIItemBase item) => { return item.ItemID == id; });
    }

    public void ClearCopiedData()
    {
        _copiedData.Clear();
    }

    public void OnCopy()
    {
        // Copying is skipped when the feature is off or nothing is picked, so an empty pick does
        // not wipe the earlier copy.
        if (useCopyPaste)
        {
            if (PickedItems.Count == 0)
            {
                return;
            }
            _copiedData.Clear();
            _CopyProcess();

        }
    }

    public void OnPaste()
    {
        if (useCopyPaste)
        {
            if (_copiedData.Count == 0)
            {
                return;
            }
            _PasteProcess();
        }
    }

    protected virtual void _CopyProcess()
    {
        // Copies in pick order. Each copy is built from the item's data, and then every attribute
        // slot is replaced with a Util.DeepCopy of the source attribute. The copy must therefore
        // have at least as many attribute slots as the source.
        foreach (UIItemBase item in PickedItems)
        {
            DataListItem copyItem = item.GetData();
            DataListItem copiedItem = new DataListItem(copyItem);
            for (int idx = 0; idx < copyItem.attributes.Count; idx++ )
            {
                copiedItem.attributes[idx] = Util.DeepCopy(copyItem.attributes[idx]);
            }

            _copiedData.Add(copiedItem);
        }
        Debug.Log(name + "  OnCopy - count : " + _copiedData.Count);
    }

    protected virtual void _PasteProcess()
    {
        Debug.LogWarning("PasteProcess does not do anything");
        return;
    }


    // Undo & Redo
    public void ClearUndoBuffer()
    {
        // Every buffer change is followed by _CheckUndoRedo, so the button states match CanUndo
        // and CanRedo.
        _undoRedoBuffer.Clear();
        _CheckUndoRedo();
    }

    public void PushUndoBuffer()
    {
        // The snapshot comes from _CollectUndoData. PressUpItem pushes one after a drop that
        // changed the order.
        _undoRedoBuffer.Add(_CollectUndoData());
        _CheckUndoRedo();
    }

    public void OnUndo()
    {
        if (_undoRedoBuffer.CanUndo)
        {
            // The entry returned by the buffer is handed to _UndoProcess; a redo below does the
            // same through _RedoProcess.
            _UndoProcess(_undoRedoBuffer.Undo());
        }
        _CheckUndoRedo();
    }

    public void OnRedo()
    {
        if (_undoRedoBuffer.CanRedo)
        {
            _RedoProcess(_undoRedoBuffer.Redo());
        }
        _CheckUndoRedo();
    }

    protected virtual void _CheckUndoRedo()
    {
        // Buttons are optional; each one present is enabled only when its action is available.
        if (_undoButton != null)
        {
            _undoButton.IsEnabled = _undoRedoBuffer.CanUndo;
        }
        if (_redoButton != null)
        {
            _redoButton.IsEnabled = _undoRedoBuffer.CanRedo;
        }
    }

    /// <summary>
    /// Virtual hooks for restoring and collecting undo data. The versions here only log a warning,
    /// and _CollectUndoData returns null.
    /// </summary>
    protected virtual void _UndoProcess(object data)
    {
        Debug.LogWarning("_UndoProcess does not do anything");
        return;
    }

    protected virtual void _RedoProcess(object data)
    {
        Debug.LogWarning("_RedoProcess does not do anything");
        return;
    }

    protected virtual object _CollectUndoData()
    {
        Debug.LogWarning("_CollectUndoData does not do anything");
        return null;
    }
}
