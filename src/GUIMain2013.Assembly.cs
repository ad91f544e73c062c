/*
 * Runs the editing actions of the robot assembly's middle panel: moving a part by snapping
 * selected holes together, centering the robot, grouping and ungrouping, deleting, hiding and
 * showing, entering and leaving group edit, listing objects, adding and copying parts, attaching
 * connectors, and filling the transform fields. _selectedObjects supplies the input for most
 * actions, and _BaseTransform is the parent whose children are listed and edited. Changes are
 * recorded for undo, either with a SetState From/To pair around the change or with SetStatePrev.
 * Animation events are kept in robot.aniSlideShow.eventOrders and renumbered with SetEventIndex
 * after removals. The coroutines wait frame by frame on the confirm window or the animation
 * effector.
 */
using System;
using System.IO.Ports;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// GUI main에서 MiddlePart를 담당하는 스크립트
/// </summary>
public partial class GUIMain2013 : GUIMainMiddle
{
	//Part Move by Hole
	private IEnumerator MovePart()
	{
		// _isMoving stops a second MovePart from running while one is active. Every exit path
		// below sets it back to false; if one did not, later moves would stay blocked.
		if (_isMoving)
		{
			Debug.Log( "BLOCK moving");
			yield break;
		}

		_isMoving = true;

		// The hole check picks which message is shown. NotMovable and WrongNumber are handled
		// before indexes 0 and 1 of _selectedObjects are read below.
		HoleCondition holeCheck = CheckHolesToMove();

		#region condition check
		if (holeCheck == HoleCondition.NotMovable)
		{
			// Each error branch works the same way: set the text, open the window, or re-localize
			// the label if the window is already open so the new text shows, then wait each frame
			// until the user closes it.
			confirmWindow.textViewer.Text = string.Format("Hall is not movable. After selecting 2/4 holes of different part, Press Move button.", "");
			if (!confirmWindow.IsOpened)
			{
				confirmWindow.Open();
			}
			else
			{
				confirmWindow.textViewer.label.GetComponent<UIChangableLocalize>().Localize();
			}

			// _isMoving stays true while the message is up, so no other move can start.
			while (confirmWindow.IsOpened )
			{
				yield return new WaitForEndOfFrame();
			}
			_isMoving = false;
			yield break;
		}
		else if (holeCheck == HoleCondition.WrongNumber)
		{
			confirmWindow.textViewer.Text = string.Format("2 or 4 holes should be selected.", "");
			if (!confirmWindow.IsOpened)
			{
				confirmWindow.Open();
			}
			else
			{
				confirmWindow.textViewer.label.GetComponent<UIChangableLocalize>().Localize();
			}
			while (confirmWindow.IsOpened)
			{
				yield return new WaitForEndOfFrame();
			}
			_isMoving = false;
			yield break;
		}

		// Each selected entry is a hole whose parent holds the SnapPoint. The first hole belongs
		// to the side that moves and the second to the side it snaps to.
		BaseObject bo = (BaseObject)_selectedObjects[0];
		SnapPoint baseSP = bo.transform.parent.GetComponent<SnapPoint>();

		bo = (BaseObject)_selectedObjects[1];
		SnapPoint targetSP = bo.transform.parent.GetComponent<SnapPoint>();
		if (holeCheck == HoleCondition.WrongPart)
		{
			confirmWindow.textViewer.Text = string.Format("This hole does not support the move.", "");
			if (!confirmWindow.IsOpened)
			{
				confirmWindow.Open();
			}
			else
			{
				confirmWindow.textViewer.label.GetComponent<UIChangableLocalize>().Localize();
			}
			while (confirmWindow.IsOpened)
			{
				yield return new WaitForEndOfFrame();
			}
			_isMoving = false;
			yield break;
		}
		else if (holeCheck == HoleCondition.SamePart)
		{
			confirmWindow.textViewer.Text = string.Format("You can not move between the same parts.", "");
			if (!confirmWindow.IsOpened)
			{
				confirmWindow.Open();
			}
			else
			{
				confirmWindow.textViewer.label.GetComponent<UIChangableLocalize>().Localize();
			}
			while (confirmWindow.IsOpened)
			{
				yield return new WaitForEndOfFrame();
			}
			_isMoving = false;
			yield break;
		}

		// With four holes, holes 3 and 4 form a second pair that sets the pose after the first
		// snap. WrongOrder is only reported in this branch.
		SnapPoint sp3 = null, sp4 = null;
		if (_selectedObjects.Count == 4)
		{
			Debug.Log("4 hole select");
			bo = (BaseObject)_selectedObjects[2];
			sp3 = bo.transform.parent.GetComponent<SnapPoint>();
			bo = (BaseObject)_selectedObjects[3];
			sp4 = bo.transform.parent.GetComponent<SnapPoint>();

			if (holeCheck == HoleCondition.WrongOrder)
			{
				confirmWindow.textViewer.Text = string.Format("1st and 3rd hole are same part.(2nd, 4th too)", "");
				if (!confirmWindow.IsOpened)
				{
					confirmWindow.Open();
				}
				else
				{
					confirmWindow.textViewer.label.GetComponent<UIChangableLocalize>().Localize();
				}
				while (confirmWindow.IsOpened)
				{
					yield return new WaitForEndOfFrame();
				}
				_isMoving = false;
				yield break;
			}
		}
		#endregion

		// The moved object is the topmost snap object of the first hole under _BaseTransform, so
		// the whole connected assembly moves together. Its start pose is the animation origin.
		SnapObject baseObject = SnapObject.GetFinalParent( baseSP.GetComponent<SnapObject>(), _BaseTransform);
		Vector3 sPos = baseObject.transform.position;
		Quaternion sRot = baseObject.transform.rotation;
		BaseObject m_bo = baseObject.GetComponent<BaseObject>();
		// The undo From state is taken before any transform changes. The To state below is
		// recorded only when the first snap succeeded.
		if (m_bo != null)
			SetState( UndoStatus.From, m_bo);
		else Debug.Log( "Undo : BaseObject is null");
		// SnapMove2 returns a temporary object that holds the target pose. If it is null, nothing
		// moves and only _isMoving is reset.
		GameObject go = SnapObject.SnapMove2(baseSP, targetSP, _BaseTransform);

		if (go != null)
		{
			// The effector animates from the start pose to the target. The target pose is then
			// assigned exactly, so the result does not depend on the last animation frame.
			_animationEffector.Linear(baseObject.gameObject, sPos, sRot, go.transform.position, go.transform.rotation);
			while (_animationEffector.IsRunning())
			{
				yield return new WaitForEndOfFrame();
			}
			baseObject.transform.position = go.transform.position;
			baseObject.transform.rotation = go.transform.rotation;

			if (sp3 != null && sp4 != null)
			{
				// The second stage starts from the pose reached by the first snap. The first
				// temporary object is destroyed before the second one is made.
				sPos = baseObject.transform.position;
				sRot = baseObject.transform.rotation;

				Destroy(go);
				go = SnapObject.SnapMove2(baseSP, sp3, sp4, _BaseTransform);
				if (go == null)
				{
					// If the second stage fails, the first-stage move is kept. After the message
					// closes, the sound, SaveTransform and undo To steps still run.
					confirmWindow.textViewer.Text = string.Format("Failed to move the selected hole.", "");
					if (!confirmWindow.IsOpened)
					{
						confirmWindow.Open();
					}
					else
					{
						confirmWindow.textViewer.label.GetComponent<UIChangableLocalize>().Localize();
					}
					while (confirmWindow.IsOpened)
					{
						yield return new WaitForEndOfFrame();
					}
				}
				else
				{
					_animationEffector.Linear(baseObject.gameObject, sPos, sRot, go.transform.position, go.transform.rotation);
					while (_animationEffector.IsRunning())
					{
						yield return new WaitForEndOfFrame();
					}
					baseObject.transform.position = go.transform.position;
					baseObject.transform.rotation = go.transform.rotation;
				}
			}

			_soundPlayer.PlayOneShot( tickSound);
			
			BaseObject bo1 = baseObject.GetComponent<BaseObject>();
			bo1.SaveTransform();

			SetState( UndoStatus.To, m_bo);
			// snapTrigger stays on for half a second and is then cleared. _isMoving is still true
			// during this wait.
			baseObject.snapTrigger = true; ;
			yield return new WaitForSeconds(0.5f);
			baseObject.snapTrigger = false;
			ClearSelection();
			// Destroys the temporary pose object from the last SnapMove2 call.
			Destroy(go);
		}

		_isMoving = false;
	}

	private IEnumerator CenterToOrigin()
	{
		// The flag and the progress UI are raised first. Yielding one frame lets the progress UI
		// start before the work runs.
		_centerToOrigin = true;
		StartCoroutine(ProgressUI("Move to Center"));

		yield return null;

		// Only active direct children of the robot that have a BaseObject are collected. The same
		// list gives the From and To undo snapshots around MoveToCenter.
		ArrayList m_bolist = new ArrayList();

		foreach( Transform child in robot.transform)
		{
			BaseObject m_bo = null;
			m_bo = child.GetComponent<BaseObject>();

			if( m_bo != null && m_bo.gameObject.activeSelf)
			{
				m_bolist.Add( m_bo);
			}
		}

		SetState( UndoStatus.From, (BaseObject[])m_bolist.ToArray( typeof(BaseObject)));
		robot.MoveToCenter();
		SetState( UndoStatus.To, (BaseObject[])m_bolist.ToArray( typeof(BaseObject)));

		// The gizmo is refreshed only when it is visible, so it follows the moved objects.
		if (gizmo.visible) gizmo.Refresh();
		_centerToOrigin = false;
		ProgressDone();
		yield break;
	}

	/// <summary>
	/// Grouping selected objects
	/// </summary>
	private void GroupingObject(BaseObject[] a_bos)
	{
		// After the group is created, each event under it saves its group view, and Move events
		// store their current local pose. The loop also finds the smallest non-negative Index
		// among these events.
		Group group = robot.CreateGroup( _BaseTransform, a_bos);

		#region AniSlideEvent sorting
		// index starts at the last event slot. For example, eventCount 10 with child indices 4, 7
		// and -1 gives index 4, and -1 is ignored. The group's default event goes in at that
		// index.
		int index = robot.aniSlideShow.eventCount - 1;
		AniSlideEvent[] groupEvents = group.GetComponentsInChildren<AniSlideEvent>();
		foreach (AniSlideEvent evt in groupEvents)
		{
			evt.SaveGroupView();
			if (evt.type == AniSlideEvent.Type.Move)
			{
				evt.SaveMoveChange(evt.transform.localPosition, evt.transform.localRotation);
			}
			
				if( evt.Index < index && evt.Index >= 0)
				{
					index = evt.Index;
				}
			
		}
		AddDefaultEvent(group.gameObject, index);
		#endregion
		// The new group becomes the selection, the list is redrawn and highlighted, and then a
		// Group undo entry is recorded with the original objects.
		SelectObject(group.GetComponent<BaseObject>(), false);
		DrawObjectList();
		RefreshObjectList();
		SetState( UndoStatus.Group, a_bos);
	}

	/// <summary>
	/// Grouping selected objects
	/// </summary>
	private void GroupingObject()
	{
		// Every selected entry must be a BaseObject, because ArrayList.ToArray with a type casts
		// each element.
		GroupingObject( (BaseObject[])_selectedObjects.ToArray( typeof( BaseObject)));
	}

	/// <summary>
	/// Ungrouping the selected groupobject.
	/// </summary>
	private void UngroupingObject(Group a_group)
	{
		// A null group does nothing.
		if (a_group == null) return;

		#region AniSlideEvent 처리.
		// The group's own events are removed from the event order and summed up: total Move
		// displacement, whether any event is VisibleAll, the smallest non-negative Index, and
		// whether any Index is negative (global).
		Vector3 parentMove = Vector3.zero;
		bool parentViewChange = false;
		bool global = false;
		int index = robot.aniSlideShow.eventCount - 1;
		AniSlideEvent[] events = a_group.GetComponents<AniSlideEvent>();
		foreach (AniSlideEvent evt in events)
		{
			robot.aniSlideShow.eventOrders.Remove(evt);
			if (evt != null && evt.type == AniSlideEvent.Type.Move)
			{
				// For example, Move events (0,0,0)→(1,0,0) and (1,0,0)→(1,2,0) sum to (1,2,0),
				// which later goes to the children through SaveViewMove.
				parentMove += evt.endMovePos - evt.startMovePos;
			}
			if (evt != null && evt.type == AniSlideEvent.Type.VisibleAll)
			{
				parentViewChange = true;
			}

			if (evt.Index < index && evt.Index >= 0)
			{
				index = evt.Index;
			}

			if (evt.Index < 0)
			{
				global = true;
			}
		}

		// When the group sits inside another group, a VisibleAll event on that parent also makes
		// the result global.
		if (a_group.transform.parent != robot.transform)
		{
			AniSlideEvent[] pevents = a_group.transform.parent.GetComponents<AniSlideEvent>();
			foreach ( AniSlideEvent pevt in pevents)
			{
				if( pevt != null && pevt.type == AniSlideEvent.Type.VisibleAll)
				{
					global = true;
				}
			}
		}


		// The child events are collected before DestroyGroup runs, so the list reflects the
		// group's hierarchy as it was.
		AniSlideEvent[] childs = a_group.GetComponentsInChildren<AniSlideEvent>();

		//group 안에 복사된 part들 처리 
		BaseObject[] bos = a_group.GetComponentsInChildren<BaseObject>();
		foreach (BaseObject bo in bos)
		{
			// The copy level of every object under the group drops by one, but not below zero. The
			// VisibleAll branch skips objects still above zero.
			if (bo._copiedLevel > 0) bo._copiedLevel--;
		}

		#endregion

		ArrayList setsort = new ArrayList();
		ClearSelection();
		robot.DestroyGroup(a_group);

		// There are three outcomes. With VisibleAll and not global, the remaining child events are
		// re-inserted at index in ascending Index order and get the parent move. With VisibleAll
		// and global, the children are left as they are. Without VisibleAll, children at or after
		// index get the parent move, and Move events re-save their local pose.
		if (parentViewChange)
		{
			if (!global)
			{
				#region VisibleAll처리
				foreach (AniSlideEvent evt in childs)
				{
					// Skips the group's own events and any event before index. Negative indices
					// pass this test.
					if (evt.transform == a_group.transform || ((evt.Index < index) && (evt.Index >= 0)))
						continue;

					BaseObject moving = evt.GetComponent<BaseObject>();

					if( moving._copiedLevel >0 ) continue;
					setsort.Add(evt);
				}
				setsort.Sort(new mySortClass());
				foreach (AniSlideEvent evt in setsort)
				{
					robot.aniSlideShow.InsertEvent(index, evt);
					evt.SaveViewMove(parentMove);
				}
				#endregion
			}

		}
		else
		{
			foreach (AniSlideEvent evt in childs)
			{
				if (evt.transform == a_group.transform || evt.Index < index) continue;
				evt.SaveViewMove(parentMove);
				if (evt.type == AniSlideEvent.Type.Move)
				{
					evt.SaveMoveChange(evt.transform.localPosition, evt.transform.localRotation);
				}
			}
		}


		// Renumbers the events after the removals and insertions.
		robot.aniSlideShow.SetEventIndex();
		DrawObjectList();
	}


	private void UngroupingObject()
	{
		// The undo snapshot holds the group's direct BaseObject children and is taken before they
		// are moved out by ungrouping.
		ArrayList undos = new ArrayList();
		foreach (Transform child in _selectedGroup.transform)
		{
			BaseObject childbo = child.GetComponent<BaseObject>();
			if( childbo != null)
				undos.Add( childbo);
		}
		SetState(UndoStatus.UnGroup, (BaseObject[])undos.ToArray( typeof( BaseObject)));
		UngroupingObject(_selectedGroup);
	}

	/// <summary>
	/// 선택된 오브젝트들을 삭제한다.
	/// </summary>
	private void DeleteObject()
	{
		// Nothing is deleted when the selection is empty, or when a snap point or port is
		// selected.
		if (_selectedObjects.Count == 0)
		{
			return;
		}
		else if ( _selectedSnap != null || _selectedPort != null)
		{
			return;
		}
		else
		{
			// The selection is copied to an array first because ClearSelection empties it.
			BaseObject[] temp = (BaseObject[])_selectedObjects.ToArray(typeof(BaseObject));


			ClearSelection();
			foreach (BaseObject bo in temp)
			{
				// Events of each object and its descendants leave the event order first. Undo is
				// then recorded, the robot deletes the objects, and the remaining events are
				// renumbered.
				AniSlideEvent[] events =bo.GetComponentsInChildren<AniSlideEvent>();
				foreach( AniSlideEvent evt in events)
				{
					robot.aniSlideShow.eventOrders.Remove(evt);
				}
			}
			SetStatePrev(UndoStatus.Delete, temp);
			robot.DeleteObject(temp);
			robot.aniSlideShow.SetEventIndex();
			DrawObjectList();

		}
	}


	/// <summary>
	/// 선택된 오브젝트들을 감춘다.
	/// </summary>
	private void HideObject()
	{
		if (_selectedObjects.Count == 0) return;

		// Each selected object is hidden recursively. _hided makes RefreshObjectList disable the
		// rows of invisible objects.
		foreach (BaseObject mybo in _selectedObjects)
		{
			HideObjectSub(mybo);
		}

		ClearSelection();
		_hided = true;
		DrawObjectList();
	}

	/// <summary>
	/// BaseObject children are hidden recursively. Hole and Port children are deactivated instead
	/// of only marked invisible.
	/// </summary>
	private void HideObjectSub(BaseObject a_bo)
	{
		if ( a_bo == null ) return;

		a_bo.visible = false;

		foreach (Transform child in a_bo.transform)
		{
			BaseObject childbo = child.GetComponent<BaseObject>();
			if (childbo != null)
			{
				HideObjectSub(childbo);
			}

			Hole hole = child.GetComponent<Hole>();
			Port port = child.GetComponent<Port>();

			if (hole != null || port != null)
			{
				child.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// 감춰진 오브젝트들을 보여준다.
	/// </summary>
	private void ShowObjectSub()
	{
		// Shows everything from _hidedObject down. A null object does nothing.
		ShowObjectSub(_hidedObject);
	}



	/// <summary>
	/// Mirrors HideObjectSub: it sets visible to true and reactivates Hole and Port children.
	/// </summary>
	private void ShowObjectSub(BaseObject a_bo)
	{
		if (a_bo == null) return;

		a_bo.visible = true;

		foreach (Transform child in a_bo.transform)
		{
			BaseObject childbo = child.GetComponent<BaseObject>();
			
			if (childbo != null)
			{
				ShowObjectSub(childbo);
			}

			Hole hole = child.GetComponent<Hole>();
			Port port = child.GetComponent<Port>();
			if (hole != null || port != null)
			{
				child.gameObject.SetActive(true);
			}
		}
	}
	//그룹 편집
	//선택된 그룹에 들어가서 그룹내부 객체가 보이게한다.
	//그룹내부의 객체 중 자식객체는 단순히 감춘다.
	private void GroupEdit()
	{
		if (_selectedGroup == null)
		{
			return;
		}
		GroupEdit( _selectedGroup.transform);
	}
	private void GroupEdit(Transform a_base)
	{
		if (a_base == null)
		{
			return;
		}
		// The gizmo moves to a fixed position while a group is being edited. GroupEditDone puts it
		// back with RestoreGizmoPosition.
		Vector2 pos = new Vector2(0.86f, 0.68f);
		viewGizmo.SetGizmoPosition(pos);
		//-------------------------------
		Group group = a_base.GetComponent<Group>();
		// Only a Group can be entered. For anything else the method returns after the gizmo has
		// already moved.
		if (group == null)
		{
			return;
		}
		//---------------------------------
		_BaseTransform = a_base;
		LookAtObject(a_base.GetComponent<BaseObject>());

		// Among the group's siblings, the entered group's contents are shown while the group
		// itself is marked invisible, and every other sibling is hidden recursively.
		for (int i = 0; i < a_base.parent.childCount; i++)
		{
			BaseObject bo = a_base.parent.GetChild(i).GetComponent<BaseObject>();
			if (bo != null)
			{
				if (bo.transform == a_base)
				{
					ShowObjectSub(bo);

					if (_groupEditWindow != null)
					{
						_groupEditWindow.titleText.text = bo.name;
						if (!_groupEditWindow.IsOpened)
						{
							_groupEditWindow.Open();
						}
					}
					bo.visible = false;
				}
				else
				{
					HideObjectSub(bo);
				}
			}
		}	//선택 오브젝트 리스트 초기화
		ClearSelection();
		//오브젝트 리스트 초기화
		DrawObjectList(_BaseTransform);
		ResetBasePlane();
		_groupEditing = true;
	}

	/// <summary>
	/// Orders events by ascending Index. Equal indices compare as 0.
	/// </summary>
	class mySortClass : IComparer
	{

		int IComparer.Compare(object x1, object x2)
		{
			AniSlideEvent y1 = (AniSlideEvent)x1;
			AniSlideEvent y2 = (AniSlideEvent)x2;
			if (y1.Index > y2.Index)
			{
				return 1;
			}
			else if (y1.Index < y2.Index)
			{
				return -1;
			}

			// 우선순위 다 같음.
			return 0;
		}

	}


	private void GroupEditDone()
	{
		GroupEditDone( false);
	}
	/// <summary>
	/// With a_force set to true, the method climbs one nesting level per call until it reaches the
	/// robot level.
	/// </summary>
	private void GroupEditDone(bool a_force)
	{
		if (_BaseTransform == null)
		{
			return;
		}

		// The group being left is regrouped first.
		robot.ReGroup(_BaseTransform);
		// A group directly under the robot ends group editing completely. Otherwise the parent
		// group is entered. For example, with B inside A, leaving B opens A, and a_force then also
		// leaves A.
		if( _BaseTransform.parent == robot.transform)
		{ 
			robot.ReadyToEdit();
			ClearSelection();
			//기준 리스트 변경
			_BaseTransform = robot.transform;

			DrawObjectList();
			_groupEditing = false;
			_hided = false;
			viewGizmo.RestoreGizmoPosition();
			if (_groupEditWindow != null)
			{
				if (_groupEditWindow.IsOpened)
				{
					_groupEditWindow.Close();
				}
			}
		}
		else 
		{
			GroupEdit(_BaseTransform.parent);
			if (a_force) GroupEditDone(true);
		}
		ResetBasePlane();
	}

	/// <summary>
	/// 오브젝트리스트를 그린다.
	/// </summary>
	private void DrawObjectList()
	{
		DrawObjectList(_BaseTransform);
	}

	/// <summary>
	/// 오브젝트 리스트를 그린다.
	/// </summary>
	/// <param name="a_base">기반이 되는 Transform</param>
	private void DrawObjectList(Transform a_base)
	{
		// The list is cleared even when a_base is null, so a null base gives an empty list.
		_ObjectList.Clear();
		if (a_base == null)
		{
			return;
		}

		// index counts only the rows that are added. Inactive children are skipped, so a row index
		// can differ from its child index.
		int index = 0;

		string tooltip;
		for (int i = 0; i < a_base.childCount; i++)
		{
			BaseObject bo = a_base.GetChild(i).GetComponent<BaseObject>();

			if (bo != null)
			{
				if( bo.gameObject.activeSelf == false) continue;
				// Each row has two attributes: the icon (part image, group icon, or none) and the
				// BaseObject that RefreshObjectList reads back.
				DataListItem item = new DataListItem(2);
				Part part = bo.GetComponent<Part>();
				Group group = bo.GetComponent<Group>();

				if (part != null)
				{
					item.attributes[0] = part.image;
					tooltip = part.name;
				}
				else if (group != null)
				{
					item.attributes[0] = groupIcon;
					tooltip = group.name;
				}
				else
				{
					tooltip = string.Empty;
				}

				item.attributes[1] = bo;

				_ObjectList.AddItem();
				_ObjectList.Bind(index, item);

				// Invisible objects appear as disabled rows.
				_ObjectList.items[index].IsEnabled = bo.visible;

				_ObjectList.items[index++].tooltipText = tooltip;
			}

		}
		_ObjectList.UpdateItems();

	}

	/// <summary>
	/// 리스트 업데이트 함수
	/// </summary>
	private void RefreshObjectList()
	{
		//Select된 객체의 색상을 바꾼다.
		if (_selectedObjects.Count > 0)
		{
			// For each selected part or group, its row is marked Selected1 and added to the picked
			// items. A selected object that is neither a part nor a group resets every row to
			// deselected.
			foreach (BaseObject bo in _selectedObjects)
			{
				Part part = bo.GetComponent<Part>();
				Group group = bo.GetComponent<Group>();
				if (part != null || group != null)
				{
					for (int i = 0; i < _ObjectList.items.Count; i++)
					{
						DataListItem item = _ObjectList.items[i].GetData();
						BaseObject findbo = (BaseObject)item.attributes[1];
						if (findbo != null && findbo == bo)
						{
							_ObjectList.items[i].SelectedState = SelectedState.Selected1;
							_ObjectList.PickedItems.Add(_ObjectList.items[i]);
							break;
						}
					}
				}
				else
				{
					for (int i = 0; i < _ObjectList.items.Count; i++)
					{
						_ObjectList.items[i].SelectedState = SelectedState.Deselected;
						_ObjectList.ResetPickedItems();
					}
				}
			}
		}

		else if (_selectedObjects.Count == 0)
		{
			// With nothing selected, each row's enabled state is synced with its object's
			// visibility.
			for (int i = 0; i < _ObjectList.items.Count; i++)
			{
				DataListItem item = _ObjectList.items[i].GetData();
				BaseObject bo = (BaseObject)item.attributes[1];
				if (bo != null)
				{
					_ObjectList.items[i].IsEnabled = bo.visible;
				}
			}
		}

		if (_hided)
		{
			for (int i = 0; i < _ObjectList.items.Count; i++)
			{
				DataListItem item = _ObjectList.items[i].GetData();
				BaseObject bo = (BaseObject)item.attributes[1];
				if (bo != null && !bo.visible)
				{
					_ObjectList.items[i].IsEnabled = false;
				}
			}
		}
	}

	/// <summary>
	/// part를 추가하는 함수
	/// </summary>
	private void AddPart()
	{
		// A part must be chosen in the browser. An empty animation history gets a default history
		// first.
		if (_partBrowser.selectedPart == null)
		{
			Debug.Log( "No Select");
			return;
		}
		if( robot.aniSlideShow.eventCount == 0)
		{
			MakeDefaultHistory(robot.gameObject);
		}


		//추가모드. 추가한 객체를 로봇의 자식으로 한다.
		if (_addFlag == AddFlag.Add)
		{
			// Add mode puts the new part under the current base transform. Change mode records
			// undo before swapping the part.
			_addedPart = robot.AddPart(_partBrowser.selectedPart);
			_addedPart.transform.parent = _BaseTransform;
		}
		//변경모드. 변경 전 부품을 가져오고 ChangePart에 의해 변경된 파트를 받아온다.
		else if (_addFlag == AddFlag.Change)
		{
			SetState( UndoStatus.Change, _selectedPart.GetComponent<BaseObject>());
			robot.ChangePart(_selectedPart, _partBrowser.selectedPart);
		}

		ClearSelection();
		if (_rotationWindow != null)
		{
			_rotationWindow.Open();
		}
		_addFlag = AddFlag.None;
		DrawObjectList();
	}
	//선택 오브젝트를 복사하는 함수.
	//앞의 _addedPart, _addedGroup을 처리한다.
	//위치또한 움직이지 않으면 새로운 게 생긴 곳이라 인식하지 못하지만 높이를 계산해서
	//정확한 처리 위치를 파악한다.
	private void CopyObjects()
	{
		if (_selectedObjects.Count == 0)
		{
			return;
		}

		if (_selectedPart == null && _selectedGroup == null)
		{
			return;
		}
		if( robot.aniSlideShow.eventCount == 0)
		{
			MakeDefaultHistory(robot.gameObject);
		}
		BaseObject bo;
		// A single selected part is copied as a part. Anything else, such as several objects or a
		// group, is copied as a group.
		if (_selectedObjects.Count == 1 && _selectedPart != null)
		{
			_addedPart = robot.CopyObjects( (BaseObject)_selectedObjects[0]);
			_addedPart.transform.parent = _BaseTransform;
			bo = _addedPart.GetComponent<BaseObject>();
		}
		else
		{
			_addedGroup = robot.CopyObjects( (BaseObject[])_selectedObjects.ToArray( typeof( BaseObject)));
			_addedGroup.transform.parent = _BaseTransform;
			bo = _addedGroup.GetComponent<BaseObject>();
		}

		// _basePlane becomes the negated height of the copy, and copiedPosition keeps the spot
		// where it appeared.
		_basePlane = (-bo.transform.position.y);
		copiedPosition = bo.transform.position;

		if (_rotationWindow != null)
		{
			_rotationWindow.Open();
		}
		ClearSelection();
		DrawObjectList();
	}
	//Connector를 부착, Fixer, Cable등 Connector를 부착한다.
	private void AddConnector()
	{
		if( robot.aniSlideShow.eventCount == 0)
		{
			MakeDefaultHistory(robot.gameObject);
		}
		System.Collections.ArrayList useds = new System.Collections.ArrayList();

		if (_addFlag == AddFlag.Add)
		{
			// One fixer is attached per selected hole. normal is passed by ref, so after the loop
			// it holds the value from the last AttachFixer call, and all fixers animate along it.
			if( _connectorBrowser._connectType == ConnectorSelectWindow.ConnectType.Fixer)
			{
				Vector3 normal = Vector3.zero;

				foreach( BaseObject bo in _selectedObjects)
				{
					SnapPoint snap = bo.transform.parent.GetComponent<SnapPoint>();
					
					Fixer newFixer = robot.AttachFixer( _connectorBrowser.selectedPart, snap, ref normal, _connectorBrowser.attachFully);
					
					Debug.Log( "selected part : " + _connectorBrowser.selectedPart.name);

					// A fixer that fails shows a message, but the loop goes on with the other
					// holes without waiting.
					if( newFixer == null){
						confirmWindow.textViewer.Text = string.Format("Fixer can not connect. Fixer is larger in diameter than the hole.", "");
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
						AddDefaultEvent(newFixer.gameObject);

						BaseObject m_bo = newFixer.GetComponent<BaseObject>();

						m_bo.SetCopiedLevel(_BaseTransform);
						useds.Add(m_bo);
					}
				}

				_animationEffector.Linear( (BaseObject[])useds.ToArray(typeof( BaseObject)), normal);
				_soundPlayer.PlayOneShot( tickSound);
			}
			else if( _connectorBrowser._connectType == ConnectorSelectWindow.ConnectType.Cable)
			{
				Vector3 normal = Vector3.zero;

				Cable newCable = robot.AttachCable(_connectorBrowser.selectedPart, _selectedPort, ref normal);
				_animationEffector.Linear(newCable.gameObject, newCable.transform.position + normal, newCable.transform.rotation, newCable.transform.position, newCable.transform.rotation);
				_soundPlayer.PlayOneShot(tickSound);
				AddDefaultEvent(newCable.gameObject);
				
				BaseObject cbo = newCable.GetComponent<BaseObject>();
				cbo.SetCopiedLevel(_BaseTransform);
				useds.Add(cbo);
			}

			// Undo is recorded only when at least one connector was attached.
			if (useds.Count != 0)
				SetStatePrev( UndoStatus.Add, (BaseObject[])useds.ToArray( typeof( BaseObject)));
		}
		else if (_addFlag == AddFlag.Change)
		{
			if( _connectorBrowser._connectType == ConnectorSelectWindow.ConnectType.Fixer)
			{
				// Change mode records undo, replaces the selected connector's xml and reloads it
				// with LoadOption.Design.
				SetState( UndoStatus.Change, _selectedFixer.GetComponent<BaseObject>());
				_selectedFixer.xml = _connectorBrowser.selectedPart;
				_selectedFixer.Change( LoadOption.Design);
			}
			else if( _connectorBrowser._connectType == ConnectorSelectWindow.ConnectType.Cable)
			{
				SetState( UndoStatus.Change, _selectedCable.GetComponent<BaseObject>());
				_selectedCable.xml = _connectorBrowser.selectedPart;
				_selectedCable.Change( LoadOption.Design);
			}
		}

		ClearSelection();
		_addFlag = AddFlag.None;
		DrawObjectList();
	}
	//snapobject에 대한 snap trigger 신호를 끈다.
	IEnumerator SnapTriggerOff( SnapObject[] soArray)
	{
		// Waits for the next physics step before clearing the snap triggers.
		yield return new WaitForFixedUpdate();

		foreach( SnapObject so in soArray)
		{
			so.SetSnapTrigger( false, _BaseTransform);
		}
		yield break;

	}
	//객체의 position과 rotation을 입력창에 보여주기 위해 값을 넘겨받는 함수
	private void GetTransform(ArrayList a_object)
	{
		Vector3 vObject = Vector3.zero;

		_objectRotation = Vector3.zero;

		// The fields are filled only when exactly one object is given and are cleared otherwise. A
		// null single entry shows zeros.
		if (a_object != null && a_object.Count == 1)
		{
			BaseObject bo = (BaseObject)a_object[0];

			if (bo != null)
			{
				vObject = bo.transform.position;
				_objectRotation = bo.transform.rotation.eulerAngles;
			}

			// Position shows up to three decimals, for example 12.34567 shows as "12.346".
			// Rotation shows whole degrees, for example 89.6 shows as "90".
			_position[0].text = vObject.x.ToString("####0.###");
			_position[1].text = vObject.y.ToString("####0.###");
			_position[2].text = vObject.z.ToString("####0.###");

			_rotation[0].text = _objectRotation.x.ToString("##0");
			_rotation[1].text = _objectRotation.y.ToString("##0");
			_rotation[2].text = _objectRotation.z.ToString("##0");
		}
		else
		{
			for (int i = 0; i < _position.Length; i++)
			{
				_position[i].text = string.Empty;
			}
			for (int i = 0; i < _rotation.Length; i++)
			{
				_rotation[i].text = string.Empty;
			}
		}

	}

}
