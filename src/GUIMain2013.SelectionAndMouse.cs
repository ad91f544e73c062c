/*
 * Handles object selection and mouse and touch input for a robot editor that runs in Assembly,
 * History or Preview mode. A left-button release first ends a gizmo drag, then drops a newly added
 * part or group, and otherwise selects objects by drag rectangle or raycast. SelectObject sorts
 * the picked object by its components into one kind (part or group, fixer, cable, port, or snap
 * point), sets the matching _selected field and sets up the gizmo pivot, hinge window and, in
 * History mode, the AniSlideEvent to edit. ClearSelection undoes that shared state and must run
 * before a new selection of another kind. Moving, dragging, scrolling and pinching place added
 * objects or drive the orbit camera.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Reflection;
using System.Linq;

public partial class GUIMain2013 : GUIMainMiddle
{
    /// <summary>
    /// Coroutine wrapper that History-mode clicks pass to OnNotSaveEvent; it resets the edit flag
    /// and the remembered event index to -1, then clears in a single step.
    /// </summary>
    System.Collections.IEnumerator _ClearSelection()
    {
        _eventEdited = false;
        _prevEventIndex = -1;

        ClearSelection();
        yield break;
    }

    /// <summary>
    /// Clears the gizmo before anything else, so the gizmo is emptied even when the lists are null
    /// and the method returns early.
    /// </summary>
    void ClearSelection()
    {
        gizmo.ClearObject();

        // The remaining steps use both _selectedObjects and _coSelectedObjects.
        if (_selectedObjects == null)
            return;

        // The selected and coSelected flags are reset before the lists are emptied, so no object
        // keeps a flag set after it leaves the lists; null entries are skipped.
        foreach (BaseObject bo in _selectedObjects)
        {
            if (bo != null)
                bo.selected = false;
        }
        foreach (BaseObject bo in _coSelectedObjects)
        {
            if (bo != null)
                bo.coSelected = false;
        }
        _selectedObjects.Clear();
        _coSelectedObjects.Clear();

        _visibleSelectedGUI = false;

        _selectedPart = null;
        _selectedFixer = null;
        _selectedCable = null;
        _selectedGroup = null;
        _selectedSnap = null;
        _selectedPort = null;
        _selectedEvent = null;

        // When the pointer is over the area checked as "Menu", the object list's item states and
        // picks are left as they are.
        if (MousePositionCheck("Menu") == false)
        {
            for (int i = 0; i < _ObjectList.items.Count; i++)
            {
                _ObjectList.items[i].GetComponent<UIListItem3>().SelectedState = SelectedState.Deselected;
                // This runs once per item, so with an empty list the picks are not reset.
                _ObjectList.ResetPickedItems();
            }
        }
        _selState = SelectionType.None;

        // In Assembly mode the bottom panel is reset to the default image with an empty name and
        // reopened for SelectionType.None.
        if (currentMode == Mode.Assembly)
        {
            _BottomAssembly._image = defaultImage;
            _BottomAssembly._name = string.Empty;
            _BottomAssembly.Open(_selState);
        }
        GetTransform(null);
        _BottomHistory.Close();

        // In History mode the same menu check applies before the event list picks are reset and
        // the robot is readied for editing.
        if (currentMode == Mode.History && MousePositionCheck("Menu") == false)
        {
            _EventList.ResetPickedItems();
            robot.ReadyToEdit();
            _prevEventListID = -1;
        }
    }

    /// <summary>
    /// Coroutine wrapper so a selection with an explicit event can be started through
    /// OnNotSaveEvent.
    /// </summary>
    System.Collections.IEnumerator _SelectObject(BaseObject bo, bool add, AniSlideEvent e)
    {
        SelectObject(bo, add, e);
        yield break;
    }

    /// <summary>
    /// Passes no event, so the check that ignores a reselect of the only selected object applies.
    /// </summary>
    void SelectObject(BaseObject bo, bool add)
    {
        SelectObject(bo, add, null);
    }

    /// <summary>
    /// Returns early for null, and in Assembly mode for objects that are not selectable; an
    /// invisible object in Assembly mode selects nothing and clears the selection unless add is
    /// true.
    /// </summary>
    void SelectObject(BaseObject bo, bool add, AniSlideEvent a_SelectedEvent)
    {
        if (bo == null)
            return;
        if (bo.selectable == false && currentMode == Mode.Assembly)
            return;
        if (_currentMode == Mode.Assembly)
        {
            if (bo.visible == false)
            {
                if (add == false)
                    ClearSelection();
                return;
            }
        }

        _hidedObject = null;

        //2013.6.21 不重選相同的零件
        if (_selectedObjects.IndexOf(bo) >= 0 && add == true)
            return;
        // With an event given, the sole selected object is selected again so that event can be
        // applied; without one, nothing changes.
        if (_selectedObjects.Count == 1 && _selectedObjects.IndexOf(bo) >= 0 && a_SelectedEvent == null)
            return;

        // The current event index is stored before ClearSelection nulls _selectedEvent; with no
        // event selected the earlier value is kept for the fallback below.
        if (currentMode == Mode.History)
            _prevEventIndex = _selectedEvent != null ? _selectedEvent.Index : _prevEventIndex;

        // The hinge angle readout starts again from 0 degrees for every new selection.
        _hingeAngle.Degree = 0;
        _hingeAngle.UpdateLabel();

        if (add == false)
            ClearSelection();

        // The branches are tried in order part or group, fixer, cable, port, and the last case
        // treats the hit as a snap point through its parent; an object with both Part and Fixer
        // takes the part branch.
        Part part = bo.GetComponent<Part>();
        Fixer fixer = bo.GetComponent<Fixer>();
        Cable cable = bo.GetComponent<Cable>();
        Group group = bo.GetComponent<Group>();
        Port port = bo.GetComponent<Port>();
        CtrlTable table = bo.GetComponent<CtrlTable>();

        //2013.7.16 change part from higlighting to box render.
        if (part != null || group != null)
        {
            // Kinds are never mixed: if the current selection is not a part or group, it is
            // dropped even when add is true.
            if (_selectedPart == null && _selectedGroup == null)
                ClearSelection();

            // Only Assembly mode hands parts to the gizmo, and add is passed through so
            // multi-selection moves together.
            if (_currentMode == Mode.Assembly)
                gizmo.AddObject(bo, add);

            _selectedPart = part;
            _selectedGroup = group;
            _selectedFixer = null;
            _selectedCable = null;
            _selectedSnap = null;
            _selectedPort = null;
            // The table field takes whatever CtrlTable the same object carries, which may be none.
            _selectedTable = table;

            CloseHingeWindow();
        }

        else if (fixer != null)
        {
            if (_selectedFixer == null)
                ClearSelection();

            _selectedPart = null;
            _selectedGroup = null;
            _selectedFixer = fixer;
            _selectedCable = null;
            _selectedSnap = null;
            _selectedPort = null;
            _selectedTable = null;

            // A fixer gets a pivot gizmo and the hinge window only when it is the first selected
            // object in Assembly mode; an additional fixer clears the gizmo and closes the window.
            if (_selectedObjects.Count == 0 && currentMode == Mode.Assembly)
            {
                // The gizmo moves the topmost SnapObject ancestor below _BaseTransform, so the
                // whole connected assembly turns around the fixer.
                SnapObject so_Fixer = SnapObject.GetFinalParent(_selectedFixer.GetComponent<SnapObject>(), _BaseTransform);
                gizmo.AddObject(so_Fixer.GetComponent<BaseObject>(), false);

                Transform t_Rotation_Fixer_Center = null; //the transform as fixer's body center
                // For a name containing "Body" the pivot is the second ShapeObject found in the
                // fixer's children; otherwise it is the fixer's first child transform.
                if (_selectedFixer.name.Contains("Body"))
                {
                    ShapeObject[] shapes = _selectedFixer.GetComponentsInChildren<ShapeObject>();
                    t_Rotation_Fixer_Center = shapes[1].transform;
                }
                else
                    t_Rotation_Fixer_Center = _selectedFixer.transform.GetChild(0);

                // When no center transform is found, the fixer's own object becomes the pivot.
                if (t_Rotation_Fixer_Center != null)
                {
                    gizmo.pivotObject = t_Rotation_Fixer_Center.gameObject;
                }
                else
                    gizmo.pivotObject = _selectedFixer.gameObject;

                gizmo.mode = GizmoController.Mode.Pivot;
                gizmo.Refresh();

                OpenHingeWindow();
            }
            else
            {
                gizmo.ClearObject();
                CloseHingeWindow();
            }
        }

        else if (cable != null)
        {
            // Same kind rule as for parts: a selection of another kind is dropped first.
            if (_selectedCable == null)
                ClearSelection();

            _selectedPart = null;
            _selectedGroup = null;
            _selectedFixer = null;
            _selectedCable = cable;
            _selectedSnap = null;
            _selectedPort = null;
            _selectedTable = null;

            CloseHingeWindow();
        }

        else if (port != null)
        {
            // A port always clears first, so at most one port is selected, even when add is true.
            ClearSelection();

            _selectedPart = null;
            _selectedGroup = null;
            _selectedFixer = null;
            _selectedCable = null;
            _selectedSnap = null;
            _selectedPort = port;
            _selectedTable = null;

            CloseHingeWindow();
        }

        else
        {
            // Here the hit is treated as a hole collider whose parent carries the SnapPoint.
            if( _selectedSnap == null )
                ClearSelection();

            _selectedSnap = bo.transform.parent.GetComponent<SnapPoint>();

            // With Ctrl held, the mating snap point across the joint is selected instead and the
            // clicked object becomes co-selected; if the mating point has no child object, the
            // original pick is restored.
            if ((CurrentKeyCombine & KeyCombine.Ctrl) == KeyCombine.Ctrl)
            {
                if (_selectedSnap.otherSnapPoint != null)
                {
                    BaseObject bo2 = bo;
                    SnapPoint sp2 = _selectedSnap;

                    _selectedSnap = _selectedSnap.otherSnapPoint;
                    bo = _selectedSnap.childBaseObject;
                    if (bo != null)
                    {
                        bo2.coSelected = true;
                        _coSelectedObjects.Add(bo2);
                    }
                    else
                    {
                        bo = bo2;
                        _selectedSnap = sp2;
                    }
                }
            }

            // Like a fixer, a snap point gets the pivot gizmo and hinge window only as the first
            // selected object; with Ctrl this is the mating point.
            if (_selectedObjects.Count == 0)
            {
                //2013.12.23 add for inverse of pivot.
                SnapObject so = SnapObject.GetFinalParent(_selectedSnap.GetComponent<SnapObject>(), _BaseTransform);
                gizmo.AddObject(so.GetComponent<BaseObject>(), false);

                gizmo.pivotObject = _selectedSnap.gameObject;
                gizmo.mode = GizmoController.Mode.Pivot;
                gizmo.Refresh();

                OpenHingeWindow();
            }
            else
            {
                gizmo.ClearObject();
                CloseHingeWindow();
            }

            _selectedPart = null;
            _selectedGroup = null;
            _selectedFixer = null;
            _selectedCable = null;
            _selectedPort = null;
            _selectedTable = null;
        }

        // bo may be the mating object chosen by the Ctrl branch rather than the one clicked.
        bo.selected = true;
        _selectedObjects.Add(bo);

        _visibleSelectedGUI = true;

        if (currentMode == Mode.Assembly)
        {
            _isSelectChange = true;
        }

        // Only part, group, fixer or cable selections choose an event; ports and snap points leave
        // the event state unchanged.
        if (currentMode == Mode.History)
        {
            if (_selectedPart != null || _selectedFixer != null || _selectedCable != null || _selectedGroup != null)
            {
                // Reached only when nothing cleared the selection above, since ClearSelection
                // nulls _selectedEvent.
                if (_selectedEvent != null)
                {
                    Debug.Log((_selectedEvent && _selectedEvent.gameObject ? "- Already -- Selected Event : " + _selectedEvent.gameObject.name + ", Type : " + _selectedEvent.type + ", Index : " + _selectedEvent.Index : ""));
                    EventSelection = SelectionType.Event;
                }
                else
                {
                    // An explicit event also moves the slideshow's current index to that event.
                    if( a_SelectedEvent != null )
                    {
                        _selectedEvent = a_SelectedEvent;
                        robot.aniSlideShow.currentIndex = _selectedEvent.Index;
                    }
                    else
                    {
                        // One of the four fields is set here; for an object with both Part and
                        // Group the group's events are used, as it is checked last.
                        AniSlideEvent[] allEvents = null;
                        if (_selectedPart != null)
                            allEvents = _selectedPart.GetComponents<AniSlideEvent>();
                        if (_selectedFixer != null)
                            allEvents = _selectedFixer.GetComponents<AniSlideEvent>();
                        if (_selectedCable != null)
                            allEvents = _selectedCable.GetComponents<AniSlideEvent>();
                        if (_selectedGroup != null)
                            allEvents = _selectedGroup.GetComponents<AniSlideEvent>();

                        // The last Move event with a non-negative index on the object wins.
                        foreach (AniSlideEvent e in allEvents)
                        {
                            if (e.type == AniSlideEvent.Type.Move)
                                if (e.Index >= 0)
                                {
                                    _selectedEvent = e;
                                }
                        }
                    }

                    if (_selectedEvent != null)
                    {
                        EventSelection = SelectionType.Event;
                        RefreshHistoryEvents();
                    }
                    else
                    {
                        // No Move event exists for the object, so the editor falls back to the
                        // previously selected event.
                        AniSlideEvent aniEvent;

                        // The index stored at entry picks the fallback event.
                        aniEvent = robot.aniSlideShow.GetEvent(_prevEventIndex);


                        // If that event is a Move whose next event on the same object is not a
                        // Move, the editor moves to that next event.
                        if (aniEvent != null && aniEvent.type == AniSlideEvent.Type.Move)
                        {
                            // Example: the stored index 5 is a Move on object X and event 6 is a
                            // Rotate on X, so index 6 becomes the event to edit.
                            AniSlideEvent nextEvent = robot.aniSlideShow.NextEvent(aniEvent);
                            if (nextEvent != null && nextEvent.gameObject == aniEvent.gameObject && nextEvent.type != AniSlideEvent.Type.Move)
                                _prevEventIndex = nextEvent.Index;
                        }

                        // The fallback index is set through currentIndexNC and the state becomes
                        // ToEditEvent instead of Event.
                        robot.aniSlideShow.currentIndexNC = _prevEventIndex;
                        EventSelection = SelectionType.ToEditEvent;
                    }
                }

            }
        }
    }

    /// <summary>
    /// A left release is handled in this order: end a gizmo drag, drop an added part, drop an added
    /// group, else a selection click.
    /// </summary>
    protected override void OnMouseUp()
    {
        if (Input.GetMouseButtonUp(0))
        {
            // Clearing the axis and drag flag first ends the drag before any snapping or undo
            // step.
            if (gizmo.mouseDrag)
            {
                gizmo.selectedGizmoAxis = null;
                gizmo.mouseDrag = false;

                if (currentMode == Mode.Assembly)
                {
                    _drawDragArea = true;

                    if (_magneticSnap)
                    {
                        // Each selected object contributes its own SnapObject or, failing that,
                        // its parent's, as for a snap point; objects with neither are left out.
                        ArrayList soArr = new ArrayList();
                        foreach (BaseObject bo in _selectedObjects)
                        {
                            SnapObject so = bo.GetComponent<SnapObject>();                           

                            if (so == null)
                            {
                                so = bo.transform.parent.GetComponent<SnapObject>();
                                if (so != null)
                                {
                                    soArr.Add(so);
                                }
                            }
                            else
                            {
                                soArr.Add(so);
                            }
                        }
                        //2013.8.27
                        if (SnapObject.SnapMove((SnapObject[])soArr.ToArray(typeof(SnapObject)), _BaseTransform))
                        {
                            Debug.Log("Snap Move OK");
                            _soundPlayer.PlayOneShot(tickSound);
                        }

                        gizmo.Refresh();

                        // A second array is built from the same list for the trigger-off
                        // coroutine.
                        StartCoroutine(SnapTriggerOff((SnapObject[])soArr.ToArray(typeof(SnapObject))));
                    }

                    // The transform is saved before the undo entry is written so the entry records
                    // the final position.
                    gizmo.SaveTransform();
                    GetTransform(_selectedObjects);

                    // Normal moves record undo for the whole selection; pivot moves record it only
                    // for _undoBaseObject, once, and then clear that reference.
                    if (gizmo.mode != GizmoController.Mode.Pivot)
                        SetState(UndoStatus.To);
                    else
                    {
                        if (_undoBaseObject != null)
                        {
                            SetState(UndoStatus.To, _undoBaseObject);
                            _undoBaseObject = null;
                        }
                    }
                }
                else if (currentMode == Mode.History)
                {
                    // History mode only marks the event as edited and writes no undo entry.
                    _eventEdited = true;
                }
                else if (currentMode == Mode.Preview)
                {
                    gizmo.SaveTransform();
                    // Preview mode records undo for every object the gizmo moved.
                    SetState(UndoStatus.To, (BaseObject[])gizmo.MovableObject.ToArray(typeof(BaseObject)));
                }
            }
            else if (_addedPart != null)
            {
                // Dropping a placed part fixes its level, saves its transform, adds its default
                // move event and records the addition as an undo step.
                BaseObject bo = _addedPart.GetComponent<BaseObject>();

                bo.SetCopiedLevel(_BaseTransform);
                bo.SaveTransform();
                ResetBasePlane();

                //2013.7.19 add default move event
                AddDefaultEvent(_addedPart.gameObject);
                _addedPart = null;
                _rotationWindow.Close();
                SetStatePrev(UndoStatus.Add, bo);
            }
            else if (_addedGroup != null)
            {
                BaseObject bo = _addedGroup.GetComponent<BaseObject>();

                bo.SetCopiedLevel(_BaseTransform);
                bo.SaveTransform();
                ResetBasePlane();

                //Event.position -= Group.position - copiedPosition
                AniSlideEvent[] arr = _addedGroup.GetComponentsInChildren<AniSlideEvent>();
                foreach (AniSlideEvent ase in arr)
                {
                    // Example: a group copied at (1,0,0) and dropped at (3,0,2) shifts every child
                    // event by (2,0,2).
                    ase.SaveViewMove(bo.transform.position - copiedPosition, Quaternion.identity);
                }

                // add default move event
                AddDefaultEvent(_addedGroup.gameObject, true); //true: with children event do select all

                _addedGroup = null;
                _rotationWindow.Close();
                SetStatePrev(UndoStatus.Add, bo);
            }
            else
            {
                if (_objectSelectable)
                {
                    // The drag rectangle uses GUI coordinates with y downward, so each screen
                    // point is flipped; with a 1080-pixel screen, y 100 becomes 980.
                    if (_drawDragArea && (_dragRect.width > 0 || _dragRect.height > 0))
                    {
                        ClearSelection();
                        int partLayer = LayerMask.NameToLayer("Part");
                        // Only direct children of the robot are tested, by their pivot position,
                        // and they must be active and on the Part layer.
                        foreach (Transform t in robot.transform)
                        {
                            Vector3 v = _3Dcamera.WorldToScreenPoint(t.position);
                            v.y = Screen.height - v.y;
                            if (_dragRect.Contains(v))
                            {
                                BaseObject b = t.GetComponent<BaseObject>();
                                if (b != null && b.gameObject.layer == partLayer && b.gameObject.activeInHierarchy)
                                {
                                    // Additive selection accumulates every object inside the
                                    // rectangle.
                                    SelectObject(b, true);
                                }
                            }
                        }
                    }
                    //don't unselect the object if the event is already located in the 3D scene
                    else if (currentMode != Mode.History || EventSelection != SelectionType.EventEdited)
                    {
                        RaycastHit hit;
                        Ray ray = _3Dcamera.ScreenPointToRay(Input.mousePosition);
                        // Part is always hit; Assembly mode adds Hole and Port so snap points and
                        // ports can be clicked.
                        int layerMask = 1 << LayerMask.NameToLayer("Part");
                        if (_currentMode == Mode.Assembly)
                        {
                            int assemblyLayerMask = 1 << LayerMask.NameToLayer("Hole");
                            int portLayerMask = 1 << LayerMask.NameToLayer("Port");
                            layerMask = layerMask | assemblyLayerMask | portLayerMask;
                        }
                        Collider col = null;
                        if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
                            col = hit.collider;

                        if (col != null)
                        {
                            // History mode always replaces the selection and routes it through
                            // OnNotSaveEvent; other modes add to it while LeftShift is held.
                            if (currentMode == Mode.History)
                                StartCoroutine(OnNotSaveEvent(_SelectObject(col.GetComponent<BaseObject>(), false, null), null));
                            else
                                SelectObject(col.GetComponent<BaseObject>(), Input.GetKey(KeyCode.LeftShift));
                        }

                        //2013.7.24 add menu positon check
                        else if (MousePositionCheck("2D"))
                        {
                            Debug.Log("click on 2D Menu");
                        }

                        else
                        {
                            // In History mode an empty click clears through OnNotSaveEvent, and an
                            // edited event ends the handler here.
                            if (currentMode == Mode.History)
                            {
                                StartCoroutine(OnNotSaveEvent(_ClearSelection(), null));

                                if (_eventEdited)
                                    return;
                            }
                            else
                            {
                                // A Shift click on empty space in Assembly mode keeps the
                                // selection and skips the list refresh.
                                if (currentMode == Mode.Assembly && Input.GetKey(KeyCode.LeftShift))
                                {
                                    return;
                                }
                                ClearSelection();

                                _menuClick = false;

                                Debug.Log("click on Screen");

                                //2013.7.24 add close hinge window
                                CloseHingeWindow();
                            }
                        }
                    }

                    // After any selectable click in Assembly mode the object list is redrawn and
                    // scrolled to match the selection.
                    if (currentMode == Mode.Assembly)
                    {
                        RefreshObjectList();
                        _ObjectList.AutoScroll();
                    }
                }

                // This runs even when objects are not selectable: clicking any part in Preview
                // mode adds every direct child of the robot to the gizmo so the robot moves as
                // one, while a miss empties the gizmo.
                if( currentMode == Mode.Preview)
                {
                    RaycastHit hit;
                    Ray ray = _3Dcamera.ScreenPointToRay(Input.mousePosition);
                    int layerMask = 1 << LayerMask.NameToLayer("Part");
                    if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
                    {
                        foreach (Transform t in robot.transform)
                        {
                            BaseObject bo = t.GetComponent<BaseObject>();
                            if( bo != null )
                                gizmo.AddObject(bo, true);
                        }
                    }
                    else
                    {
                        gizmo.ClearObject();
                    }
                }
            }
        }
        else if (Input.GetMouseButtonUp(1))
        {
        }
    }

    protected override void OnMouseMove()
    {
        GameObject gizmoGameObject = null;
        // An added part follows the cursor on a horizontal plane placed by _basePlane; if the ray
        // misses the plane, the part stays where it is.
        if (_addedPart != null)
        {
            Ray ray = _3Dcamera.ScreenPointToRay(Input.mousePosition);
            Plane gp = new Plane(Vector3.up, _basePlane);
            float d = 0.0f;
            if (gp.Raycast(ray, out d))
            {
                _addedPart.transform.position = ray.GetPoint(d);
            }
            gizmoGameObject = _addedPart.gameObject;
        }

        if (_addedGroup != null)
        {
            Ray ray = _3Dcamera.ScreenPointToRay(Input.mousePosition);
            Plane gp = new Plane(Vector3.up, _basePlane);
            float d = 0.0f;
            if (gp.Raycast(ray, out d))
            {
                _addedGroup.transform.position = ray.GetPoint(d);
            }
            gizmoGameObject = _addedGroup.gameObject;
        }

        // While an object is being placed, the rotation window stays open and arrow or WASD key
        // presses rotate it.
        if (_addedPart != null || _addedGroup != null)
        {
            if (!_rotationWindow.IsOpened)
                _rotationWindow.Open();

            if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W))
            {
                RotateObject(KeyCode.UpArrow, gizmoGameObject);
            }
            else if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S))
            {
                RotateObject(KeyCode.DownArrow, gizmoGameObject);
            }
            else if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A))
            {
                RotateObject(KeyCode.LeftArrow, gizmoGameObject);
            }
            else if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D))
            {
                RotateObject(KeyCode.RightArrow, gizmoGameObject);
            }
            else if (Input.GetKeyDown(KeyCode.Escape))
            {
                // A part takes precedence over a group; after DestroyImmediate the reference
                // compares equal to null under Unity's object equality, so placement counts as
                // ended.
                if (_addedPart != null)
                    DestroyImmediate(_addedPart.gameObject);
                else
                    DestroyImmediate(_addedGroup.gameObject);
                if (_rotationWindow != null)
                    _rotationWindow.Close();
                DrawObjectList();
            }
        }
    }

    protected override void OnMouseDrag()
    {
        Vector2 mousePosition = Input.mousePosition;
        mousePosition.y = Screen.height - mousePosition.y;

        if (Input.GetMouseButton(0))
        {
            // The left button moves the gizmo only once a gizmo drag has begun.
            if (gizmo.mouseDrag)
            {
                gizmo.MouseDragMove();
            }
        }
        else if (Input.GetMouseButton(1))
        {
            // The right button orbits the camera, and the viewpoint is judged again after each
            // move.
            _orbitControl.MouseDragMove();

            JudgeViewpoint();
        }
    }

    protected override void OnMouseWheel()
    {
        // Scrolling over the menu does nothing to the scene.
        if (MousePositionCheck("Menu"))
            return;

        // Only Ctrl alone, tested by equality, takes this path; with Ctrl the wheel never zooms,
        // and a scroll of 0.1 moves the placement plane by -1.5 while an object is being placed.
        if (CurrentKeyCombine == KeyCombine.Ctrl)
        {
            if (_addedPart != null || _addedGroup != null)
                _basePlane += -Input.GetAxis("Mouse ScrollWheel") * 15;
            return;
        }

        _orbitControl.MouseWheelMove();
    }


    /// <summary>
    /// A right release that hits a part looks at it in History mode and returns before the general
    /// LookAtObject call; otherwise it looks at the part while placing, or selects it, adding with
    /// LeftShift.
    /// </summary>
    protected override void OnMouseUpAsButton()
    {
        if (Input.GetMouseButtonUp(1))
        {
            if (_objectSelectable)
            {
                RaycastHit hit;
                Ray ray = _3Dcamera.ScreenPointToRay(Input.mousePosition);
                int layerMask = 1 << LayerMask.NameToLayer("Part");
                if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
                {
                    if (currentMode == Mode.History)
                    {
                        LookAtObject(hit.collider.GetComponent<BaseObject>());
                        return;
                    }
                    else
                    {
                        if (_addedPart != null || _addedGroup != null)
                            LookAtObject(hit.collider.GetComponent<BaseObject>());
                        else
                            SelectObject(hit.collider.GetComponent<BaseObject>(), Input.GetKey(KeyCode.LeftShift));
                    }
                }
                else
                {
                    // A right click that misses every part clears the selection.
                    ClearSelection();
                }
            }
            LookAtObject();
        }
    }

    protected override void OnTouchZoom()
    {
        Touch oneFinger = Input.GetTouch(0);
        Touch twoFinger = Input.GetTouch(1);

        // The pinch compares finger spacing now and one frame earlier: a spread from 200 to 220
        // pixels with distanceFrom 10 moves the offset by -0.01 * 20 * 10 = -2.
        Vector3 curFingerDist = oneFinger.position - twoFinger.position;
        Vector3 lastFingerDist = (oneFinger.position - oneFinger.deltaPosition) - (twoFinger.position - twoFinger.deltaPosition);

        _orbitControl.MoveOffset(-0.01f * (curFingerDist.magnitude - lastFingerDist.magnitude) * _orbitControl.distanceFrom);
    }
}
