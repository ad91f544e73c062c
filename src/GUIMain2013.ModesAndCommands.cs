/*
 * Turns toolbar and menu commands into editor actions: MethodHandle sends each command to the
 * slide show, the object browsers, file coroutines or camera helpers. The currentMode setter first
 * drops any edit in progress, then sets up the grid, gizmo, drag area and selection for the new
 * mode. The slide show controls keep _playing and the play button's tooltip and two label icons in
 * step, and pass the new current event to OnPlayingEventChanged, which picks the selected-object
 * panel to show. AddDefaultEvent and MakeDefaultHistory give each object a Visible or VisibleAll
 * event followed by a Move event, then set both edited flags. OnNotSave and OnNotSaveEvent show a
 * confirm window before running a coroutine when those flags are set.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;

public partial class GUIMain2013 : GUIMainMiddle {
    /// <summary>
    /// Loads the camera view of the nearest event before (a_prev true) or after the current one,
    /// passing over Visible and VisibleAll events because only other event types are used as
    /// alignment targets here.
    /// </summary>
    void ViewAlign( bool a_prev ) {
        AniSlideEvent temp = null;
        if( a_prev ) {
            temp = robot.aniSlideShow.prevEvent;
            // No previous event at all means there is nothing to align to, so the view is left as
            // it is.
            if( temp == null ) {
                return;
            }
            while( temp.type == AniSlideEvent.Type.Visible || temp.type == AniSlideEvent.Type.VisibleAll ) {
                temp = robot.aniSlideShow.PrevEvent( temp );
                // The walk ran off the start of the list with only visibility events found, so
                // temp stays null and no view is loaded.
                if( temp == null ) {
                    break;
                }
            }
        } else {
            temp = robot.aniSlideShow.nextEvent;
            if( temp == null ) {
                return;
            }
            while( temp.type == AniSlideEvent.Type.Visible || temp.type == AniSlideEvent.Type.VisibleAll ) {
                temp = robot.aniSlideShow.NextEvent( temp );
                if( temp == null ) {
                    break;
                }
            }
        }
        // temp is null here when every event in that direction was a visibility event.
        if( temp != null ) {
            temp.LoadView();
        }
    }

    #region ================= Event Function =================
    private void AddDefaultEvent( GameObject a_go ) {
        AddDefaultEvent( a_go, false );
    }

    /// <summary>
    /// Works out where a new default event pair goes. At the robot root, index stays 0. Inside a
    /// group edit it is one past the furthest position, in eventOrders, of the events on the
    /// group's own transform.
    /// </summary>
    private void AddDefaultEvent( GameObject a_go, bool a_visibleAll ) {
        int index = 0;
        bool visibleAll = false;
        if( _BaseTransform != robot.transform ) {
            var baseEvents = _BaseTransform.GetComponents<AniSlideEvent>();
            if( baseEvents != null ) {
                foreach( AniSlideEvent evt in baseEvents ) {
                    if( evt.type == AniSlideEvent.Type.VisibleAll ) {
                        visibleAll = true;
                    }
                    // IndexOf gives -1 for an event that is not in eventOrders, so such an event
                    // adds 0 and never raises the index.
                    int idx = ( robot.aniSlideShow.eventOrders.IndexOf( evt ) ) + 1;
                    if( idx > index ) {
                        index = idx;
                    }
                }
            }
        }
        // If no group event is VisibleAll, the pair is inserted at the computed position, and
        // a_visibleAll decides the type of the first event.
        if( visibleAll == false ) {
            AddDefaultEvent( a_go, index, a_visibleAll );
        } else {
            // Negative indexes are used under a VisibleAll group. The search starts at minus the
            // event count, the lowest value a child event can have.
            index = robot.aniSlideShow.eventCount * -1;
            var aniEvents = _BaseTransform.GetComponentsInChildren<AniSlideEvent>();
            foreach( AniSlideEvent e in aniEvents ) {
                // In one pass, each child event whose negative Index is above the running value
                // becomes the new running value and is shifted down by 2. With 5 events and
                // children at -3 then -1: index goes -5 to -3, then -1, and those children move to
                // -5 and -3.
                if( e.transform != _BaseTransform && e.Index > index && e.Index < 0 ) {
                    index = e.Index;
                    e.Index -= 2;
                }
            }
            Debug.Log( "index : " + index );
            // The new pair goes in at index - 1 (and index, for its Move), which are the slots
            // opened by the shift. a_visibleAll is dropped here, so the first event is always a
            // plain Visible one.
            AddDefaultEvent( a_go, index - 1, false );
        }
    }

    void AddDefaultEvent( GameObject a_go, int a_index ) {
        AddDefaultEvent( a_go, a_index, false );
    }

    /// <summary>
    /// Makes a visibility event and then a Move event for a_go at a_index, seeds both with the
    /// group's start move, and picks a default move offset from the object's component type.
    /// </summary>
    void AddDefaultEvent( GameObject a_go, int a_index, bool a_visibleAll ) {
        if( a_go == null ) {
            return;
		}

		AniSlideEvent e;
		Vector3 currentMove = Vector3.zero;
		// The start move is only taken from the group's Move events when inside a group edit and
		// using a non-negative index. When several Move events exist, the last one found wins.
		if( _BaseTransform != robot.transform && a_index >= 0 ) {
			var baseEvents = _BaseTransform.GetComponents<AniSlideEvent>();
			if( baseEvents != null ) {
				foreach( AniSlideEvent evt in baseEvents ) {
					// 모든 이벤트를 다 돌면서 이동시의 이동값만 찾아낸다.
					if( evt.type == AniSlideEvent.Type.Move ) {
						currentMove = evt.startMovePos;
					}
				}
			}
		}
		if( a_visibleAll ) {
			e = robot.aniSlideShow.MakeEvent( a_go, AniSlideEvent.Type.VisibleAll, a_index );
		} else {
			e = robot.aniSlideShow.MakeEvent( a_go, AniSlideEvent.Type.Visible, a_index );
		}
		// If MakeEvent gives no visibility event, the Move event is not created either.
		if( e == null ) {
			return;
		}
		e.SaveViewMove( currentMove );

		// With a negative index, the Move goes one slot above the visibility event, e.g. Visible
		// at -2 and Move at -1. Otherwise both are created with the same index.
		if( a_index < 0)
			e = robot.aniSlideShow.MakeEvent( a_go, AniSlideEvent.Type.Move, a_index + 1);
		else
			e = robot.aniSlideShow.MakeEvent( a_go, AniSlideEvent.Type.Move, a_index);

		Fixer fixer = a_go.GetComponent<Fixer>();
		Cable cable = a_go.GetComponent<Cable>();
		Part part = a_go.GetComponent<Part>();
		e.SaveViewMove( currentMove );
		// Part is checked before Fixer and Cable, so an object with several of these components
		// gets the part's default move.
		if( part != null ) {
			SnapPoint sp = part.GetComponentInChildren<SnapPoint>();
			if( sp != null && sp.snapType == SnapPoint.SnapType.Axis ) {
				// A part whose first child SnapPoint is an axis snap gets the "LoNeY" default
				// move. Parts whose key contains the horn name get "LoNeZ".
				e.SaveDefaultMove("LoNeY");
			} else if( part.key.Contains("idea_CM10Horn" ) ) {
				e.SaveDefaultMove("LoNeZ");
			} else {
				e.SaveDefaultMove();
			}

		} else if( fixer != null ) {
			// Fixers and cables are moved by depth times 40, e.g. a Depth of 2 gives an offset of
			// 80.
			e.SaveDefaultMove( fixer.Depth * 40f );
		} else if( cable != null ) {
			e.SaveDefaultMove( cable.Depth * 40f);
		} 
		else {
			e.SaveDefaultMove();
		}
		// Setting both flags makes OnNotSave and OnNotSaveEvent ask for confirmation before the
		// new events could be lost.
		Edited = true;
		_eventEdited = true;
	}

	// 특수 상황에서 히스토리를 만들어 주기 위해서...
	// 아이디가 동일한 파일이 두개가 있을 때...
	private void MakeDefaultHistory( GameObject a_go ) {
        MakeDefaultHistory( a_go, 0 );
    }

    /// <summary>
    /// Adds default events for every BaseObject under a_go, in ascending guid order, then for the
    /// objects whose guid was already taken, in the order they were met.
    /// </summary>
    private void MakeDefaultHistory( GameObject a_go, int a_index ) {
        BaseObject[] objects = a_go.GetComponentsInChildren<BaseObject>();
        if( objects == null ) {
            return;
        }
        Hashtable objectTable = new Hashtable();
        ArrayList sameIdObjects = new ArrayList();
        int maxID = 0;
        int objectID = -1;
        int objectCount = 0;
        // The robot root is skipped, so only its descendants get events.
        foreach( BaseObject o in objects ) {
            if( o.transform == robot.transform ) {
                continue;
            }
            Part p = o.GetComponent<Part>();
            if( p != null ) {
                objectID = p.guid;
            }
            Fixer f = o.GetComponent<Fixer>();
            if( f != null ) {
                objectID = f.guid;
            }
            Cable c = o.GetComponent<Cable>();
            if( c != null ) {
                objectID = c.guid;
            }
            // The components are read in turn and each one found overwrites objectID, so Group
            // wins over Cable, Cable over Fixer, and Fixer over Part.
            Group g = o.GetComponent<Group>();
            if( g != null ) {
                objectID = g.guid;
            }

            // An object with none of these components keeps -1. The first such object is stored
            // under key -1, and later ones are neither stored nor counted as duplicates.
            if( !objectTable.ContainsKey( objectID ) ) {
                objectTable.Add( objectID, o.gameObject );
                objectCount++;
            } else if( objectID != -1 && objectTable.ContainsKey( objectID ) == true ) {
                Debug.Log( "ID 중복" );
                sameIdObjects.Add( o.gameObject );
            }
            if( objectID > maxID ) {
                maxID = objectID;
            }
            // Reset for the next object so that an ID does not carry over to an object that has no
            // guid component.
            objectID = -1;
        }
        // Walks every guid from 0 up to maxID, so the events come out in guid order. Key -1 is
        // never reached, so objects without a guid get no event.
        for( int i = 0; i <= maxID; i++ ) {
            if( objectTable.ContainsKey( i ) ) {
                AddDefaultEvent( (GameObject)objectTable[i], a_index );
            }
        }
        // Objects that share a guid come after all the unique ones, so they still get events.
        for( int i = 0; i < sameIdObjects.Count; i++ ) {
            AddDefaultEvent( (GameObject)sameIdObjects[i], a_index );
        }
    }

    /// <summary>
    /// Selects the list row whose event is _selectedEvent and syncs the slide show index to it.
    /// _selectedEvent must not be null, because its Index is read after the search.
    /// </summary>
    void RefreshHistoryEvents() {
        // Unpick 상태로
        _EventList.ResetPickedItems();

        // 해당 이벤트 찾기
        for( int i = 0; i < _EventList.items.Count; i++ ) {
            DataListItem itm = _EventList.items[i].GetData();
            // Each row keeps its AniSlideEvent in attributes[1]. A row with a null event there is
            // skipped.
            AniSlideEvent evt = (AniSlideEvent)itm.attributes[1];
            if( evt != null && evt == _selectedEvent ) {
                // 찾으면 선택상태로
                _EventList.items[i].SelectedState = SelectedState.Selected1;
                _EventList.PickedItems.Add( _EventList.items[i] );

                break;
            }
        }

        // Set even when no row matched, so the slide show position follows the selected event in
        // any case.
        robot.aniSlideShow.currentIndexNC = _selectedEvent.Index;

        // 스크롤
        _EventList.AutoScroll();
    }
    #endregion ================= Event Function =================

    // 슬라이드쇼 재생
    void PlaySlideShow() {
        robot.aniSlideShow.Play();
    }

    // 슬라이드쇼 정지
    void PauseSlideShow() {
        robot.aniSlideShow.Stop();
    }

    // 슬라이드쇼 재생 버튼 클릭
    void PPSlideShow() {
        // With no events there is nothing to play, so the info panel stays closed and the button
        // keeps its state.
        if( robot.aniSlideShow.eventCount == 0 ) {
            return;
        }

        _playInfo.Open();

        // Toggles between play and pause. Label 0 is shown while stopped and label 1 while
        // playing, in the same way in every method here that changes _playing.
        if( !_playing ) {
            _playing = true;
            robot.aniSlideShow.Play();
            _playButton.tooltipText = "Pause playing";
            _playButton.labelColorControllers[0].gameObject.SetActive( false );
            _playButton.labelColorControllers[1].gameObject.SetActive( true );
        } else {
            _playing = false;
            robot.aniSlideShow.Stop();
            _playButton.tooltipText = "Start playing";
            _playButton.labelColorControllers[0].gameObject.SetActive( true );
            _playButton.labelColorControllers[1].gameObject.SetActive( false );
        }
    }

    /// <summary>
    /// Maps the slider onto an event index, reversed: index = (int)(eventCount - a_step *
    /// eventCount). With 10 events, a step of 0.3 gives index 7, a step of 1 gives 0, and a step of
    /// 0 gives 10, which is out of range and ignored.
    /// </summary>
    void OnSliderChange( float a_step ) {
        // The first slider callback, or any callback while nothing is being played (currentIndex
        // -1), resets the slide show instead of seeking.
        if( first || robot.aniSlideShow.currentIndex == -1 ) {
            first = false;
            StopSlideShow();
            return;
        }
        float tempStep = a_step * robot.aniSlideShow.eventCount;
        float tempIndex = robot.aniSlideShow.eventCount - robot.aniSlideShow.currentIndex;
        // 슬라이더 바의 step을 조정한다 
        if( tempStep != tempIndex ) {
            int index = (int)( robot.aniSlideShow.eventCount - tempStep );
            if( index >= 0 && index < robot.aniSlideShow.eventCount ) {
                _playing = false;
                robot.aniSlideShow.Stop();
                _playButton.tooltipText = "Start playing";
                _playButton.labelColorControllers[0].gameObject.SetActive( true );
                _playButton.labelColorControllers[1].gameObject.SetActive( false );

                // Jumping to an event pauses playback, marks the change as user input, and updates
                // the selected-object panel.
                _mouseInput = true;
                robot.aniSlideShow.currentIndex = index;

                OnPlayingEventChanged( robot.aniSlideShow.currentEvent );
            }
        }
    }

    // 슬라이드쇼 초기화
    void StopSlideShow() {
        // Full reset: playback stops, the info panel closes, the index goes back to -1 (the same
        // value OnSliderChange treats as not playing), the camera returns to the robot's view, and
        // the selection panel is cleared.
        _playing = false;
        _playButton.tooltipText = "Start playing";
        _playButton.labelColorControllers[0].gameObject.SetActive( true );
        _playButton.labelColorControllers[1].gameObject.SetActive( false );

        _playInfo.Close();

        robot.aniSlideShow.Stop();

        robot.aniSlideShow.currentIndex = -1;
        ResetView();
        OnPlayingEventChanged( null );
    }

    // 이전 슬라이드쇼로 이동
    void PrevSlide() {
        // The button shows paused even when there is no current event and the step is then
        // skipped.
        _playing = false;
        _playButton.tooltipText = "Start playing";
        _playButton.labelColorControllers[0].gameObject.SetActive( true );
        _playButton.labelColorControllers[1].gameObject.SetActive( false );

        _mouseInput = true;

        if( robot.aniSlideShow.currentEvent == null ) {
            Debug.Log( "Current Event is null" );
            return;
        }
        robot.aniSlideShow.PrevSlide();
        OnPlayingEventChanged( robot.aniSlideShow.currentEvent );
    }

    // 다음 슬라이드쇼로 이동
    void NextSlide() {
        // Same order as PrevSlide: pause the UI, then step only when a current event exists.
        _playing = false;
        _playButton.tooltipText = "Start playing";
        _playButton.labelColorControllers[0].gameObject.SetActive( true );
        _playButton.labelColorControllers[1].gameObject.SetActive( false );

        _mouseInput = true;

        if( robot.aniSlideShow.currentEvent == null ) {
            Debug.Log( "Current Event is null" );
            return;
        }
        robot.aniSlideShow.NextSlide();
        OnPlayingEventChanged( robot.aniSlideShow.currentEvent );
    }

    // 셀렉트 메뉴에서 텍스트로 입력받은 값으로 재생속도 조절
    void ChangePlaySpeed( string a_text ) {
        // Every lowercase "x" is removed before parsing, so a menu text such as "1.5x" becomes
        // 1.5. Text that does not parse leaves the speed unchanged.
        string speedText = System.Text.RegularExpressions.Regex.Replace( a_text, "x", string.Empty );
        float speed;
        bool ret = float.TryParse( speedText, out speed );
        if( ret == false ) {
            return;
        }
        ChangePlaySpeed( speed );
    }

    // 재생속도 조절
    void ChangePlaySpeed( float a_speed ) {
        // Zero or negative speeds are ignored. A valid speed also starts playback and switches the
        // button to its pause state.
        if( a_speed > 0 ) {
            robot.aniSlideShow._playSpeed = a_speed;
            _playing = true;
            robot.aniSlideShow.Play();
            _playButton.tooltipText = "Pause playing";
            _playButton.labelColorControllers[0].gameObject.SetActive( false );
            _playButton.labelColorControllers[1].gameObject.SetActive( true );
        }
    }

    void ExportPlay() {
    }

    /// <summary>
    /// Picks which panel to show for the current slide's object, checking Part first, then Fixer,
    /// then Cable. A null event or an object with none of these hides the panel.
    /// </summary>
    void OnPlayingEventChanged( AniSlideEvent e ) {
        _visibleSelectedGUI = false;
        _selectedPart = null;
        _selectedFixer = null;
        _selectedCable = null;
        _selectedTable = null;
        if( e != null ) {
            _selectedPart = e.GetComponent<Part>();
            if( _selectedPart != null ) {
                _visibleSelectedGUI = true;
                // 전개도 테이블은 전개도 트랜스폼이 따로 없다, 테이블을 원점으로....
                _selectedTable = e.GetComponent<CtrlTable>();
            } else {
                _selectedFixer = e.GetComponent<Fixer>();
                if( _selectedFixer != null ) {
                    _visibleSelectedGUI = true;
                } else {
                    _selectedCable = e.GetComponent<Cable>();
                    if( _selectedCable != null ) {
                        _visibleSelectedGUI = true;
                    }
                }
            }
        }
    }

    void ScreenShot() {
        takeHiResShot = true;
    }

    /// <summary>
    /// Assigning a mode always runs the full teardown below, even when it is the same mode, and
    /// only then stores the new value. While the switch runs, currentMode still returns the old
    /// mode.
    /// </summary>
    private Mode currentMode {
        get {
            return _currentMode;
        }
        set {
            #region ================= 편집 중 변수(object)들을 초기화 =================
            // 파트를 puppet shop 스타일로 edit 해줄 때...
            // 추가 중 드래그 안끝우기거나...
            // 그럴 때 ...
            // object 선택/ 외형 수정 / 편집이 동시에 들어가서 꼬이기도 하는데..로그...
            // GUI Main 에서 private -> public 으로... 작업..
            if( _addedPart != null ) {
                GameObject.Destroy( _addedPart.gameObject );
                if( _rotationWindow != null ) {
                    _rotationWindow.Close();
                }
            } else if( _addedGroup != null ) {
                GameObject.Destroy( _addedGroup.gameObject );
                if( _rotationWindow != null ) {
                    _rotationWindow.Close();
                }
            }
            // Playback, selection, help windows, group editing, the hinge window, the gizmo target
            // and the remembered event list position are all reset, so no state from the old mode
            // carries over.
            if( _playing ) {
                StopSlideShow();
            }
            if( _selectedObjects.Count > 0 ) {
                ClearSelection();
            }
            foreach( Window w in _helpWindow ) {
                if( w.IsOpened ) {
                    w.Close();
                }
            }
            ResetView();
            robot.ReadyToEdit();
            // The group edit is closed before _groupEditing is cleared, so GroupEditDone still
            // runs for an open edit.
            if( _groupEditing ) {
                GroupEditDone( true );
            }
            _hided = false;
            _groupEditing = false;
            CloseHingeWindow();
            gizmo.ClearObject();
            _prevEventListID = -1;
            _prevEventIndex = -1;
            #endregion ================= 편집 중 변수(object)들을 초기화 =================

            #region ================= Camera, 그리드 On / Off  =================
            // The 3D camera is switched on for every mode, and then turned off again only for
            // Mode.None.
            if( _3Dcamera.enabled == false ) {
                _3Dcamera.enabled = true;
            }
            // 모드에 맞추어 상태를 바꾼다
            switch( value ) {
                case Mode.None: {
                        _viewGrid.enabled = false;
                        viewGizmo.visible = false;
                        _drawDragArea = false;
                        _objectSelectable = false;
                        _3Dcamera.enabled = false;
                        break;
                    }
                case Mode.Preview: {
                        // Preview shows the robot's image when there is one, or otherwise
                        // defaultImage, and opens the first info tab.
                        if( robot.image != null && _InfoPreviewImage != null ) {
                            _InfoPreviewImage.mainTexture = robot.image;
                        } else {
                            _InfoPreviewImage.mainTexture = defaultImage;
                        }
                        _infoTab.Tab( 0 );

                        _viewGrid.enabled = false;
                        viewGizmo.visible = false;
                        _drawDragArea = false;
                        _objectSelectable = false;
                        break;
                    }
                // Only Assembly allows drag-area selection. The grid follows the user's
                // _displayGrid setting in Assembly and History and is hidden in the other modes.
                case Mode.Assembly: {
                        DrawObjectList();
                        UndoRedoButtonEnableCheck();
                        _viewGrid.enabled = _displayGrid;
                        viewGizmo.visible = true;
                        _drawDragArea = true;
                        _objectSelectable = true;

                        break;
                    }
                case Mode.History: {
                        // Entering History rebuilds the event list and clears _eventEdited, so
                        // leaving the event editor later prompts only for edits made after this
                        // point.
                        EventSelection = SelectionType.Event;
                        DrawEventList();
                        _eventEdited = false;
                        _viewGrid.enabled = _displayGrid;
                        viewGizmo.visible = true;
                        _drawDragArea = false;
                        _objectSelectable = true;
                        break;
                    }
                case Mode.Play: {
                        _viewGrid.enabled = false;
                        viewGizmo.visible = false;
                        _drawDragArea = false;
                        _objectSelectable = false;
                        break;
                    }
            }
            #endregion  ================= Camera, 그리드 On / Off  =================
            _currentMode = value;
        }

    }

    /// <summary>
    /// Runs the handler for one toolbar or menu command. Commands that wait on windows or files are
    /// started as coroutines. Option, About, Help and MakeHistory do nothing.
    /// </summary>
    private void MethodHandle( MethodName a_method ) {
        switch( a_method ) {
            #region ===================== Playing =====================
            // 슬라이드쇼 상단의 이전 슬라이드 버튼
            case MethodName.PrevSlide: {
                    PrevSlide();
                    break;
                }
            // 슬라이드쇼 상단의 플레이 버튼
            case MethodName.PlaySlide: {
                    PPSlideShow();
                    break;
                }
            // 슬라이드쇼 상단의 정지 버튼
            case MethodName.StopSlide: {
                    StopSlideShow();
                    break;
                }
            // 슬라이드쇼 상단의 다음 슬라이드 버튼
            case MethodName.NextSlide: {
                    NextSlide();
                    break;
                }
            // 슬라이드쇼 내보내기
            case MethodName.ExportPlay: {
                    ExportPlay();
                    break;
                }
            #endregion ===================== Playing =====================


            // 파트 추가
            case MethodName.AddPart: {
                    _addFlag = AddFlag.Add;
                    CloseHingeWindow();
                    _partBrowser.Open();
                    break;
                }
            // 파트 교체
            case MethodName.ChangePart: {
                    _addFlag = AddFlag.Change;
                    if( _selState == SelectionType.SinglePart ) {
                        if( _partBrowser != null && !_partBrowser.IsOpened ) {
                            // The browser is opened at the text before the first space of the
                            // mesh's string form. A part browser that is already open is left as
                            // it is.
                            string[] file = _selectedPart.mesh.ToString().Split( ' ' );
                            _partBrowser.Open( file[0] );
                        }
                    } else if( _selState == SelectionType.SingleFixer ) {
                        if( _connectorBrowser != null ) {
                            string[] file = _selectedFixer.mesh.ToString().Split( ' ' );
                            _connectorBrowser._connectType = ConnectorSelectWindow.ConnectType.Fixer;
                            _connectorBrowser.Open( file[0] );
                        }
                    } else if( _selState == SelectionType.SingleCable ) {
                        if( _connectorBrowser != null ) {
                            string[] file = _selectedCable.mesh.ToString().Split( ' ' );
                            _connectorBrowser._connectType = ConnectorSelectWindow.ConnectType.Cable;
                            _connectorBrowser.Open( file[0] );
                        }
                    }
                    break;
                }
            // 파트 삭제
            case MethodName.Delete: {
                    DeleteObject();
                    break;
                }
            // 대상 조각으로 카메라 이동
            case MethodName.LookAtThis: {
                    LookAtObject();
                    break;
                }
            // 원점으로 로봇 중심 이동
            case MethodName.CenterToOrigin: {
                    StartCoroutine( CenterToOrigin() );
                    break;
                }
            // 원점으로 카메라 이동
            case MethodName.LookAtOrigin: {
                    LookAtOrigin();
                    break;
                }
            // 숨기기
            case MethodName.Hide: {
                    HideObject();
                    break;
                }
            // 그룹
            case MethodName.Grouping: {
                    GroupingObject();
                    break;
                }
            // 언그룹
            case MethodName.Ungrouping: {
                    UngroupingObject();
                    break;
                }
            // 어태치/디태치
            case MethodName.Attach: {
                    _addFlag = AddFlag.Add;
                    // Hole selections open the connector browser for fixers, a port selection
                    // opens it for cables, and any other selection leaves without opening it.
                    if( _selState == SelectionType.SingleHole || _selState == SelectionType.MultiHole ) {
                        _connectorBrowser._connectType = ConnectorSelectWindow.ConnectType.Fixer;
                    } else if( _selState == SelectionType.SinglePort ) {
                        _connectorBrowser._connectType = ConnectorSelectWindow.ConnectType.Cable;
                    } else {
                        break;
                    }
                    _connectorBrowser.Open();
                    break;
                }
            // 파트 move 모드
            case MethodName.Move: {
                    StartCoroutine( MovePart() );
                    break;
                }
            // 그룹 Edit 모드
            case MethodName.GroupEdit: {
                    GroupEdit();
                    break;
                }
            // 위치 이동 이벤트
            case MethodName.AddEvent: {
                    _eventFlag = EventState.Add;
                    AddMoveEvent();
                    break;
                }
            // 이동 이벤트 추가
            case MethodName.AddMoveEvent: {
                    _eventFlag = EventState.Add;
                    AddMoveEvent();
                    break;
                }
            // 숨기기 이벤트 추가
            case MethodName.AddHideEvent: {
                    _eventFlag = EventState.Add;
                    AddHideEvent();
                    break;
                }
            // 이동 이벤트 삽입
            case MethodName.InsertMoveEvent: {
                    InsertMoveEvent();
                    break;
                }
            // 숨기기 이벤트 삽입
            case MethodName.InsertHideEvent: {
                    InsertHideEvent();
                    break;
                }
            // 위치 이동 이벤트 저장
            case MethodName.SaveEvent: {
                    SaveEvent();
                    break;
                }
            // 위치 이동 이벤트 불러오기
            case MethodName.LoadEvent: {
                    LoadEvent();
                    break;
                }
            // 위치 이동 이벤트 삭제
            case MethodName.DeleteEvent: {
                    DeleteEvent();
                    break;
                }
            case MethodName.DeleteAllEvent: {
                    StartCoroutine( DeleteAllEvents() );
                    break;
                }
            case MethodName.ResetEvent: {
                    ResetEvent();
                    break;
                }
            case MethodName.ViewAlignPrev: {
                    ViewAlign( true );
                    break;
                }
            case MethodName.ViewAlignNext: {
                    ViewAlign( false );
                    break;
                }
            // 퍼핏 레시피를 파일로 내보냅니다.
            case MethodName.Export: {
                    StartCoroutine( ExportRobot() );
                    break;
                }
            // 퍼핏 레시피 파일을 불러들입니다.
            case MethodName.Import: {
                    StartCoroutine( ImportRobot() ); // 자동으로 저장 후 강제 실행
                    break;
                }
            // 기즈모 월드좌표축
            case MethodName.TransformToWorld: {
                    // The gizmo's axis space only changes while the gizmo is visible.
                    if( gizmo.visible ) {
                        gizmo.coordinate = GizmoController.Coordinate.Global;
                    }
                    break;
                }
            // 기즈모 로컬좌표축
            case MethodName.TransformToLocal: {
                    if( gizmo.visible ) {
                        gizmo.coordinate = GizmoController.Coordinate.Local;
                    }
                    break;
                }
            // 이벤트 편집
            case MethodName.EditEvent: {
                    // The current event is reset before edit mode is entered, and then the move
                    // editor is reused with the Edit flag.
                    ResetEvent();
                    _eventFlag = EventState.Edit;
                    AddMoveEvent();
                    break;
                }
			// 아이템 변경에 대한 undo redo 를 여기서 적어 주는게 조금 이상하기는 하다.
			case MethodName.Undo:
			{
				Undo();
				break;
			}
			case MethodName.Redo:
			{
				Redo();
				break;
			}
            // 이벤트 수정 저장없이 종료
            case MethodName.ExitEventEdit: {
                    // Leaving the event editor asks first when _eventEdited is set. Cancel does
                    // nothing.
                    StartCoroutine( OnNotSaveEvent( _ExitEventEdit(), null ) );
                    break;
                }
            // 이벤트 수정 덮어씌우기
            case MethodName.SaveView: {
                    // Saves the current camera view into the selected event. If the next event is
                    // a Visible or VisibleAll event on the same object, its view is overwritten
                    // too, so the pair stays in step.
                    if( _selectedEvent != null ) {
                        _selectedEvent.SaveView();
                        AniSlideEvent e = robot.aniSlideShow.nextEvent;
                        if( e == null ) {
                            break;
                        }
                        if( e.gameObject == _selectedEvent.gameObject ) {
                            if( e.type == AniSlideEvent.Type.Visible ||
                                  e.type == AniSlideEvent.Type.VisibleAll ) {
                                e.SaveView();
                            }
                        }
                    }
                    break;
                }
            // 정보 수정
            case MethodName.Info: {
                    StartCoroutine( EditRobotInfo() );
                    break;
                }
            // 저장
            case MethodName.SaveFile: {
                    StartCoroutine( SaveFile() );
                    break;
                }
            // 파일 열기
            case MethodName.OpenFile: {
                    // Open, new, gallery and quit all go through OnNotSave, so unsaved edits are
                    // confirmed first. Only the gallery has a cancel action, which reopens the
                    // example window.
                    StartCoroutine( OnNotSave( OpenFile( string.Empty ), null ) );
                    break;
                }
            // 새 작업
            case MethodName.NewFile: {
                    StartCoroutine( OnNotSave( NewFile(), null ) );
                    break;
                }
            // 다른 이름으로 저장
            case MethodName.SaveAsFile: {
                    StartCoroutine( SaveAsFile() );
                    break;
                }
            // 함께보는 퍼핏 열기
            case MethodName.Gallery: {
                    StartCoroutine( OnNotSave( OpenExample(), OpenExampleWindow() ) );
                    break;
                }
            // 진행 중
            case MethodName.Option: {
                    break;
                }
            case MethodName.About: {
                    break;
                }
            // 도움말
            case MethodName.Help: {
                    break;
                }
            // 프로그램 종료
            case MethodName.Quit: {
                    StartCoroutine( OnNotSave( QuitProgram(), null ) );
                    break;
                }
            // 히스토리를 만드는 배치 용 메소드
            case MethodName.MakeHistory: {
                    break;
                }
            default: {
                    break;
                }
        }
    }

    // 상태바의 툴바 버튼 핸들러
    private void TabButtonEventHandler( int m_TabCode ) {
        // A negative tab code means no tab, and other codes are cast directly to Mode. Matching
        // the current mode does not re-run the setter's reset.
        if( m_TabCode < 0 ) {
            return;
        }
        Mode selectedMode = (Mode)m_TabCode;
        if( selectedMode != currentMode ) {
            currentMode = selectedMode;
        }
    }

    // Grid 보기/안보기
    private void CheckGrid( bool check ) {
        _displayGrid = check;
        _viewGrid.enabled = _displayGrid;

        // Every grid checkbox is set to the same value, so all toggles stay in step with each
        // other.
        for( int i = 0; i < _grids.Length; i++ ) {
            _grids[i].isChecked = check;
        }
    }

    // Magnetic Snap On/Off
    private void CheckMagnetic( bool check ) {
        _magneticSnap = check;
    }

    // 풍선도움말 켜고 끄기
    private void CheckHelp( bool check ) {
        // Only Assembly (window 0) and History (window 1) have help windows. In any other mode the
        // call does nothing.
        int index = -1;
        if( currentMode == Mode.Assembly ) {
            index = 0;
        } else if( currentMode == Mode.History ) {
            index = 1;
        }


        if( index == -1 ) {
            return;
        }

        // A window is opened or closed only when its state differs from check, so repeated calls
        // have no further effect.
        if( check && !_helpWindow[index].IsOpened ) {
            _helpWindow[index].Open();
        } else if( !check && _helpWindow[index].IsOpened ) {
            _helpWindow[index].Close();
        }
    }

    // Show All in Tree view
    private void ShowAll() {
        // Unhides everything at the robot root. Inside a group edit it re-enters the same group
        // instead, then clears the selection and redraws the tree.
        if( _BaseTransform == robot.transform ) {
            robot.ReadyToEdit();
        } else {
            GroupEdit( _BaseTransform );
        }
        ClearSelection();
        _hided = false;
        RefreshObjectList();
    }

    /// <summary>
    /// Casts a ray from the 2D camera through the mouse position against one named layer, and
    /// returns whether it hits anything at any distance.
    /// </summary>
    private bool MousePositionCheck( string a_Layer ) {
        bool result = false;
        // 마우스 클릭시 해당 레이어에 충돌체크 수행
        RaycastHit hit;
        Ray ray = _2Dcamera.ScreenPointToRay( Input.mousePosition );
        int mask = 1 << LayerMask.NameToLayer( a_Layer );
        result = Physics.Raycast( ray, out hit, float.PositiveInfinity, mask );
        return result;
    }

    /// <summary>
    /// Tests the default layer (bit 0) plus every named layer. The "&amp; 31" keeps each shift
    /// within 0 to 31, so a name that is not found (NameToLayer gives -1) maps to layer 31.
    /// </summary>
    private bool MousePositionCheck( string[] a_Layers ) {
        bool result = false;
        // 마우스 클릭시 해당 레이어에 충돌체크 수행
        RaycastHit hit;
        Ray ray = _2Dcamera.ScreenPointToRay( Input.mousePosition );
        int mask = 1;// default layer
        foreach( string layer_name in a_Layers ) {
            mask |= 1 << ( LayerMask.NameToLayer(layer_name) & 31);
        }
        result = Physics.Raycast( ray, out hit, float.PositiveInfinity, mask );
        return result;
    }

    /// <summary>
    /// The coroutine itself finishes at once and only sets up the choice. With Edited set, OK
    /// deletes the temporary file and then starts _ok, while Cancel starts _cancel. With nothing
    /// edited, _ok starts straight away.
    /// </summary>
    protected IEnumerator OnNotSave(IEnumerator _ok, IEnumerator _cancel) {
        if( Edited ) {
            confirmWindow.textViewer.Text = string.Format( "Do you want to continue without saving?" );
            confirmWindow.onOK = () => {
                // 불러오기시 mypuppet_temp 파일 삭제처리
                if( File.Exists( tempFileName ) ) {
                    File.Delete( tempFileName );
                }
                if( _ok != null ) {
                    StartCoroutine( _ok );
                }
            };
            confirmWindow.onCancel = () => {
                if( _cancel != null ) {
                    StartCoroutine( _cancel );
                }
            };
            // The callbacks are replaced in either case. If the window is already open, only its
            // text is localized again so the new message shows.
            if( !confirmWindow.IsOpened ) {
                confirmWindow.Open();
            } else {
                confirmWindow.textViewer.label.GetComponent<UIChangableLocalize>().Localize();
            }
        } else {
            if( _ok != null ) {
                StartCoroutine( _ok );
            }
        }
        yield break;
    }

    /// <summary>
    /// Works like OnNotSave, but is gated on _eventEdited and does not delete the temporary file on
    /// OK.
    /// </summary>
    protected IEnumerator OnNotSaveEvent(IEnumerator _ok, IEnumerator _cancel)
    {
        if (_eventEdited)
        {
            confirmWindow.textViewer.Text = string.Format("Do you want to continue without saving edited event?");
            confirmWindow.onOK = () =>
            {
                if (_ok != null)
                {
                    StartCoroutine(_ok);
                }
            };
            confirmWindow.onCancel = () =>
            {
                if (_cancel != null)
                {
                    StartCoroutine(_cancel);
                }
            };
            if (!confirmWindow.IsOpened)
            {
                confirmWindow.Open();
            }
            else
            {
                confirmWindow.textViewer.label.GetComponent<UIChangableLocalize>().Localize();
            }
        }
        else
        {
            if (_ok != null)
            {
                StartCoroutine(_ok);
            }
        }
        yield break;
    }

    #region  ================= Camera Reset and LookAt =================
    private void ResetView() {
        // The robot's stored view and look-at positions are relative to the robot, so its world
        // position is added to both.
        _orbitControl.Reset( robot.viewPos + robot.transform.position, robot.viewLookAtPos + robot.transform.position );
    }
    private void LookAtOrigin() {
        // Moving the camera by hand sets both view popups to "Free", so they no longer show a
        // preset view.
        _orbitControl.AnimateReset( robot.transform.position );
        _viewPopupAssembly.selection = "Free";
        _viewPopupHistory.selection = "Free";
    }

    private void LookAtObject() {
        LookAtObject( null );
    }

    /// <summary>
    /// Aims the camera at a_bo when one is given. Otherwise it aims at the selection: a single
    /// object's position, or the mean position of several. With nothing selected it returns before
    /// the popups change.
    /// </summary>
    private void LookAtObject( BaseObject a_bo ) {
        if( a_bo != null ) {
            Debug.Log( "LookAt : " + a_bo.name );
            _orbitControl.AnimateReset( a_bo.transform.position );
        } else {
            if( _selectedObjects.Count == 0 ) {
                return;
            }
            if( _selectedObjects.Count > 1 ) {
                Vector3 min = new Vector3( -1000000, -1000000, -1000000 );
                Vector3 max = new Vector3( +1000000, +1000000, +1000000 );//대략의 계산을 위해 견고한 int 에 넣음
                Vector3 sum = Vector3.zero;
                foreach( BaseObject b in _selectedObjects ) {
                    Transform t = b.transform;
                    sum = sum + t.transform.position;

                    // 부품의 메시정보.
                    MeshFilter mf = t.GetComponent<MeshFilter>();
                    if( mf != null ) {
                        Mesh mesh = mf.sharedMesh;
                        if( mesh != null ) {
                            // 위치정보
                            Vector3 pos = t.transform.position;
                            // 회전정보
                            Quaternion rot = t.transform.rotation;

                            // 최대 정보를 구한다.
                            Bounds bound = mesh.bounds;
                            Vector3 temp = pos + rot * bound.max;
                            if( min.x < temp.x ) {
                                min.x = temp.x;
                            }
                            if( min.y < temp.y ) {
                                min.y = temp.y;
                            }
                            if( min.z < temp.z ) {
                                min.z = temp.z;
                            }

                            // 오브젝트의 위치정보
                            Vector3 pos2 = t.transform.position;
                            // 오브 젝트의 회전정보
                            Quaternion rot2 = t.transform.rotation;

                            Bounds bound2 = mesh.bounds;
                            Vector3 temp2 = pos2 + rot2 * bound2.min;
                            if( max.x > temp2.x ) {
                                max.x = temp2.x;
                            }
                            if( max.y > temp2.y ) {
                                max.y = temp2.y;
                            }
                            if( max.z > temp2.z ) {
                                max.z = temp2.z;
                            }
                        }
                    }
                }
                // The camera target is the plain average of the object positions, e.g. (0,0,0) and
                // (2,4,0) give (1,2,0).
                Vector3 result = sum / _selectedObjects.Count;
                _orbitControl.AnimateReset( result );
            } else {
                BaseObject o = (BaseObject)_selectedObjects[0];
                _orbitControl.AnimateReset( o.transform.position );
            }
        }

        _viewPopupAssembly.selection = "Free";
        _viewPopupHistory.selection = "Free";
    }
    #endregion ================= Camera Reset and LookAt =================
}
