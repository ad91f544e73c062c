/*
 * Routes keyboard input for the robot editor and runs the new, open, save and temp-file coroutines
 * behind those shortcuts and menu actions. OnKey first refreshes the gizmo mode from held modifier
 * keys, then dispatches one-shot presses to global shortcuts and to a handler for the current mode
 * (Assembly, History or Play). File operations share the _FileIO flag as a guard against
 * overlapping dialogs, and _currentFilePath, which decides whether a plain save writes directly or
 * asks for a path. Loads show a progress UI, poll robot.DoneLoad each frame and reset editor state
 * through _InitData; Capture renders a small thumbnail of the robot with its background made
 * transparent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using Enum = System.Enum;

public partial class GUIMain2013 : GUIMainMiddle
{
    protected override void OnKey()
    {
        base.OnKey();

        // Nothing reacts to keys while an animation is playing or while WindowsOpenCheck reports
        // an open window, so neither the gizmo modifiers nor any shortcut changes state then.
        if (_animationEffector.IsRunning())
            return;

        if (WindowsOpenCheck())
        {
            return;
        }

        // These checks use GetKey, not GetKeyDown, and run before the any-key-down early return,
        // so the mode follows the modifier while it is held and falls back once it is released.
        // Outside pivot mode Alt switches to rotate and Ctrl to local axes; in pivot mode Alt
        // alone picks local axes.
        if (gizmo.visible)
        {
            //
            // Gizmo control key
            //
            if (gizmo.mode != GizmoController.Mode.Pivot)
            {
                if (Input.GetKey(KeyCode.LeftAlt))
                    gizmo.mode = GizmoController.Mode.Rotate;
                else
                    gizmo.mode = GizmoController.Mode.Translate;
                if (Input.GetKey(KeyCode.LeftControl))
                    gizmo.coordinate = GizmoController.Coordinate.Local;
                else
                    gizmo.coordinate = GizmoController.Coordinate.Global;
            }
            else
            {
                if (Input.GetKey(KeyCode.LeftAlt))
                    gizmo.coordinate = GizmoController.Coordinate.Local;
                else
                    gizmo.coordinate = GizmoController.Coordinate.Global;
            }
        }

        //
        // Keyboard control
        //
        if (!Input.anyKeyDown && !(Debug.isDebugBuild && Input.GetKeyDown(KeyCode.F5)))
            return;

        int idxMenu = -1;
        // F1 to F5 map to tab indices 0 to 4; for example F3 gives 2, which is used only if the
        // menu has at least three tabs, otherwise the press falls through to the checks below.
        if (Input.GetKeyDown(KeyCode.F1)) idxMenu = 0;
        else if (Input.GetKeyDown(KeyCode.F2)) idxMenu = 1;
        else if (Input.GetKeyDown(KeyCode.F3)) idxMenu = 2;
        else if (Input.GetKeyDown(KeyCode.F4)) idxMenu = 3;
        else if (Input.GetKeyDown(KeyCode.F5)) idxMenu = 4;
        else idxMenu = -1;

        if (_menuTab && idxMenu >= 0 && idxMenu < _menuTab.tabList.Count)
        {
            _menuTab.Tab(idxMenu);
            return;
        }
        else if (GUIMainBase.IsPressCtrl && GUIMainBase.IsPressShift && Input.GetKeyDown(KeyCode.S))
        {
            StartCoroutine(SaveAsFile());
            return;
        }
        else if (GUIMainBase.IsPressCtrl && Input.GetKeyDown(KeyCode.S))
        {
            StartCoroutine(SaveFile());
            return;
        }
        else if (GUIMainBase.IsPressCtrl && Input.GetKeyDown(KeyCode.O))
        {
            MethodHandle(MethodName.OpenFile);
            return;
        }
        else if (GUIMainBase.IsPressCtrl && Input.GetKeyDown(KeyCode.N))
        {
            MethodHandle(MethodName.NewFile);
            return;
        }
        else if (GUIMainBase.IsPressCtrl && Input.GetKeyDown(KeyCode.G))
        {
            // Unlike the branches above, this one does not return, so the same key press goes on
            // into the mode-specific handling below.
            if (_menuTab)
            {
                _menuTab.Tab(0);
                if (_mainTab)
                {
                    _mainTab.Tab(0);
                }
            }
        }

        if (currentMode == Mode.Assembly)
        {
            // Text fields keep their typing: while an input has focus, no Assembly shortcut fires,
            // so letters like Z or Delete are not read as commands.
            if (UIInput2.FocusedInput != null || UICamera.inputHasFocus == true)
                return;
            //
            // CONTROL
            //
            if (GUIMainBase.IsPressCtrl && Input.GetKeyDown(KeyCode.Z))
            {
                Undo();
            }
            else if (GUIMainBase.IsPressCtrl && Input.GetKeyDown(KeyCode.Y))
            {
                Redo();
            }
            else if (GUIMainBase.IsPressCtrl && Input.GetKeyDown(KeyCode.C))
            {
                CopyObjects();
            }
            else if (Input.GetKeyDown(KeyCode.T))
            {
                // T needs a selected snap or port. For snaps, a failing CheckHolesToAttach aborts
                // before any state changes; otherwise hole selections open the connector browser
                // for fixers and a single port opens it for cables, while any other selection
                // state returns without opening it.
                if (_selectedSnap != null || _selectedPort != null)
                {
                    if (_selectedSnap != null && !CheckHolesToAttach()) return;
                    _addFlag = AddFlag.Add;
                    if (_selState == SelectionType.SingleHole || _selState == SelectionType.MultiHole)
                        _connectorBrowser._connectType = ConnectorSelectWindow.ConnectType.Fixer;
                    else if (_selState == SelectionType.SinglePort)
                        _connectorBrowser._connectType = ConnectorSelectWindow.ConnectType.Cable;
                    else
                        return;

                    CloseHingeWindow();
                    _connectorBrowser.Open();
                }

            }
            else if (Input.GetKeyDown(KeyCode.P))
            {
                _addFlag = AddFlag.Add;
                CloseHingeWindow();
                if (_partBrowser)
                    _partBrowser.Open();
            }
            else if (Input.GetKeyDown(KeyCode.Delete) || Input.GetKeyDown(KeyCode.Backspace))
            {
                // Delete and Backspace are ignored while _menuClick is set.
                if (!_menuClick)
                    DeleteObject();
            }
            else if (Input.GetKeyDown(KeyCode.F))
            {
                if (_selectedObjects.Count > 0)
                    LookAtObject();
                else
                    LookAtOrigin();
            }
            else if (Input.GetKeyDown(KeyCode.M))
            {
                // Moving a part needs a selected snap plus at least one other selected object,
                // hence the count of more than one.
                if (_selectedSnap != null && _selectedObjects.Count > 1)
                {
                    StartCoroutine(MovePart());
                }
            }
            else if (Input.GetKeyDown(KeyCode.C))
            {
                MethodHandle(MethodName.ChangePart);
            }

            //
            // Grouping
            //
            else if (Input.GetKeyDown(KeyCode.G))
            {
                // Grouping needs a part or group selected and more than one object in the
                // selection; ungrouping needs exactly one selected object and it must be a group.
                if (_selectedPart != null || _selectedGroup != null)
                {
                    if (_selectedObjects.Count > 1)
                    {
                        GroupingObject();
                    }
                }
            }
            else if (Input.GetKeyDown(KeyCode.U))
            {
                if (_selectedGroup != null && _selectedObjects.Count == 1)
                {
                    UngroupingObject();
                }
            }

            else if (Input.GetKeyDown(KeyCode.H))
            {
                if (_selectedPart != null || _selectedGroup != null)
                {
                    HideObject();
                }
            }

            else if (Input.GetKeyDown(KeyCode.X))
            {
                if (_selectedPart != null || _selectedGroup != null)
                {
                    // Each rotation is wrapped between an UndoStatus.From and an UndoStatus.To
                    // call, with SaveTransform in between, so the step of _unitRotAngle is
                    // recorded as one undoable change.
                    SetState(UndoStatus.From);
                    gizmo.RotateOffset(gizmo.xAxis, _unitRotAngle);
                    gizmo.SaveTransform();
                    SetState(UndoStatus.To);
                }
            }
            else if (Input.GetKeyDown(KeyCode.Y))
            {
                // Y also accepts a single selected snap with nothing else selected, which the X
                // and Z branches do not.
                if (_selectedPart != null || _selectedGroup != null || (_selectedSnap != null && _selectedObjects.Count == 1))
                {
                    SetState(UndoStatus.From);
                    gizmo.RotateOffset(gizmo.yAxis, _unitRotAngle);
                    gizmo.SaveTransform();
                    SetState(UndoStatus.To);
                }
            }
            else if (Input.GetKeyDown(KeyCode.Z))
            {
                if (_selectedPart != null || _selectedGroup != null)
                {
                    SetState(UndoStatus.From);
                    gizmo.RotateOffset(gizmo.zAxis, _unitRotAngle);
                    gizmo.SaveTransform();
                    SetState(UndoStatus.To);
                }
            }

            else if (Input.GetKeyDown(KeyCode.W))
            {
                if (_selectedPart != null || _selectedGroup != null)
                {
                    SetState(UndoStatus.From);
                    // W, S, A and D pass an arrow key code to FindRotateObject and use its result
                    // as the rotation axis; afterwards GetTransform is called on the selection,
                    // which the X, Y and Z branches do not do.
                    gizmo.RotateOffset(FindRotateObject(KeyCode.UpArrow), _unitRotAngle);
                    gizmo.SaveTransform();
                    SetState(UndoStatus.To);
                    GetTransform(_selectedObjects);
                }
            }

            else if (Input.GetKeyDown(KeyCode.S))
            {
                if (_selectedPart != null || _selectedGroup != null)
                {
                    SetState(UndoStatus.From);
                    gizmo.RotateOffset(FindRotateObject(KeyCode.DownArrow), _unitRotAngle);
                    gizmo.SaveTransform();
                    SetState(UndoStatus.To);
                    GetTransform(_selectedObjects);
                }
            }

            else if (Input.GetKeyDown(KeyCode.A))
            {
                if (_selectedPart != null || _selectedGroup != null)
                {
                    SetState(UndoStatus.From);
                    gizmo.RotateOffset(FindRotateObject(KeyCode.LeftArrow), _unitRotAngle);
                    gizmo.SaveTransform();
                    SetState(UndoStatus.To);
                    GetTransform(_selectedObjects);
                }
            }

            else if (Input.GetKeyDown(KeyCode.D))
            {
                if (_selectedPart != null || _selectedGroup != null)
                {
                    SetState(UndoStatus.From);
                    gizmo.RotateOffset(FindRotateObject(KeyCode.RightArrow), _unitRotAngle);
                    gizmo.SaveTransform();
                    SetState(UndoStatus.To);
                    GetTransform(_selectedObjects);
                }
            }

            else if (Input.GetKeyDown(KeyCode.L))
            {
                // L writes the name, visible and selectable flags of each selected object to the
                // log.
                Debug.Log("Press L");

                Debug.Log("   ---   BaseObject   ---   ");
                foreach (BaseObject obj in _selectedObjects)
                {
                    Debug.Log("BaseObject : " + obj.name + ", visible : " + obj.visible + ", selectable : " + obj.selectable);
                }
                Debug.Log("   -----------------------------   ");
            }

            //
            // ESCAPE
            //
            else if (Input.GetKeyDown(KeyCode.Escape))
            {
                ClearSelection();
            }
            else if (Input.GetKeyDown(KeyCode.E))
            {
                // E enters group editing only when exactly one object, a group, is selected.
                if (_selectedObjects.Count == 1 && _selectedGroup != null)
                {
                    GroupEdit();
                }
            }

        }
        else if(currentMode == Mode.History)
        {
            //
            // KEYBOARD : EVENTS
            //
            if (Input.GetKeyDown(KeyCode.F))
            {
                if (_selectedObjects.Count > 0)
                    LookAtObject();
                else
                    LookAtOrigin();
            }
            else if (Input.GetKeyDown(KeyCode.M))
            {
                // In History mode M adds a move event only when the selection is in the
                // ToEditEvent state, and E and A act only on a plain Event selection.
                if (EventSelection == SelectionType.ToEditEvent)
                {
                    AddMoveEvent();
                }
            }
            else if (Input.GetKeyDown(KeyCode.H))
            {
                AddHideEvent();
            }
            else if (Input.GetKeyDown(KeyCode.V))
            {
                // With a step picked V saves the view as its own; with an edited step it saves the step.
                if (EventSelection == SelectionType.Event)
                    MethodHandle(MethodName.SaveView);
                else if (EventSelection == SelectionType.EventEdited)
                    SaveEvent();
            }
            else if (Input.GetKeyDown(KeyCode.E))
            {
                if (EventSelection == SelectionType.Event)
                    MethodHandle(MethodName.EditEvent);
            }
            else if (Input.GetKeyDown(KeyCode.A))
            {
                if (EventSelection == SelectionType.Event)
                    MethodHandle(MethodName.AddEvent);
            }

            else if (Input.GetKeyDown(KeyCode.Delete) && _selectedEvent != null)
            {
                MethodHandle(MethodName.DeleteEvent);
            }
            //
            // DEBUGGING
            //
            else if (Input.GetKeyDown(KeyCode.L))
            {
                Debug.Log("Press L");

                // L logs the event count, the selected event index (-1 when none) and the show's
                // current index, then every event in eventOrders with its type and index.
                Debug.Log("   ---   Events   : " + robot.aniSlideShow.eventCount + " ---   ");

                int index = (_selectedEvent != null) ? _selectedEvent.Index : -1;
                Debug.Log("Selected Event : " + index + ", currentIndex  : " + robot.aniSlideShow.currentIndex);
                foreach (AniSlideEvent aniEvent in robot.aniSlideShow.eventOrders) {
                    Debug.Log("Event : " + aniEvent.name + ", type : " + aniEvent.type + ", index : " + aniEvent.Index);
                }
                Debug.Log("   -----------------------------   ");
            }
            //
            // KEYBOARD : CAMERA CONTROL
            //
            else if (Input.GetKeyDown(KeyCode.Comma))
            {
                // Comma and period call ViewAlign with true and false respectively, and only when
                // an event is selected.
                if (_selectedEvent != null)
                {
                    ViewAlign(true);
                }
            }
            else if (Input.GetKeyDown(KeyCode.Period))
            {
                if (_selectedEvent != null)
                {
                    ViewAlign(false);
                }
            }
        }
        else if (currentMode == Mode.Play)
        {
            // -1 means no speed key was pressed; keys 1 to 5 give indices 0 to 4 into the speed
            // popup, so pressing 3 selects items[2] when the popup has at least three items.
            int playSpeed = -1;
            if(Input.GetKeyDown(KeyCode.Space))
            {
                PPSlideShow();
            }
            else if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                NextSlide();
            }
            else if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                PrevSlide();
            }
            else if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                playSpeed = 0;
            }
            else if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                playSpeed = 1;
            }
            else if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                playSpeed = 2;
            }
            else if (Input.GetKeyDown(KeyCode.Alpha4))
            {
                playSpeed = 3;
            }
            else if (Input.GetKeyDown(KeyCode.Alpha5))
            {
                playSpeed = 4;
            }
            
            if (playSpeed >= 0 && playSpeed < _playSpeedPopup.items.Count)
            {
                _playSpeedPopup.selection = _playSpeedPopup.items[playSpeed];
            }
        }

    }
    /// <summary>
    /// Coroutine that replaces the current robot with an empty one and resets selection, undo,
    /// group editing and view state.
    /// </summary>
    IEnumerator NewFile()
    {
        // Clearing the path makes the next SaveFile ask for a location instead of writing over the
        // previously opened file.
        _currentFilePath = string.Empty;
        _fileName = string.Empty;
        
        robot.New();
        _InitData("New Robot", true);
        
        ClearSelection();

        _BaseTransform = robot.transform;
        
        DrawObjectList();
        
        _groupEditing = false;
        _hided = false;
        
        viewGizmo.RestoreGizmoPosition();

        _3Dcamera.SendMessage("BottomOfGrid");
        // The frame wait separates the camera message from closing the group edit window and
        // switching to tab 2.
        yield return new WaitForEndOfFrame();

        if (_groupEditWindow && _groupEditWindow.IsOpened)
            _groupEditWindow.Close();

        _menuTab.Tab(2);

        if (currentMode == Mode.Assembly)
        {
            currentMode = Mode.Assembly;
        }
    }

    /// <summary>
    /// Coroutine that loads the gallery's selected example asset into the robot, with a progress UI
    /// shown until loading finishes.
    /// </summary>
    IEnumerator OpenExample()
    {
        TextAsset m_asset = null;
        m_asset = _galleryWindow.selectedAsset;

        // With nothing selected, a notice is shown with both callbacks cleared, so dismissing it
        // does nothing further; if the window is already open its label is relocalized instead of
        // reopening it.
        if (m_asset == null)
        {
            confirmWindow.textViewer.Text = string.Format("You have not selected anything.");
            confirmWindow.onOK = null;
            confirmWindow.onCancel = null;
            if (!confirmWindow.IsOpened)
            {
                confirmWindow.Open();
            }
            else
            {
                confirmWindow.textViewer.label.gameObject.GetComponent<UIChangableLocalize>().Localize();
            }
            yield break;
        }
        
        StartCoroutine(ProgressUI("Loading Robot..."));
        // Yielding one frame lets the progress UI appear before the load call runs.
        yield return null;

        // An example has no file path, so a later save goes through the save dialog.
        _currentFilePath = string.Empty;
        Edited = false;
        robot.Load(m_asset, LoadOption.Design);
        _InitData(m_asset.name, true);

        yield return new WaitForEndOfFrame();

        _menuTab.Tab(1);

        if (currentMode == Mode.Preview)
        {
            currentMode = Mode.Preview;            
        }


        // The robot reports completion through DoneLoad, which is polled once per frame before the
        // progress UI is dismissed.
        while (!robot.DoneLoad)
        {
            yield return null;
        }

        CheckHideEventOnly();
        
        _3Dcamera.SendMessage("BottomOfGrid");

        yield return new WaitForEndOfFrame();
        ProgressDone();
    }
    /// <summary>
    /// Overload for opened files: the robot name label is taken from RobotInfo rather than from the
    /// passed name.
    /// </summary>
    void _InitData(string _name)
    {
        _InitData(_name, false);
    }
    void _InitData(string _name, bool _isExample)
    {
        // Resets edit flags, selection, event tracking and the screenshot counter, and empties the
        // undo and redo lists only when they hold entries.
        _eventEdited = false;
        Edited = false;

        _selectedObjects.Clear();

        _prevEventIndex = -1;
        _prevEventListID = -1;

        screenshotNumber = 1;

        if (UndoCount > 0)
            ClearUndoList();
        if (RedoCount > 0)
            ClearRedoList();

        // RobotInfo is reset before either branch below runs.
        SingletonBase<RobotInfo>.Instance.ResetData();

        // Examples show the passed name as the robot name; opened files show RobotInfo's
        // RobotName. Both cases show the passed name as the opened file name, which can be empty.
        if (_isExample)
        {
            _robotName.text = _name;
        }
        else
        {
            _robotName.textonly = SingletonBase<RobotInfo>.Instance.RobotName;
        }

        _OpenedFileName.text = _name;
    }
    IEnumerator OpenExampleWindow()
    {
        if (_menuTab)
        {
            _menuTab.Tab(0);
            if (_mainTab)
            {
                _mainTab.Tab(0);
            }
        }
        yield break;
    }

    /// <summary>
    /// Opens a robot file, either from the given path or, when the path is empty, from a file
    /// dialog.
    /// </summary>
    IEnumerator OpenFile(string fileName)
    {
        // Waits for any open confirmation, such as the temp-file restore prompt, to close before
        // starting.
        while (confirmWindow.IsOpened)
            yield return new WaitForEndOfFrame();
        
        // _FileIO blocks a second open or save while one is in progress; it is set here and
        // cleared by the dialog's cancel callback or at the end of _OpenFile.
        if (_FileIO)
            yield break;
        _FileIO = true;

        if (fileName.Length == 0)
        {
            // The OK callback takes _fileFullPath as the chosen file, stores it as the current
            // path and starts the actual load.
            _OpenWinform("Open", delegate
            {
                Debug.Log("Open - " + _fileName + " : " + _fileDirectory + " : " + _fileFullPath);
                _currentFilePath = _fileFullPath;
                    StartCoroutine(_OpenFile(_currentFilePath));
            }, delegate
            {
                _FileIO = false;
            });
        }
        else
        {
            _currentFilePath = fileName;
            StartCoroutine(_OpenFile(_currentFilePath));
        }
    }

    /// <summary>
    /// Performs the load for OpenFile and _CheckTempFile, then clears _FileIO when it finishes.
    /// </summary>
    IEnumerator _OpenFile(string _filePath)
    {
        StartCoroutine(ProgressUI("Loading Robot..."));
        yield return null;
        robot.Load(_filePath, LoadOption.Design);

        yield return new WaitForEndOfFrame();

        _menuTab.Tab(1);

        if (currentMode == Mode.Preview)
        {
            currentMode = Mode.Preview;
        }


        // The opened-file label is built from the dialog's name and extension, for example "robot"
        // and "ext" give "robot.ext"; with no dialog name it stays empty.
        string _name = string.Empty;
        if (!string.IsNullOrEmpty(_fileName))
        {
            _name = string.Format("{0}.{1}", _fileName, _selectedExtension);
        }
        _InitData(_name);

        while (!robot.DoneLoad)
        {
            yield return null;
        }

        _3Dcamera.SendMessage("BottomOfGrid");

        CheckHideEventOnly();
        yield return new WaitForEndOfFrame();

        ProgressDone();
        _FileIO = false;
    }
    /// <summary>
    /// Saves to the current path directly, without an overwrite prompt, or asks for a path when
    /// none is set yet.
    /// </summary>
    IEnumerator SaveFile()
    {
        if (_FileIO)
            yield break;
        _FileIO = true;

        if (_currentFilePath.Length == 0)
        {
            // A path chosen here goes through _CheckSaveFile, which asks before overwriting an
            // existing file; cancelling the dialog releases _FileIO.
            _OpenWinform("Save", delegate
            {
                StartCoroutine(_CheckSaveFile(_fileFullPath));
            }, delegate
            {
                _FileIO = false;
            });
        }
        else
        {
            StartCoroutine(_SaveDGN(_currentFilePath));
        }
    }
    /// <summary>
    /// Always asks for a path, even when one is already set, then continues like SaveFile's dialog
    /// branch.
    /// </summary>
    IEnumerator SaveAsFile()
    {
        if (_FileIO)
            yield break;
        _FileIO = true;

        _OpenWinform("Save", delegate
        {
            
            StartCoroutine(_CheckSaveFile(_fileFullPath));

        }, delegate
        {
            _FileIO = false;
        });
    }
    #region FILE I/O PC VERSION


    /// <summary>
    /// Asks for confirmation when the target already exists; OK saves, Cancel releases _FileIO
    /// without saving.
    /// </summary>
    IEnumerator _CheckSaveFile(string _filePath)
    {
        if (File.Exists(_filePath))
        {
            confirmWindow.textViewer.Text = string.Format("File already exists. Overwrite?");
            confirmWindow.onOK = null;
            confirmWindow.onOK += delegate()
            {
                StartCoroutine(_SaveDGN(_filePath));
            };
            confirmWindow.onCancel = null;
            confirmWindow.onCancel += delegate()
            {
                _FileIO = false;
                Debug.Log("Cancel save");
            };
            if (!confirmWindow.IsOpened)
            {
                confirmWindow.Open();
            }
            else
            {
                confirmWindow.textViewer.label.gameObject.GetComponent<UIChangableLocalize>().Localize();
            }
            // The coroutine stays alive until the confirmation closes, since the save or cancel
            // runs from the window callbacks.
            while (confirmWindow.IsOpened)
            {
                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            StartCoroutine(_SaveDGN(_filePath));
        }
    }

    /// <summary>
    /// Writes the robot to the path and makes that path the current one, so later plain saves reuse
    /// it without a dialog.
    /// </summary>
    IEnumerator _SaveDGN(string _filePath)
    {
        _currentFilePath = _filePath;
        robot.Save(_filePath);

        Edited = false;

        if (!string.IsNullOrEmpty(_fileName))
        {
            _OpenedFileName.text = string.Format("{0}.{1}", _fileName, _selectedExtension);
        }

        // _FileIO is released before the notice, so another file operation can start during the
        // 1.5-second message.
        _FileIO = false;

        messageWindow.titleText.text = string.Format("Saved File");
        messageWindow.textViewer.Text = string.Format("{0}.{1}", _fileName, _selectedExtension);
        messageWindow.Open();
        yield return new WaitForSeconds(1.5f);
        // The message may already have been closed during the wait, so it is closed only if still
        // open.
        if (messageWindow.IsOpened)
        {
            messageWindow.Close();
        }

        // After a completed save the temp file is removed, so _CheckTempFile no longer finds it
        // and offers no restore.
        if(File.Exists(tempFileName))
        {
            File.Delete(tempFileName);
        }
    }
    /// <summary>
    /// Waits one second, then writes the robot to tempFileName.
    /// </summary>
    IEnumerator _SaveTemp()
    {
        yield return new WaitForSeconds(1.0f);
        robot.Save(tempFileName);
    }

    /// <summary>
    /// Offers to restore the robot from tempFileName if that file exists; Cancel deletes it.
    /// </summary>
    IEnumerator _CheckTempFile()
    {
        while (confirmWindow.IsOpened)
        {
            yield return new WaitForEndOfFrame();
        }
        if (File.Exists(tempFileName))
        {
            confirmWindow.textViewer.Text = string.Format("A Temp file is found. Would you like to restore it?");
            confirmWindow.onOK = null;
            confirmWindow.onOK += delegate ()
            {
                _directlyLoading = false;
                // This calls _OpenFile directly, so OpenFile's _FileIO check and dialog are
                // bypassed, though _OpenFile still clears _FileIO when done.
                StartCoroutine(_OpenFile(tempFileName));
            };
            confirmWindow.onCancel = null;
            confirmWindow.onCancel += delegate ()
            {
                File.Delete(tempFileName);
            };
            if (!confirmWindow.IsOpened)
            {
                confirmWindow.Open();
            }
            else
            {
                confirmWindow.textViewer.label.gameObject.GetComponent<UIChangableLocalize>().Localize();
            }
            while (confirmWindow.IsOpened)
            {
                yield return new WaitForEndOfFrame();
            }
        }
    }
    #endregion
    #region FILE I/O MOBILE VERSION
    IEnumerator ImportRobot()
    {
        yield break;
    }
    IEnumerator ExportRobot()
    {
        yield break;
    }
    #endregion

    public void OnClickOpenHomepage()
    {
        OpenURL("http://www.vendor.example");
    }

    public void OnClickOpenSupport()
    {
        OpenURL("http://support.vendor.example");
    }

    IEnumerator QuitProgram()
    {
        Application.Quit();
        yield break;
    }

    /// <summary>
    /// Shows the robot info window with the robot image, or defaultImage when it has none, and
    /// waits until the window closes.
    /// </summary>
    IEnumerator EditRobotInfo()
    {
        if (robot.image != null)
            SingletonBase<RobotInfo>.Instance._image.mainTexture = robot.image;
        else
            SingletonBase<RobotInfo>.Instance._image.mainTexture = defaultImage;

        _robotInfoWindow.Open();
        while (_robotInfoWindow.IsOpened)
        {
            yield return new WaitForEndOfFrame();
        }

        // Only when RobotInfo reports a change is the name label refreshed and the robot marked
        // edited; an empty name shows placeholder text. _isMoving is reset either way.
        if (SingletonBase<RobotInfo>.Instance._changed)
        {
            var rName = SingletonBase<RobotInfo>.Instance.RobotName;
            if (string.IsNullOrEmpty(rName))
            {
                _robotName.text = "Input robot name";
            }
            else
            {
                _robotName.textonly = rName;
            }
            Edited = true;
        }

        _isMoving = false;
    }

    /// <summary>
    /// TEST : 3D CAPTURE
    /// </summary>
    private void Capture()
    {
        gizmo.ClearObject();

        // The camera position and look-at point are stored relative to the robot's position, so
        // they remain valid if the robot is placed elsewhere.
        robot.viewPos = (_orbitControl.transform.position - robot.transform.position);
        robot.viewLookAtPos = (_orbitControl.lookAtPos - robot.transform.position);

        int width = 160;
        int height = 160;
        // A 160x160 render target with a 24-bit depth buffer; the camera viewport is set to the
        // full rect so the render covers the whole texture.
        RenderTexture rt = new RenderTexture(width, height, 24, RenderTextureFormat.ARGB32);

        Camera cam = _3Dcamera;
        Rect prevRect = cam.rect;
        cam.rect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
        RenderTexture prevTexture= cam.targetTexture;
        cam.targetTexture = rt;

        // The texture is reallocated only when missing or of a different size, so an existing
        // 160x160 image is reused.
        if (robot.image == null)
        {
            robot.image = new Texture2D(width, height, TextureFormat.ARGB32, false);
        }
        else if (robot.image.width != width || robot.image.height != height)
        {
            robot.image = new Texture2D(width, height, TextureFormat.ARGB32, false);
        }

        cam.Render();

        // ReadPixels copies from RenderTexture.active, so the target must be made active after
        // rendering and before reading.
        RenderTexture.active = rt;
        robot.image.ReadPixels(new Rect(0, 0, width, height), 0, 0);

        Color backgroundColor = cam.backgroundColor;
        // Pixels close to the camera background colour become fully transparent. The Color is
        // compared as a Vector4 over RGBA; for example, background (0.2, 0.2, 0.2, 1) and pixel
        // (0.205, 0.2, 0.2, 1) are 0.005 apart, below 0.01, so that pixel is cleared.
        for (int y = 0; y < robot.image.height; y++)
        {
            for (int x = 0; x < robot.image.width; x++)
            {
                if (Vector4.Distance(backgroundColor, robot.image.GetPixel(x, y)) < 0.01f)
                {
                    robot.image.SetPixel(x, y, new Color(0, 0, 0, 0));
                }
            }
        }

        // Apply uploads the edited pixels; without it the changes from SetPixel would not show on
        // the texture.
        robot.image.Apply();

        // The camera's previous target and viewport are restored and it renders once more to
        // redraw the main view, then the temporary render texture is released and destroyed.
        cam.targetTexture = prevTexture;
        cam.rect = prevRect;
        cam.Render();

        RenderTexture.active = null;
        DestroyImmediate(rt);

        if (robot.image != null && _InfoPreviewImage != null)
        {
            _InfoPreviewImage.mainTexture = robot.image;
        }

        Edited = true;
    }
}
