/*
 * Records editor edits as undoable commands and drives the camera view presets. Snapshots are
 * taken in two phases: a From call stores each object's starting position and rotation in _army,
 * and a later To call reads the end transforms, shifts any slide-event viewpoints by the same
 * motion and pushes a MoveCommand. Group, UnGroup, Add, Delete and Change run both phases in one
 * call. New commands go on _commands, whose length is capped at _MaxUndoCount, and each new
 * command empties the redo list. Undo and Redo move commands between _commands and _commandsRedo,
 * adjusting UndoCount and RedoCount in step, and backup objects owned by commands that drop off
 * either list are destroyed.
 */
using System.Collections;
using System.Reflection;
using SystemWindows = System.Windows.Forms.Control;

using System.Collections.Generic;

using UnityEngine;

public partial class GUIMain2013 : GUIMainMiddle
{
    public enum AddFlag { Add, Change, None }
    public enum Mode { Main, None = Main, Preview, Assembly, History, Play }
    public enum EventState { Add, New = Add, Edit, None }
    public enum UndoStatus { From, To, Group, UnGroup, Add, Delete, Change }
    private enum CameraMove { Up, Down, Left, Right, None }
    private enum HoleCondition { Movable, NotMovable, WrongNumber, WrongOrder, WrongPart, SamePart }

    /// <summary>
    /// Maps the orbit angles back to a preset name for both view popups. The comparison is exact,
    /// so only angles set exactly by SetView match, and anything else, such as an xAngle of 0.5,
    /// shows "Free".
    /// </summary>
    private void JudgeViewpoint()
    {
        if (_orbitControl.xAngle == 0.0 && _orbitControl.yAngle == 90.0)
        {
            _viewPopupAssembly.selection = "Top"; _viewPopupHistory.selection = "Top";
        }
        else if (_orbitControl.xAngle == 0.0 && _orbitControl.yAngle == -90.0)
        {
            _viewPopupAssembly.selection = "Bottom"; _viewPopupHistory.selection = "Bottom";
        }
        else if (_orbitControl.xAngle == -90.0 && _orbitControl.yAngle == 0.0)
        {
            _viewPopupAssembly.selection = "Right"; _viewPopupHistory.selection = "Right";
        }
        else if (_orbitControl.xAngle == 90.0 && _orbitControl.yAngle == 0.0)
        {
            _viewPopupAssembly.selection = "Left"; _viewPopupHistory.selection = "Left";
        }
        else if (_orbitControl.xAngle == 0.0 && _orbitControl.yAngle == 0.0)
        {
            _viewPopupAssembly.selection = "Front"; _viewPopupHistory.selection = "Front";
        }
        else if (_orbitControl.xAngle == 180.0 && _orbitControl.yAngle == 0.0)
        {
            _viewPopupAssembly.selection = "Back"; _viewPopupHistory.selection = "Back";
        }
        else
        {
            _viewPopupAssembly.selection = "Free"; _viewPopupHistory.selection = "Free";
        }
    }
    /// <summary>
    /// a_code is cast straight to CameraMove, so 0 to 3 mean Up, Down, Left and Right, and 4 means
    /// None. One step is applied at once when the button goes down.
    /// </summary>
    private void MoveCameraPressed(int a_code)
    {
        _currentMove = (CameraMove)a_code;
        _CameraMoveButtonPressed = true;
        MoveCamera();
    }

    /// <summary>
    /// Clears the move state and timer, then has the orbit control recompute its look-at point from
    /// the offset built up while the button was held.
    /// </summary>
    private void MoveCameraReleased(int a_code)
    {
        _CameraMoveButtonPressed = false;
        _accumulatedTime = 0f;
        _currentMove = CameraMove.None;
        _orbitControl.ChangeLookAtPos();
    }

    /// <summary>
    /// Shifts the camera offset by one unit along the held direction per call. None adds a zero
    /// vector, leaving the offset unchanged.
    /// </summary>
    private void MoveCamera()
    {
        Vector3 vector;
        switch (_currentMove)
        {
            case CameraMove.Up:
                vector = Vector3.up;
                break;
            case CameraMove.Down:
                vector = Vector3.down;
                break;
            case CameraMove.Left:
                vector = Vector3.left;
                break;
            case CameraMove.Right:
                vector = Vector3.right;
                break;
            default:
                vector = Vector3.zero;
                break;
        }
        _orbitControl.CameraOffset += vector;
    }
    /// <summary>
    /// Inverse of JudgeViewpoint: each preset name maps to an (x, y) angle pair, and any other
    /// text, such as "Free", leaves the camera alone.
    /// </summary>
    private void SetView(string a_text)
    {
        if (a_text.Equals("Top"))
        {
            _orbitControl.Move(0f, 90f);
        }
        else if (a_text.Equals("Bottom"))
        {
            _orbitControl.Move(0f, -90f);
        }
        else if (a_text.Equals("Right"))
        {
            _orbitControl.Move(-90f, 0f);
        }
        else if (a_text.Equals("Left"))
        {
            _orbitControl.Move(90f, 0f);
        }
        else if (a_text.Equals("Front"))
        {
            _orbitControl.Move(0f, 0f);
        }
        else if (a_text.Equals("Back"))
        {
            _orbitControl.Move(180f, 0f);
        }
    }
    /// <summary>
    /// These overloads record only the objects passed in or selected; an empty selection or a null
    /// object records nothing.
    /// </summary>
    private void SetStatePrev(UndoStatus a_status)
    {
        if (_selectedObjects.Count == 0)
        {
            return;
        }
        SetStatePrev(a_status, (BaseObject[])_selectedObjects.ToArray(typeof(BaseObject)));
    }
    private void SetStatePrev(UndoStatus a_status, BaseObject a_bo)
    {
        if (a_bo == null)
        {
            return;
        }
        SetStatePrev(a_status, new BaseObject[] { a_bo });
    }
    /// <summary>
    /// Expands each object to every BaseObject in its hierarchy, itself included, and skips
    /// duplicates so a child that is also selected is recorded once. For a parent P with children A
    /// and B, plus a separately selected A, the list is P, A, B.
    /// </summary>
    private void SetStatePrev(UndoStatus a_status, BaseObject[] a_bos)
    {
        ArrayList expanded = new ArrayList();
        foreach (BaseObject baseObject in a_bos)
        {
            BaseObject[] componentsInChildren = baseObject.GetComponentsInChildren<BaseObject>();
            foreach (BaseObject bo in componentsInChildren)
            {
                if (!expanded.Contains(bo))
                {
                    expanded.Add(bo);
                }
            }
        }
        SetState(a_status, (BaseObject[])expanded.ToArray(typeof(BaseObject)));
    }
    private void SetState(UndoStatus a_status)
    {
        if (_selectedObjects.Count == 0)
        {
            return;
        }
        SetState(a_status, (BaseObject[])_selectedObjects.ToArray(typeof(BaseObject)));
    }
    private void SetState(UndoStatus a_status, BaseObject a_bo)
    {
        if (a_bo == null)
        {
            return;
        }
        SetState(a_status, new BaseObject[] { a_bo });
    }
    /// <summary>
    /// For To, a part or group that is still being added suppresses the snapshot.
    /// </summary>
    private void SetState(UndoStatus a_status, BaseObject[] a_bos)
    {
        if (_addedPart != null || _addedGroup != null)
        {
            if (a_status == UndoStatus.To)
            {
                return;
            }
        }
        // Phase one replaces _army with fresh soldiers, each holding a copy of its object's
        // current position and rotation.
        if (a_status == UndoStatus.From || a_status == UndoStatus.Group || a_status == UndoStatus.UnGroup || a_status == UndoStatus.Add ||
            a_status == UndoStatus.Delete || a_status == UndoStatus.Change)
        {
            _army = new Soldier[a_bos.Length];

            for (int j = 0; j < a_bos.Length; j++)
            {
                Transform origin = a_bos[j].transform;
                _fromPosition = new Vector3(origin.position.x, origin.position.y, origin.position.z);
                _fromRotation = new Quaternion(origin.rotation.x, origin.rotation.y, origin.rotation.z, origin.rotation.w);
                _army[j] = new Soldier(a_bos[j], _fromPosition, _fromRotation);
            }
        }
        // Phase two needs the _army from phase one. A To whose object count differs from the last
        // From, such as three captured and two finished, is dropped.
        if (a_status == UndoStatus.To || a_status == UndoStatus.Group || a_status == UndoStatus.UnGroup || a_status == UndoStatus.Add ||
            a_status == UndoStatus.Delete || a_status == UndoStatus.Change)
        {
            if (_army.Length != a_bos.Length)
            {
                return;
            }
            bool moved = false;
            Vector3 fromViewPos = Vector3.zero;
            Vector3 fromLookAtPos = Vector3.zero;
            Vector3 toViewPos = Vector3.zero;
            Vector3 toLookAtPos = Vector3.zero;
            for (int i = 0; i < a_bos.Length; i++)
            {
                Transform target = a_bos[i].transform;
                _toPosition = new Vector3(target.position.x, target.position.y, target.position.z);
                _toRotation = new Quaternion(target.rotation.x, target.rotation.y, target.rotation.z, target.rotation.w);

                // moved becomes true once any SetDestination call returns true; it decides below
                // whether a MoveCommand is pushed.
                moved |= _army[i].SetDestination(_toPosition, _toRotation);

                if (a_status == UndoStatus.To)
                {
                    // Translation and rotation between the two snapshots. The rotation comes from
                    // the difference of Euler angles, so a yaw of 30 changed to 75 gives a 45
                    // degree yaw.
                    Vector3 a_move = _army[i]._toPosition - _army[i]._fromPosition;
                    Quaternion a_rotation = Quaternion.Euler(_army[i]._toRotation.eulerAngles - _army[i]._fromRotation.eulerAngles);

                    // When editing inside a group that is not centred on the origin, moveOffset
                    // sums start minus end of the group's own Move events. One event from (0,0,0)
                    // to (2,0,0) gives (-2,0,0).
                    Vector3 moveOffset = Vector3.zero;
                    if (_BaseTransform != robot.transform && !_centerToOrigin)
                    {
                        AniSlideEvent[] baseEvents = _BaseTransform.GetComponents<AniSlideEvent>();
                        if (baseEvents != null)
                        {
                            foreach (AniSlideEvent baseEvent in baseEvents)
                            {
                                if (baseEvent.type == AniSlideEvent.Type.Move)
                                {
                                    moveOffset += baseEvent.startMovePos - baseEvent.endMovePos;
                                }
                            }
                        }
                    }

                    AniSlideEvent[] events = a_bos[i].GetComponentsInChildren<AniSlideEvent>();
                    foreach (AniSlideEvent evt in events)
                    {
                        if (evt == null)
                        {
                            continue;
                        }
                        // The object's own event supplies the "from" viewpoint before it is
                        // updated. A single object saves its view afresh and applies the group
                        // offset, while a multi-object move shifts the viewpoint by the shared
                        // move and rotation. Move events also store the translation as their move
                        // delta.
                        if (evt.transform == a_bos[i].transform)
                        {
                            fromViewPos = evt.viewPos;
                            fromLookAtPos = evt.viewLookAtPos;
                            if (a_bos.Length == 1)
                            {
                                evt.SaveView();
                                evt.SaveViewMove(moveOffset);
                            }
                            else
                            {
                                evt.SaveViewMove(a_move, a_rotation);
                            }
                            if (evt.type == AniSlideEvent.Type.Move)
                            {
                                evt.SaveMoveDelta(a_move);
                            }
                        }
                        else
                        {
                            // Events on descendants are shifted by the object's move and rotation
                            // and then by the group offset.
                            evt.SaveViewMove(a_move, a_rotation);
                            evt.SaveViewMove(moveOffset);
                        }
                        // The "to" viewpoint is read after each event, so the last event in
                        // hierarchy order wins. These four values are declared outside the object
                        // loop and carry over from one object to the next.
                        toViewPos = evt.viewPos;
                        toLookAtPos = evt.viewLookAtPos;
                    }
                    _army[i]._fromViewPosition = fromViewPos;
                    _army[i]._fromLookAtPosition = fromLookAtPos;
                    _army[i]._toViewPosition = toViewPos;
                    _army[i]._toLookAtPosition = toLookAtPos;
                }
            }

            // Group and UnGroup commands keep the first object's parent, the group node, as their
            // game object.
            if (a_status == UndoStatus.Group)
            {
                _commands.Add(new GroupCommand(_undoManager, _army, a_bos[0].transform.parent.gameObject));
            }
            else if (a_status == UndoStatus.UnGroup)
            {
                _commands.Add(new UnGroupCommand(_undoManager, _army, a_bos[0].transform.parent.gameObject));
            }
            else if (a_status == UndoStatus.Add)
            {
                _commands.Add(new AddCommand(_undoManager, _army));
            }
            else if (a_status == UndoStatus.Delete)
            {
                _commands.Add(new DeleteCommand(_undoManager, _army));
            }
            else if (a_status == UndoStatus.Change)
            {
                // A Change is recorded only for a single selected part, fixer or cable, pairing
                // the old XML with the browser's current choice. Any other selection returns
                // before Edited or the counters change.
                switch (_selState)
                {
                    case SelectionType.SinglePart:
                        _commands.Add(new ChangeCommand(_undoManager, a_bos[0].gameObject, _selectedPart.xml, _partBrowser.selectedPart));
                        break;
                    case SelectionType.SingleFixer:
                        _commands.Add(new ChangeCommand(_undoManager, a_bos[0].gameObject, _selectedFixer.xml, _connectorBrowser.selectedPart));
                        break;
                    case SelectionType.SingleCable:
                        _commands.Add(new ChangeCommand(_undoManager, a_bos[0].gameObject, _selectedCable.xml, _connectorBrowser.selectedPart));
                        break;
                    default:
                        return;
                }
            }
            else if (moved)
            {
                // Reached for To only when some object moved; otherwise the branch below returns
                // without touching either list.
                _commands.Add(new MoveCommand(_undoManager, _army));
            }
            else
            {
                Debug.Log("die alone");
                return;
            }
            Edited = true;

            // The command is already appended, so at the cap the list briefly holds one extra. The
            // oldest entry is then removed and its backup objects destroyed, which leaves
            // UndoCount at the cap: with a cap of 20, the 21st edit drops the first.
            if (_MaxUndoCount == UndoCount)
            {
                //리스트 처음 항목
                DeleteListObject(_commands[0], true);
                _commands.RemoveAt(0);
                Debug.Log("Current State : " + _undoCount + " by Do, State : " + a_status);
            }
            else
            {
                ++UndoCount;
                Debug.Log("Current State : " + _undoCount + " by Do, State : " + a_status);
            }
            // After a new edit the redo entries can no longer be reached, so they are discarded
            // together with their backup objects.
            ClearRedoList();

            _3Dcamera.SendMessage("BottomOfGrid");
        }
    }
    /// <summary>
    /// Takes the newest command, reverts it and moves it to the redo list. The temporary save and
    /// the grid message run even when nothing was undone.
    /// </summary>
    public void Undo()
    {
        ClearSelection();
        CloseHingeWindow();
        if (UndoCount > 0)
        {
            _commands[--UndoCount].UnExecute();              //Undo
            _commandsRedo.Add(_commands[UndoCount]);        //ReDo에 써먹기위해 리스트에 저장
            ++RedoCount;
            _commands.RemoveAt(UndoCount);                  //리스트 차감
            Debug.Log("Current State : " + _undoCount + " by Undo");
        }

        StartCoroutine(_SaveTemp());

        _3Dcamera.SendMessage("BottomOfGrid");
    }

    /// <summary>
    /// Mirror of Undo: reapplies the newest redo entry and returns it to _commands.
    /// </summary>
    public void Redo()
    {
        ClearSelection();
        CloseHingeWindow();
        if (RedoCount > 0)
        {
            _commandsRedo[--RedoCount].Execute();            //Execute
            _commands.Add(_commandsRedo[RedoCount]);        //Undo로 돌릴수 있게 리스트에 저장
            ++UndoCount;
            _commandsRedo.RemoveAt(RedoCount);              //리스트차감
            Debug.Log("Current State : " + UndoCount + " by Redo");
        }

        StartCoroutine(_SaveTemp());

        _3Dcamera.SendMessage("BottomOfGrid");
    }
    /// <summary>
    /// Destroys objects owned only by redo entries before emptying the list.
    /// </summary>
    private void ClearRedoList()
    {
        foreach (methodCommand macro in _commandsRedo)
        {
            //백업된 파트 삭제
            DeleteListObject(macro, false);
        }
        _commandsRedo.Clear();
        RedoCount = 0;
    }

    /// <summary>
    /// Undo List 삭제
    /// </summary>
    private void ClearUndoList()
    {
        // Destroys the backup objects owned by each undo entry, then empties the list and resets
        // its counter.
        foreach (methodCommand macro in _commands)
        {
            DeleteListObject(macro, true);
        }
        _commands.Clear();
        UndoCount = 0;
    }

    /// <summary>
    /// ReDo 와 Undo 버튼을 활성화/비활성화 해주는 함수
    /// </summary>
    private void UndoRedoButtonEnableCheck()
    {
        // Each button is enabled only while its list is non-empty; a missing button is skipped.
        if (_undoButton != null)
        {
            _undoButton.IsEnabled = (UndoCount != 0);
        }
        if (_redoButton != null)
        {
            _redoButton.IsEnabled = (RedoCount != 0);
        }
    }

    /// <summary>
    /// ReDo 리스트 일 경우 a_undo false
    /// Undo 리스트 일 경우 a_undo true일때 모델을 삭제해줌
    /// </summary>
    private void DeleteListObject(methodCommand a_com, bool a_undo)
    {
        // A dropped undo entry can no longer be reverted, so the group object kept by an UnGroup
        // and the parts kept by a Delete are destroyed.
        if (a_undo)
        {
            if (a_com.State == methodCommand.UndoStatus.UnGroup && a_com._gameObject != null)
            {
                Destroy(a_com._gameObject);
            }

            if (a_com.State == methodCommand.UndoStatus.Delete)
            {
                for (int i = 0; i < a_com._army.Length; i++)
                {
                    if (a_com._army[i]._baseObject != null &&
                        a_com._army[i]._baseObject.gameObject != null)
                    {
                        Destroy(a_com._army[i]._baseObject.gameObject);
                    }
                }
            }
        }
        else
        {
            // A dropped redo entry can no longer be reapplied, so the group object of a Group and
            // the parts of an Add are destroyed.
            if (a_com.State == methodCommand.UndoStatus.Group && a_com._gameObject != null)
            {
                Destroy(a_com._gameObject);
            }

            if (a_com.State == methodCommand.UndoStatus.Add)
            {
                for (int i = 0; i < a_com._army.Length; i++)
                {
                    if (a_com._army[i]._baseObject != null &&
                        a_com._army[i]._baseObject.gameObject != null)
                    {
                        Destroy(a_com._army[i]._baseObject.gameObject);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Tidies the editor after an undo or redo. When the group being edited has become inactive,
    /// editing moves up to its parent group, or back to the whole robot if the parent is the robot,
    /// restoring the gizmo and closing the group window. Selection, the object list and the slide
    /// event index are then refreshed.
    /// </summary>
    private void RestOfUndo()
    {
        if (_groupEditing && !_BaseTransform.gameObject.activeInHierarchy)
        {
            if (_BaseTransform.parent == robot.transform)
            {
                robot.ReadyToEdit();
                this._BaseTransform = robot.transform;
                this._groupEditing = false;
                viewGizmo.RestoreGizmoPosition();
                if (null != _groupEditWindow && this._groupEditWindow.IsOpened)
                {
                    _groupEditWindow.Close();
                }
            }
            else
            {
                GroupEdit(_BaseTransform.parent);
            }
        }

        // Robot editing is re-armed only when the robot is not hidden and no group is being
        // edited.
        if (!_hided && !_groupEditing)
        {
            robot.ReadyToEdit();
        }

        ClearSelection();
        DrawObjectList();
        robot.aniSlideShow.SetEventIndex();
    }

}
