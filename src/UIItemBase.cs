/*
 * Defines a row of untyped attribute values, and a list item that holds one row and relays pointer
 * input to its shared UIItemsRootControl. The root control decides whether a gesture picks, grabs
 * or scrolls. While the item is held down, each update checks whether the press has outlasted the
 * drag threshold. Data is copied into the item's own list on set and copied again on get, so
 * callers never hold the item's list object.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Linq;

public class DataListItem
{
    public ArrayList attributes;

    /// <summary>
    /// Starts with attributeCount null slots, so indexed writes work at once; a count of 0 gives an
    /// empty list.
    /// </summary>
    public DataListItem(int attributeCount)
    {
        attributes = new ArrayList();
        for (int index = 0; index < attributeCount; index++)
        {
            attributes.Add(null);
        }
    }

    /// <summary>
    /// Copies the element references into a new list, so adding or replacing entries in one list
    /// leaves the other unchanged.
    /// </summary>
    public DataListItem(DataListItem dataListItem)
    {
        attributes = new ArrayList();
        foreach (var item in dataListItem.attributes)
        {
            attributes.Add(item);
        }
    }
}

public abstract class UIItemBase : UIStateButton
{
    public UIItemsRootControl itemsRootControl;

    protected DataListItem _data;
    protected UIWidget[] _widgets;

    protected Vector3 _downPosition;

    protected bool _isDown;
    protected bool _isDragged = false;

    public int testID;

    public virtual int ItemID
    {
        get;
        set;
    }

    public virtual int ItemIndex
    {
        get
        {
            return ItemID;
        }
    }

    public bool Active
    {
        get
        {
            return gameObject.activeInHierarchy;
        }
    }

    protected override void OnAwake()
    {
        base.OnAwake();

        // A double-click on the item is reported with this item to the root control's
        // onDoublePick, if that is set.
        onDoubleClick += () =>
        {
            if (itemsRootControl.onDoublePick != null)
            {
                itemsRootControl.onDoublePick(this);
            }
        };
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        if (_isDown)
        {
            if (itemsRootControl.useDragdropOrScroll)
            {
                // Starts a grab only if none is active and the press has lasted longer than
                // dragThreshold seconds; with a threshold of 0.3 and a press at time 5.0, the
                // first update after 5.3 grabs.
                if (!itemsRootControl.isGrabbing &&
                    Time.time - itemsRootControl.downTime > itemsRootControl.dragThreshold)
                {
                    itemsRootControl.isGrabbing = true;
                    itemsRootControl.Drag();
                }
            }
            if (itemsRootControl.isScrolling) // 드래그중일때	
            {
                itemsRootControl.Drag();
            }
        }
        testID = ItemID;
    }

    protected override void OnScroll(float delta)
    {
        base.OnScroll(delta);
        itemsRootControl.Scroll(delta);
    }

    protected override void OnDrag(Vector2 delta)
    {
        base.OnDrag(delta);
        _isDragged = true;
        itemsRootControl.Drag();
    }

    protected override void OnHover(bool isHover)
    {
        base.OnHover(isHover);
        if (isHover)
        {
            itemsRootControl.HoverFocus();
        }
    }

    protected override void OnPress(bool pressed)
    {
        base.OnPress(pressed);
        // downTime is stamped on both press and release, but OnUpdate reads it only while the item
        // is down.
        itemsRootControl.downTime = Time.time;
        _isDown = pressed;

        if (pressed)
        {
            itemsRootControl.HoverFocus();

            itemsRootControl.StopScrolling();
            itemsRootControl.KeyFocus();

            // Swaping must not pick Item
            if (itemsRootControl.useDragdropOrScroll)
            {
                itemsRootControl.PickProcess(this);
            }

            itemsRootControl.PressDownItem(this);
        }
        else
        {
            itemsRootControl.PressUpItem();

            // Scrolling must not pick Item
            if (!itemsRootControl.useDragdropOrScroll)
            {
                itemsRootControl.PickProcess(this);
            }

            // Release clears the grab flag on the shared root control, which ends any grab for all
            // items.
            _isDragged = false;
            itemsRootControl.isGrabbing = false;
        }
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    public virtual void InitData(DataListItem data)
    {
        // The row is created on first use. Later calls reuse it and replace its contents, so it
        // holds exactly the source's attributes in order.
        if (_data == null)
        {
            _data = new DataListItem(data.attributes.Count);
        }

        _data.attributes.Clear();
        foreach (var item in data.attributes)
        {
            _data.attributes.Add(item);
        }
    }

    public virtual void SetData(DataListItem data)
    {
        itemsRootControl.isUpdateFrame = true;
        InitData(data);
    }

    public virtual void SetData(int attributeIndex, System.Object attributeData)
    {
        itemsRootControl.isUpdateFrame = true;
        // Writes one slot in place. _data must already exist from InitData, and the index must be
        // below its count.
        _data.attributes[attributeIndex] = attributeData;
    }

    public virtual DataListItem GetData()
    {
        return new DataListItem(_data);
    }

    public virtual System.Object GetData(int attributeIndex)
    {
        return _data.attributes[attributeIndex];
    }

    public virtual T GetData<T>(int attributeIndex)
    {
        // Throws when the stored value is not a T; a null slot fails for value types.
        return (T)_data.attributes[attributeIndex];
    }

    public void CacheWidgets()
    {
        _widgets = GetComponentsInChildren<UIWidget>();
    }

    public void AddWidgetDepth(int amount)
    {
        if (_widgets == null || _widgets.Length == 0)
        {
            CacheWidgets();
        }
        foreach (UIWidget w in _widgets)
        {
            w.depth += amount;
        }
    }

    public void UpdateDownPosition()
    {
        _downPosition = transform.localPosition;
    }

    /// <summary>
    /// Moves only along the root control's axis, to the press position plus the drag offset;
    /// dragging (30, 12) horizontally from x = 100 gives x = 130, with y unchanged.
    /// </summary>
    public virtual void DragPosition(Vector2 dragAmount)
    {
        switch (itemsRootControl.direction)
        {
            case UIItemsRootControl.Direction.Horizontal:
                transform.localPosition = new Vector3(_downPosition.x + dragAmount.x, transform.localPosition.y, transform.localPosition.z);
                break;
            case UIItemsRootControl.Direction.Vertical:
                transform.localPosition = new Vector3(transform.localPosition.x, _downPosition.y + dragAmount.y, transform.localPosition.z);
                break;
        }
    }

    public Vector3 GetDeltaPosition()
    {
        return transform.localPosition - _downPosition;
    }

    public virtual void Paste(DataListItem data)
    {
        SetData(data);
    }
}
