/*
 * Edits the first selected object's position or rotation from numeric fields, checks hole
 * selections for move and attach, and rotates parts by arrow keys or buttons relative to the
 * camera. It also brackets hinge-window edits with undo states and manages the slide-show events
 * in robot.aniSlideShow.eventOrders. Changes are wrapped in SetState(UndoStatus.From) before and
 * SetState(UndoStatus.To) after, so undo records both states. Event editing shares _selectedEvent,
 * _eventFlag and _eventEdited across methods, and every change to event order or membership is
 * followed by DrawEventList, which rebuilds the on-screen list from eventOrders.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class GUIMain2013 : GUIMainMiddle
{
    /// <summary>
    /// Applies one numeric field to _selectedObjects[0], choosing the target from the field
    /// object's name. Names containing "Pos" set one world position axis directly, and names
    /// containing "Rot" turn the object through the gizmo. The axis letter is tested in X, Y, Z
    /// order, so the first letter found wins.
    /// </summary>
    private void SetTransform(GameObject a_object)
    {
        if (a_object == null || _selectedObjects.Count == 0)
            return;

        UINumericInput2 m_input = a_object.GetComponent<UINumericInput2>();
        if (m_input == null)
            return;

        string m_buttonNameOld = a_object.name;
        BaseObject m_object = (BaseObject)_selectedObjects[0];
        float m_value = 0f;

        // An empty field leaves m_value at 0, so clearing a "PosY" field moves the object to y = 0
        // instead of being ignored.
        if (!string.IsNullOrEmpty(m_input.text))
        {
            try
            {
                // Convert.ToSingle parses with the current culture. Text it cannot parse is logged
                // and the method returns before any undo state is recorded, so a typo leaves no
                // half-open undo entry.
                m_value = Convert.ToSingle(m_input.text);
            }
            catch (Exception ex)
            {
                Debug.Log("Exception : " + ex);
                return;
            }
        }

        if (m_buttonNameOld.Contains("Pos"))
        {
            // The From state must be captured before the position changes, or undo would restore
            // the new value.
            SetState(UndoStatus.From, m_object);

            Vector3 m_pos = m_object.transform.position;
            if (m_buttonNameOld.Contains("X"))
                m_object.transform.position = new Vector3(m_value, m_pos.y, m_pos.z);
            else if (m_buttonNameOld.Contains("Y"))
                m_object.transform.position = new Vector3(m_pos.x, m_value, m_pos.z);
            else if (m_buttonNameOld.Contains("Z"))
                m_object.transform.position = new Vector3(m_pos.x, m_pos.y, m_value);
        }
        else if (m_buttonNameOld.Contains("Rot"))
        {
            SetState(UndoStatus.From, m_object);

            // Rotation fields hold absolute angles, but the gizmo only takes offsets, so the
            // difference from the cached _objectRotation is applied. For example, with
            // _objectRotation.x at 30 and input 90, the offset is 60, the cache becomes 90, and
            // the gizmo turns 60 degrees about its x axis.
            float m_offset = 0;
            if (m_buttonNameOld.Contains("X"))
            {
                m_offset = m_value - _objectRotation.x;
                _objectRotation.x += m_offset;
                gizmo.RotateOffset(gizmo.xAxis, m_offset);
            }
            else if (m_buttonNameOld.Contains("Y"))
            {
                m_offset = m_value - _objectRotation.y;
                _objectRotation.y += m_offset;
                gizmo.RotateOffset(gizmo.yAxis, m_offset);
            }
            else if (m_buttonNameOld.Contains("Z"))
            {
                m_offset = m_value - _objectRotation.z;
                _objectRotation.z += m_offset;
                gizmo.RotateOffset(gizmo.zAxis, m_offset);
            }
        }

        // SaveTransform stores the edited transform on the object, and the To state then closes
        // the undo entry opened in the matching branch.
        m_object.SaveTransform();
        SetState(UndoStatus.To, m_object);

        // Refreshing keeps the gizmo handles on the object's new position or orientation.
        if (gizmo.enabled)
            gizmo.Refresh();
    }

    /// <summary>
    /// A move needs 2 or 4 selected hole markers, each named "select" or "magnetic". Each marker's
    /// parent holds a SnapPoint, whose parent holds a Hole, whose owner holds the Part. The first
    /// two holes must be on different parts. With four holes, they must alternate as part A, part
    /// B, part A, part B.
    /// </summary>
    private HoleCondition CheckHolesToMove()
    {
        if (_selectedObjects.Count != 2 && _selectedObjects.Count != 4)
            return HoleCondition.WrongNumber;

        foreach (BaseObject m_object in _selectedObjects)
        {
            if (!m_object.name.Equals("select") &&
                !m_object.name.Equals("magnetic"))
            {
                return HoleCondition.NotMovable;
            }
        }

        BaseObject m_selected = (BaseObject)_selectedObjects[0];
        SnapPoint m_snap = m_selected.transform.parent.GetComponent<SnapPoint>();
        Hole m_hole = m_snap.transform.parent.GetComponent<Hole>();
        Part m_part = m_hole.owner.GetComponent<Part>();

        m_selected = (BaseObject)_selectedObjects[1];
        SnapPoint m_snap2 = m_selected.transform.parent.GetComponent<SnapPoint>();
        Hole m_hole2 = m_snap2.transform.parent.GetComponent<Hole>();
        Part m_part2 = m_hole2.owner.GetComponent<Part>();

        // For example, two holes both on the same part give SamePart, because moving a part onto
        // itself has no meaning.
        if (m_part == null || m_part2 == null)
            return HoleCondition.WrongPart;
        else if (m_part.Equals(m_part2))
            return HoleCondition.SamePart;

        // With only two holes there is no pairing order to check.
        if (_selectedObjects.Count == 2)
            return HoleCondition.Movable;

        SnapPoint m_snap3 = null;
        Hole m_hole3;
        Part m_part3;
        SnapPoint m_snap4 = null;

        m_selected = (BaseObject)_selectedObjects[2];
        m_snap3 = m_selected.transform.parent.GetComponent<SnapPoint>();
        m_hole3 = m_snap3.transform.parent.GetComponent<Hole>();
        m_part3 = m_hole3.owner.GetComponent<Part>();

        m_selected = (BaseObject)_selectedObjects[3];
        m_snap4 = m_selected.transform.parent.GetComponent<SnapPoint>();
        Hole m_hole4 = m_snap4.transform.parent.GetComponent<Hole>();
        Part m_part4 = m_hole4.owner.GetComponent<Part>();

        if (m_part3 == null || m_part4 == null)
            return HoleCondition.WrongPart;
        // The third hole must share the first hole's part and the fourth must share the second's.
        // A selection ordered A, B, B, A therefore returns WrongOrder.
        if (m_part != m_part3 || m_part2 != m_part4)
            return HoleCondition.WrongOrder;

        return HoleCondition.Movable;
    }

    /// <summary>
    /// Returns true only when every selected object is named "select" or "attach". An empty
    /// selection also returns true, because the loop never rejects anything.
    /// </summary>
    private bool CheckHolesToAttach()
    {
        foreach (BaseObject m_object in _selectedObjects)
        {
            if (!m_object.name.Equals("select") &&
                !m_object.name.Equals("attach"))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Turns the object 90 degrees in world space about an axis chosen from the key and the camera
    /// heading. It then copies the resulting local rotation into the object's rotation field,
    /// inside one undo entry.
    /// </summary>
    private void RotateObject(KeyCode a_code, GameObject a_go)
    {
        if (a_go == null)
            return;

        BaseObject m_object = a_go.GetComponent<BaseObject>();
        SetState(UndoStatus.From, m_object);

        Vector3 m_vec = FindRotateObject(a_code);
        float m_angle = 90f;
        m_object.transform.Rotate(m_vec, m_angle, Space.World);
        m_object.rotation = m_object.transform.localRotation;

        SetState(UndoStatus.To, m_object);
    }

    /// <summary>
    /// Maps arrow keys to a world axis. Left and right always use the vertical axis. Up and down
    /// depend on which 90-degree sector, centred on 0, 90, 180 or 270, holds the camera's yaw, and
    /// down is always the opposite of up. For example, yaw 100 gives back for up and forward for
    /// down, while yaw 350 or 10 falls to the last branch and gives right and left. Any other key
    /// gives a zero vector.
    /// </summary>
    private Vector3 FindRotateObject(KeyCode a_code)
    {
        Vector3 m_vector = new Vector3();
        Camera m_camera = _3Dcamera;
        float m_rotAngle = m_camera.transform.rotation.eulerAngles.y;

        if (a_code == KeyCode.RightArrow)
        {
            m_vector = Vector3.up;
        }
        else if (a_code == KeyCode.LeftArrow)
        {
            m_vector = Vector3.down;
        }
        else if (a_code == KeyCode.UpArrow)
        {
            if (m_rotAngle >= 45 && m_rotAngle < 135)
                m_vector = Vector3.back;
            else if (m_rotAngle >= 135 && m_rotAngle < 225)
                m_vector = Vector3.left;
            else if (m_rotAngle >= 225 && m_rotAngle < 315)
                m_vector = Vector3.forward;
            else
                m_vector = Vector3.right;
        }
        else if (a_code == KeyCode.DownArrow)
        {
            if (m_rotAngle >= 45 && m_rotAngle < 135)
                m_vector = Vector3.forward;
            else if (m_rotAngle >= 135 && m_rotAngle < 225)
                m_vector = Vector3.right;
            else if (m_rotAngle >= 225 && m_rotAngle < 315)
                m_vector = Vector3.back;
            else
                m_vector = Vector3.left;
        }
        else
            m_vector = Vector3.zero;

        return m_vector;
    }

    /// <summary>
    /// Buttons 1 to 4 stand for up, down, left and right. Each press turns the gizmo contents by
    /// _unitRotAngle about the camera-relative axis from FindRotateObject. It needs a visible gizmo
    /// and a selected part or group. Out-of-range numbers return before any undo state is recorded.
    /// </summary>
    private void RotateObjectByButton(int a_num)
    {
        if (!gizmo.visible)
        {
            Debug.Log("Gizmo is none");
            return;
        }
        if (a_num > 4 || a_num < 1)
            return;
        if (_selectedPart != null || _selectedGroup != null)
        {
            SetState(UndoStatus.From);

            if (a_num == 1)
                gizmo.RotateOffset(FindRotateObject(KeyCode.UpArrow), _unitRotAngle);
            else if (a_num == 2)
                gizmo.RotateOffset(FindRotateObject(KeyCode.DownArrow), _unitRotAngle);
            else if (a_num == 3)
                gizmo.RotateOffset(FindRotateObject(KeyCode.LeftArrow), _unitRotAngle);
            else if (a_num == 4)
                gizmo.RotateOffset(FindRotateObject(KeyCode.RightArrow), _unitRotAngle);

            // The gizmo's transform is saved before the To state so the undo entry captures the
            // rotated pose.
            gizmo.SaveTransform();

            SetState(UndoStatus.To);

            // Called after the undo entry closes so the fields read the rotated selection.
            GetTransform(_selectedObjects);
        }
    }

    /// <summary>
    /// If an undo entry is still open from an earlier hinge edit, it is closed with its To state
    /// first, so entries never nest. The root BaseObject of the selected fixer or snap then gets a
    /// fresh From state before the window opens.
    /// </summary>
    private void OpenHingeWindow()
    {
        if (_undo)
        {
            SetState(UndoStatus.To, _undoBaseObject);
            _undoBaseObject = null;
            _undo = false;
        }

        if (_selectedFixer != null)
        {
            _undoBaseObject = SnapObject.GetFinalParent(_selectedFixer.GetComponent<SnapObject>(), _BaseTransform).GetComponent<BaseObject>();
        }
        if (_selectedSnap != null)
        {
            // This runs after the fixer check, so when both a fixer and a snap are selected, the
            // snap's root object wins.
            _undoBaseObject = SnapObject.GetFinalParent(_selectedSnap.GetComponent<SnapObject>(), _BaseTransform).GetComponent<BaseObject>();
        }

        if (_undoBaseObject != null)
            SetState(UndoStatus.From, _undoBaseObject);

        if (_hingeWindow != null)
            _hingeWindow.Open();
    }

    /// <summary>
    /// Resets the hinge angle and its label to 0 before closing, so the next opening starts from
    /// zero. The pending undo entry is closed only when _undo is set and an object was recorded for
    /// it.
    /// </summary>
    private void CloseHingeWindow()
    {
        if (_hingeWindow != null)
        {
            _hingeAngle.Degree = 0f;
            _hingeAngle.UpdateLabel();
            _hingeWindow.Close();
        }

        if (_rotationWindow != null)
        {
            _rotationWindow.Close();
        }

        if (_undo && _undoBaseObject != null)
        {
            SetState(UndoStatus.To, _undoBaseObject);
            _undoBaseObject = null;
            _undo = false;
        }
    }

    private void ResetBasePlane()
    {
        // Stores the plane as the negated height of the base transform, so a base at y = 2 gives
        // _basePlane = -2.
        _basePlane = -_BaseTransform.position.y;
    }

    /// <summary>
    /// A coroutine that asks for confirmation, then removes every slide-show event. It polls each
    /// frame until the confirm window closes, and reads the choice from a flag set by the OK or
    /// Cancel callback. EventSelection is reset to None on every path, even when there were no
    /// events.
    /// </summary>
    private IEnumerator DeleteAllEvents()
    {
        if (robot.aniSlideShow.eventCount > 0)
        {
            bool _ok = false;

            confirmWindow.textViewer.Text = string.Format("Are you sure you want to delete all events?");
            // Handlers are cleared before the new one is attached, so callbacks left by an earlier
            // prompt cannot also fire.
            confirmWindow.onOK = null;
            confirmWindow.onOK += () =>
            {
                _ok = true;
            };
            confirmWindow.onCancel = null;
            confirmWindow.onCancel += () =>
            {
                _ok = false;
            };

            if (!confirmWindow.IsOpened)
                confirmWindow.Open();
            else
            {
                // When the window is already open, Open is not called again, so only the label is
                // re-localized to show the new text.
                confirmWindow.textViewer.label.GetComponent<UIChangableLocalize>().Localize();
            }

            // Any close without OK leaves _ok false, so the deletion is skipped.
            while (confirmWindow.IsOpened)
                yield return new WaitForEndOfFrame();

            if (_ok)
            {
                robot.aniSlideShow.RemoveEventAll();

                // AniSlideEvent components on the robot's children are destroyed here after
                // RemoveEventAll.
                AniSlideEvent[] events = robot.GetComponentsInChildren<AniSlideEvent>();
                foreach (AniSlideEvent e in events)
                {
                    Destroy(e);
                }

                ClearSelection();

                _selectedEvent = null;

                // Edited marks the document as changed, and _eventEdited is cleared because no
                // event is being edited any more.
                Edited = true;
                _eventEdited = false;
            }
            // The list is redrawn whether the user confirmed or cancelled.
            DrawEventList();
        }
        EventSelection = SelectionType.None;
    }

    /// <summary>
    /// Same confirmation flow as DeleteAllEvents, but calls RemoveBelowEvent. Afterwards the
    /// selection follows the slide show's current event, and a Move event's object is also attached
    /// to the gizmo. Unlike DeleteAllEvents, the list is redrawn only after OK, and EventSelection
    /// is left unchanged.
    /// </summary>
    private IEnumerator DeleteBelowEvent()
    {
        if (robot.aniSlideShow.eventCount > 0)
        {
            bool _ok = false;

            confirmWindow.textViewer.Text = string.Format("Are you sure you want to delete event?");
            confirmWindow.onOK = null;
            confirmWindow.onOK = () =>
            {
                _ok = true;
            };
            confirmWindow.onCancel = null;
            confirmWindow.onCancel = () =>
            {
                _ok = false;
            };

            if (!confirmWindow.IsOpened)
                confirmWindow.Open();
            else
            {
                confirmWindow.textViewer.label.GetComponent<UIChangableLocalize>().Localize();
            }

            while (confirmWindow.IsOpened)
                yield return new WaitForEndOfFrame();

            if (_ok)
            {
                robot.aniSlideShow.RemoveBelowEvent();

                AniSlideEvent e = robot.aniSlideShow.currentEvent;
                if (e == null)
                {
                    ClearSelection();
                }
                else
                {
                    SelectObject(e.GetComponent<BaseObject>(), false);
                    if (e.type == AniSlideEvent.Type.Move)
                        gizmo.AddObject(e.GetComponent<BaseObject>(), false);
                }

                _selectedEvent = e;

                Edited = true;
                _eventEdited = false;
                DrawEventList();
            }
        }
    }

    /// <summary>
    /// Rebuilds _EventList from eventOrders in order. It skips null entries and Visible or
    /// VisibleAll events, so visibility events never appear as rows. The icon and tooltip come from
    /// the first of Group, Part, Fixer or Cable found on the event's object, in that order.
    /// </summary>
    private void DrawEventList()
    {
        _EventList.Clear();

        // index counts only the rows actually added, separately from i, so Bind positions stay
        // contiguous after skipped events.
        int index = 0;
        string itemName;
        Texture itemTexture = null;

        for (int i = 0; i < robot.aniSlideShow.eventCount; i++)
        {
            AniSlideEvent e = (AniSlideEvent)robot.aniSlideShow.eventOrders[i];
            if (e == null)
                continue;
            if (e.type == AniSlideEvent.Type.Visible)
                continue;
            if (e.type == AniSlideEvent.Type.VisibleAll)
                continue;

            Part p = e.GetComponent<Part>();
            Group g = e.GetComponent<Group>();
            Fixer f = e.GetComponent<Fixer>();
            Cable c = e.GetComponent<Cable>();

            if (g != null)
            {
                itemTexture = groupIcon;
                itemName = g.name;
            }
            else if (p != null)
            {
                itemTexture = p.image;
                itemName = p.name;
            }
            else if (f != null)
            {
                itemTexture = f.image;
                itemName = f.name;
            }
            else if (c != null)
            {
                itemTexture = c.image;
                itemName = c.name;
            }
            else
                itemName = string.Empty;

            DataListItem dataList = new DataListItem(3);
            dataList.attributes[0] = itemTexture;
            dataList.attributes[1] = e;
            // Labels count down from the event total. For example, with 5 events, an event whose
            // Index is 1 is shown as "# 4".
            dataList.attributes[2] = ("# " + (robot.aniSlideShow.eventCount - e.Index));

            _EventList.AddItem();
            _EventList.Bind(index, dataList);
            _EventList.items[index++].tooltipText = itemName;
        }
        _EventList.UpdateItems();
    }

    /// <summary>
    /// Adds or updates a Move event for the selected object, chosen in the order group, part,
    /// fixer, cable. With an event selected, the New flag adds a new event and the Edit flag saves
    /// the selected event's end position. With no event selected, the insertion index is first
    /// restored from _prevEventIndex. The event's object is then put on the gizmo, and the list
    /// switches to the edited state.
    /// </summary>
    private void AddMoveEvent()
    {
        GameObject m_target = null;
        if (_selectedGroup != null)
            m_target = _selectedGroup.gameObject;
        else if (_selectedPart != null)
            m_target = _selectedPart.gameObject;
        else if (_selectedFixer != null)
            m_target = _selectedFixer.gameObject;
        else if (_selectedCable != null)
            m_target = _selectedCable.gameObject;

        if (m_target == null)
            return;

        if (_selectedEvent != null)
        {
            if (_eventFlag == EventState.New)
            {
                AniSlideEvent m_event = robot.aniSlideShow.AddEvent(m_target, AniSlideEvent.Type.Move);
                robot.aniSlideShow.currentEvent = m_event;
                _selectedEvent = m_event;
            }
            else if (_eventFlag == EventState.Edit)
            {
                _selectedEvent.SaveEndMove();
            }
        }
        else
        {
            // currentIndexNC is restored from _prevEventIndex before AddEvent, which sets the
            // index the new event is added relative to.
            robot.aniSlideShow.currentIndexNC = _prevEventIndex;

            AniSlideEvent m_event = robot.aniSlideShow.AddEvent(m_target, AniSlideEvent.Type.Move);
            robot.aniSlideShow.currentEvent = m_event;
            _selectedEvent = m_event;
        }

        gizmo.AddObject(_selectedEvent.GetComponent<BaseObject>(), false);

        _eventEdited = true;
        _visibleSelectedGUI = true;
        DrawEventList();

        EventSelection = SelectionType.EventEdited;
    }

    private void AddHideEvent()
    {
        AddHideEvent(false);
    }

    /// <summary>
    /// Makes sure the selected object has a visibility event, and unless a_auto is set, also a Move
    /// event. Existing Visible or VisibleAll events get SaveView so they hold the current view.
    /// SaveEvent passes a_auto as true, which adds no Move event and keeps the current selection.
    /// </summary>
    private void AddHideEvent(bool a_auto)
    {
        GameObject m_target = null;
        if (_selectedGroup != null)
            m_target = _selectedGroup.gameObject;
        else if (_selectedPart != null)
            m_target = _selectedPart.gameObject;
        else if (_selectedFixer != null)
            m_target = _selectedFixer.gameObject;
        else if (_selectedCable != null)
            m_target = _selectedCable.gameObject;

        if (m_target == null)
            return;

        AniSlideEvent[] m_events = m_target.GetComponents<AniSlideEvent>();
        AniSlideEvent m_slideEvent = null;
        AniSlideEvent m_moveEvent = null;

        // If several visibility events exist on the object, the last one in component order
        // becomes m_slideEvent, but each of them still gets SaveView.
        foreach (AniSlideEvent e in m_events)
        {
            if (e.type == AniSlideEvent.Type.Visible)
            {
                m_slideEvent = e;

                e.SaveView();
            }
            if (e.type == AniSlideEvent.Type.VisibleAll)
            {
                m_slideEvent = e;

                e.SaveView();
            }
            if (e.type == AniSlideEvent.Type.Move)
                m_moveEvent = e;
        }

        if (m_slideEvent == null)
        {
            m_slideEvent = robot.aniSlideShow.AddEvent(m_target, AniSlideEvent.Type.Visible);
            _eventEdited = true;
        }

        if (m_moveEvent == null && !a_auto)
        {
            m_moveEvent = robot.aniSlideShow.AddEvent(m_target, AniSlideEvent.Type.Move);
            _eventEdited = true;
        }

        if (!a_auto)
        {
            _selectedEvent = m_slideEvent;
            robot.aniSlideShow.currentEvent = _selectedEvent;
        }

        DrawEventList();

        EventSelection = SelectionType.EventEdited;
    }

    /// <summary>
    /// Works only on a selected group. It adds a VisibleAll event and makes it the current event
    /// and the selection, without touching the gizmo.
    /// </summary>
    private void AddGroupHideEvent()
    {
        GameObject m_target = null;
        if (_selectedGroup != null)
            m_target = _selectedGroup.gameObject;

        if (m_target == null)
            return;

        AniSlideEvent m_slideEvent = robot.aniSlideShow.AddEvent(m_target, AniSlideEvent.Type.VisibleAll);
        robot.aniSlideShow.currentEvent = m_slideEvent;
        SelectObject(m_slideEvent.GetComponent<BaseObject>(), false);

        _selectedEvent = m_slideEvent;

        _eventEdited = true;

        DrawEventList();
    }

    /// <summary>
    /// Uses InsertEvent rather than AddEvent, so aniSlideShow decides the position. The new Move
    /// event is selected and put on the gizmo for editing. The list is not redrawn here.
    /// </summary>
    private void InsertMoveEvent()
    {
        GameObject m_target = null;
        if (_selectedGroup != null)
            m_target = _selectedGroup.gameObject;
        else if (_selectedPart != null)
            m_target = _selectedPart.gameObject;
        else if (_selectedFixer != null)
            m_target = _selectedFixer.gameObject;
        else if (_selectedCable != null)
            m_target = _selectedCable.gameObject;

        if (m_target == null)
            return;

        AniSlideEvent m_event = robot.aniSlideShow.InsertEvent(m_target, AniSlideEvent.Type.Move);
        robot.aniSlideShow.currentEvent = m_event;
        SelectObject(m_event.GetComponent<BaseObject>(), false);

        _selectedEvent = m_event;
        gizmo.AddObject(m_event.GetComponent<BaseObject>(), false);

        _eventEdited = true;
    }

    /// <summary>
    /// Inserts a Visible event for the selected object and selects it. Unlike InsertMoveEvent, it
    /// neither uses the gizmo nor sets _eventEdited.
    /// </summary>
    private void InsertHideEvent()
    {
        GameObject m_target = null;
        if (_selectedGroup != null)
            m_target = _selectedGroup.gameObject;
        else if (_selectedPart != null)
            m_target = _selectedPart.gameObject;
        else if (_selectedFixer != null)
            m_target = _selectedFixer.gameObject;
        else if (_selectedCable != null)
            m_target = _selectedCable.gameObject;

        if (m_target == null)
            return;

        AniSlideEvent m_event = robot.aniSlideShow.InsertEvent(m_target, AniSlideEvent.Type.Visible);
        robot.aniSlideShow.currentEvent = m_event;
        SelectObject(m_event.GetComponent<BaseObject>(), false);

        _selectedEvent = m_event;
    }

    /// <summary>
    /// Rebuilds eventOrders after a drag in the list, taking the Move events in the list's new row
    /// order. Events are moved out of eventOrders into a_eventList, along with the visibility
    /// events that belong with them. Whatever is left is appended at the end, and the result
    /// replaces eventOrders.
    /// </summary>
    private void EventOnDrop()
    {
        ArrayList a_eventList = new ArrayList();
        for (int m_index = 0; m_index < _EventList.items.Count; m_index++)
        {
            DataListItem m_item = _EventList.items[m_index].GetData();

            AniSlideEvent m_event = (AniSlideEvent)m_item.attributes[1];
            if (m_event == null)
            {
                Debug.Log("m_event is null");
                continue;
            }

            // Moves any visibility events now at the front of eventOrders into the new list. The
            // index is stepped back after each Remove because later entries shift down, and the
            // loop stops at the first event that is not a visibility event.
            int m_eventCount = robot.aniSlideShow.eventCount;
            for (int i = 0; i < m_eventCount; i++)
            {
                AniSlideEvent m_ev = (AniSlideEvent)robot.aniSlideShow.eventOrders[i];
                if (m_ev == null)
                    break;

                if (m_ev.type == AniSlideEvent.Type.Visible || m_ev.type == AniSlideEvent.Type.VisibleAll)
                {
                    a_eventList.Add(m_ev);
                    robot.aniSlideShow.eventOrders.Remove(m_ev);
                    i--;
                    continue;
                }
                else
                {
                    break;           // break for loop when NOT Visible or VisibleAll
                }
            }

            m_eventCount = robot.aniSlideShow.eventCount;
            for (int i = 0; i < m_eventCount; i++)
            {
                AniSlideEvent m_ev = (AniSlideEvent)robot.aniSlideShow.eventOrders[i];

                // Only Move events are matched, so a row whose event is not a Move contributes
                // nothing in this pass.
                if (m_event.type == AniSlideEvent.Type.Move && m_event == m_ev)
                {
                    BaseObject m_baseObject = m_event.GetComponent<BaseObject>();
                    a_eventList.Add(m_ev);
                    robot.aniSlideShow.eventOrders.Remove(m_ev);

                    // After the Remove, index i holds the event that followed the moved one. If
                    // the list has ended there, there is nothing to pair with.
                    if (i >= robot.aniSlideShow.eventCount)
                        break;

                    m_ev = (AniSlideEvent)robot.aniSlideShow.eventOrders[i];
                    // A visibility event of the same object that directly followed the Move event
                    // is carried along right after it.
                    if (m_ev.type == AniSlideEvent.Type.Visible || m_ev.type == AniSlideEvent.Type.VisibleAll)
                    {
                        if (m_ev.GetComponent<BaseObject>() == m_baseObject)
                        {
                            a_eventList.Add(robot.aniSlideShow.eventOrders[i]);
                            robot.aniSlideShow.eventOrders.RemoveAt(i);
                        }
                    }

                    break;          // break for loop when event is same
                }
            }

            // Keeps the object's visibility event after its latest Move event in the new list. For
            // example, [M1, V, M2], with both moves and V on one object, gives m_tempIndex 2, so V
            // is removed and inserted at 2, giving [M1, M2, V].
            AniSlideEvent[] m_eventInBase = m_event.gameObject.GetComponents<AniSlideEvent>();
            AniSlideEvent m_slideTemp = null;
            int m_tempIndex = -1;
            foreach (AniSlideEvent ev in m_eventInBase)
            {
                if (ev.type == AniSlideEvent.Type.Move && a_eventList.IndexOf(ev) > m_tempIndex)
                {
                    m_tempIndex = a_eventList.IndexOf(ev);
                }
                else if (ev.type == AniSlideEvent.Type.Visible || ev.type == AniSlideEvent.Type.VisibleAll)
                {
                    m_slideTemp = ev;
                }

            }
            if (m_slideTemp != null && a_eventList.Contains(m_slideTemp))
            {
                if (a_eventList.IndexOf(m_slideTemp) < m_tempIndex)
                {
                    a_eventList.Remove(m_slideTemp);
                    a_eventList.Insert(m_tempIndex, m_slideTemp);
                }
            }
        }

        // Events never reached by the loops above keep their relative order at the end.
        if (robot.aniSlideShow.eventCount > 0)
        {
            for (int i = 0; i < robot.aniSlideShow.eventCount; i++)
            {
                a_eventList.Add(robot.aniSlideShow.eventOrders[i]);
            }
        }

        robot.aniSlideShow.eventOrders = a_eventList;
        // SetShowIndex runs after the new order is assigned, so it works from the rebuilt list.
        robot.aniSlideShow.SetShowIndex();

        DrawEventList();

        // Resetting _prevEventListID and calling onPick with null clears the list pick after the
        // rebuild.
        _prevEventListID = -1;
        _EventList.onPick(null);
    }

    /// <summary>
    /// Cancels event editing. An event still in the New state is deleted. Otherwise its stored
    /// view, start position and end position are reloaded, discarding unsaved gizmo changes. The
    /// coroutine finishes in its first step.
    /// </summary>
    private IEnumerator _ExitEventEdit()
    {
        gizmo.ClearObject();

        if (_eventFlag == EventState.New)
        {
            DeleteEvent();
        }
        else
        {
            LoadEvent();
            _selectedEvent.LoadEndMove();
        }

        EventSelection = (_selectedEvent != null ? SelectionType.Event : SelectionType.None);
        _eventEdited = false;
        _eventFlag = EventState.None;

        yield break;
    }

    /// <summary>
    /// Commits the event being edited. For a Move event, the old start position is read before
    /// SaveStartMove so the shift can be measured. For a group, later child events get their stored
    /// view moved by the same amount. For example, a start change from (0,0,0) to (1,0,0) shifts
    /// every child event with Index at or above the selected one by (1,0,0).
    /// </summary>
    private void SaveEvent()
    {
        if (_selectedEvent == null)
            return;

        _selectedEvent.SaveView();

        if (_selectedEvent.type == AniSlideEvent.Type.Move)
        {
            Vector3 m_pos = _selectedEvent.startMovePos;
            _selectedEvent.SaveStartMove();

            Group m_group = _selectedEvent.GetComponent<Group>();
            if (m_group != null)
            {
                Vector3 m_viewMove = _selectedEvent.startMovePos - m_pos;

                AniSlideEvent[] m_events = m_group.GetComponentsInChildren<AniSlideEvent>();
                foreach (AniSlideEvent ev in m_events)
                {
                    // Events on the group itself are skipped, as are child events that come before
                    // this one, because only later events see the shifted position.
                    if (ev.transform == m_group.transform || ev.Index < _selectedEvent.Index)
                        continue;

                    ev.SaveViewMove(m_viewMove);
                }
            }
        }

        // Index is resynchronised with the event's actual position in eventOrders.
        _selectedEvent.Index = robot.aniSlideShow.eventOrders.IndexOf(_selectedEvent);

        // Passes true so a visibility event is ensured without adding a Move event or changing the
        // selection.
        AddHideEvent(true);

        gizmo.ClearObject();

        EventSelection = SelectionType.Event;
        Edited = true;
        _eventEdited = false;
        _eventFlag = EventState.None;
    }

    /// <summary>
    /// Restores the selected event's saved view, and for Move events its start position, refreshing
    /// the gizmo to match.
    /// </summary>
    private void LoadEvent()
    {
        _selectedEvent.LoadView();

        if (_selectedEvent.type == AniSlideEvent.Type.Move)
        {
            _selectedEvent.LoadStartMove();
            gizmo.Refresh();
        }

        _eventEdited = false;
    }

    /// <summary>
    /// Deletes the current event through the parameterless RemoveEvent. Its object, move delta and
    /// Index are read first, since they are needed afterwards. If the object then has a single
    /// AniSlideEvent left, that one is removed too, and a group's later child events are shifted by
    /// the move delta. Otherwise the object's visibility event is pulled up to sit directly after
    /// its latest Move event.
    /// </summary>
    private void DeleteEvent()
    {
        if (_selectedEvent == null)
            return;

        BaseObject b = _selectedEvent.GetComponent<BaseObject>();

        Vector3 vec = _selectedEvent.endMovePos - _selectedEvent.startMovePos;
        int index = _selectedEvent.Index;

        robot.aniSlideShow.RemoveEvent();

        AniSlideEvent[] m_eventsInBase = b.GetComponents<AniSlideEvent>();
        if (m_eventsInBase.Length == 1)
        {
            robot.aniSlideShow.RemoveEvent(m_eventsInBase[0]);

            Group m_group = b.GetComponent<Group>();
            if (m_group != null)
            {
                AniSlideEvent[] m_events = m_group.GetComponentsInChildren<AniSlideEvent>();
                foreach (AniSlideEvent ev in m_events)
                {
                    if (ev.transform == m_group.transform || ev.Index < index) continue;

                    ev.SaveViewMove(vec);
                }
            }
        }
        else
        {
            AniSlideEvent m_slideTemp = null;
            int m_tempIndex = -1;
            foreach (AniSlideEvent ev in m_eventsInBase)
            {
                if (ev.type == AniSlideEvent.Type.Move && robot.aniSlideShow.eventOrders.IndexOf(ev) > m_tempIndex)
                {
                    m_tempIndex = robot.aniSlideShow.eventOrders.IndexOf(ev);
                }
                else if (ev.type == AniSlideEvent.Type.Visible || ev.type == AniSlideEvent.Type.VisibleAll)
                {
                    m_slideTemp = ev;
                }
            }
            if (m_slideTemp != null && robot.aniSlideShow.eventOrders.Contains(m_slideTemp))
            {
                // The visibility event only moves when it sits more than one place after the last
                // Move event. For example, a Move at 3 and a visibility event at 6 puts the
                // visibility event at 4, and SetEventIndex then renumbers all events.
                if (robot.aniSlideShow.eventOrders.IndexOf(m_slideTemp) > m_tempIndex + 1)
                {
                    robot.aniSlideShow.eventOrders.Remove(m_slideTemp);
                    robot.aniSlideShow.eventOrders.Insert(m_tempIndex + 1, m_slideTemp);
                    robot.aniSlideShow.SetEventIndex();
                }
            }
        }
        DrawEventList();

        // The selection follows currentMoveEvent, and the view is cleared when there is none.
        AniSlideEvent e = robot.aniSlideShow.currentMoveEvent;
        if (e == null)
        {
            ClearSelection();
        }
        else
        {
            SelectObject(e.GetComponent<BaseObject>(), false, e);
        }

        _selectedEvent = e;

        Edited = true;
        _eventEdited = false;
    }

    /// <summary>
    /// For a Move event, restores the object to where it stood before this move. It uses the start
    /// position of the same object's closest earlier Move event still in eventOrders, or the
    /// object's saved transform if there is none. _eventEdited is set even when nothing was reset.
    /// </summary>
    private void ResetEvent()
    {
        if (_selectedEvent != null && _selectedEvent.type == AniSlideEvent.Type.Move)
        {
            AniSlideEvent[] m_eventInBase = _selectedEvent.gameObject.GetComponents<AniSlideEvent>();
            AniSlideEvent m_tempMove = null;
            foreach (AniSlideEvent e in m_eventInBase)
            {
                int m_ord = robot.aniSlideShow.eventOrders.IndexOf(e);
                // m_tempOrd is the position of the best candidate so far, so each accepted event
                // must come later in eventOrders than the previous one, while still coming before
                // the selected event.
                int m_tempOrd = robot.aniSlideShow.eventOrders.IndexOf(m_tempMove);
                if (e.type != AniSlideEvent.Type.Move || m_ord == -1)
                    continue;

                if (m_ord < _selectedEvent.Index && m_ord > m_tempOrd)
                {
                    m_tempMove = e;
                }
            }

            if (m_tempMove != null)
            {
                m_tempMove.LoadStartMove();
            }
            else
            {
                _selectedEvent.GetComponent<BaseObject>().LoadTransform();
            }

            // The gizmo is refreshed only while it holds movable objects.
            if (gizmo.MovableObjectCount != 0)
                gizmo.Refresh();
        }

        _eventEdited = true;
    }

    /// <summary>
    /// Scans every BaseObject under the robot for objects whose only AniSlideEvent is a Visible or
    /// VisibleAll event still in eventOrders. Each gets a Move event added at that event's Index
    /// and aligned to its view, keeping the pairing that AddHideEvent sets up.
    /// </summary>
    private void CheckHideEventOnly()
    {
        BaseObject[] m_baseObjects = robot.GetComponentsInChildren<BaseObject>();
        foreach (BaseObject m_base in m_baseObjects)
        {
            AniSlideEvent[] m_aniSlideEvents = m_base.GetComponents<AniSlideEvent>();

            if (m_aniSlideEvents.Length == 1)
            {
                int index = robot.aniSlideShow.eventOrders.IndexOf(m_aniSlideEvents[0]);
                if (index >= 0)
                {
                    if (m_aniSlideEvents[0].type == AniSlideEvent.Type.VisibleAll ||
                        m_aniSlideEvents[0].type == AniSlideEvent.Type.Visible)
                    {
                        AniSlideEvent addEvent = robot.aniSlideShow.AddEvent(m_base.gameObject, AniSlideEvent.Type.Move, m_aniSlideEvents[0].Index);
                        addEvent.ViewAlign(m_aniSlideEvents[0]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Parameterless entry point that forwards true to ViewAlign.
    /// </summary>
    private void ViewAlign()
    {
        ViewAlign(true);
    }
}
