/*
 * Undo and redo for editing a robot scene. Each methodCommand subclass stores either Soldier
 * records, which hold one object's from and to pose and view data, or a target object. Its Execute
 * and UnExecute forward to a shared undoManager, whose methods are used in inverse pairs:
 * AddObject and DeleteObject, Group and UnGroup, MoveObject with a direction flag, and
 * ChangeObject with the before or after asset. Along the way the manager keeps AniSlideEvent
 * slideshow order and saved transforms in step. Each manager method ends by sending RestOfUndo to
 * the GUIMain2013 object, except when ChangeObject finds nothing to change.
 */
using UnityEngine;
using System;
using System.Collections;

public class UndoClass : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
/// <summary>
/// One undoable step. Execute applies it, UnExecute reverses it, and State tells what kind of step it
/// is.
/// </summary>
abstract class methodCommand
{
	public enum UndoStatus
	{
		Move, Group, UnGroup, Add, Delete, Change,
	}
	
	/// <summary>
	/// Target object for the Group, UnGroup and Change commands; the other commands work from
	/// _army.
	/// </summary>
	public GameObject _gameObject;

	public Soldier[] _army;

	protected UndoStatus _state;
	/// <summary>
	/// Set by each subclass constructor, so callers can tell which kind of step a command is
	/// without type checks.
	/// </summary>
	public UndoStatus State
	{
		get
		{
			return _state;
		}
	}

	public abstract void Execute();
	public abstract void UnExecute();
}
class undoManager
{
	/// <summary>
	/// a_excute true applies each Soldier's to-pose and view data, and false applies its from-pose,
	/// so one method serves both redo and undo.
	/// </summary>
	public void MoveObject(Soldier[] _army, bool a_excute)
	{
		// needRegroup is never cleared here, so isSingle becomes true as soon as any moved
		// object's parent carries a Group component.
		bool needRegroup = true;
		bool isSingle = false; ;
		Transform _parentForReGroup = null;

		foreach (Soldier soldier in _army)
		{
			BaseObject bo = soldier._baseObject;
			if (bo == null)
			{
				continue;
			}

			Vector3 newPosition;
			Quaternion newRotation;
			Vector3 newView, newLookAt;


			if (a_excute)
			{
				newPosition = soldier._toPosition;
				newRotation = soldier._toRotation;
				newView = soldier._toViewPosition;
				newLookAt = soldier._toLookAtPosition;
			}
			else
			{
				newPosition = soldier._fromPosition;
				newRotation = soldier._fromRotation;
				newView = soldier._fromViewPosition;
				newLookAt = soldier._fromLookAtPosition;
			}

			// Make a view correction
			Vector3 viewCorrection = newPosition - bo.transform.position;
			bo.transform.position = newPosition;
			bo.transform.rotation = newRotation;

			// Group structure update
			if(bo.transform.parent != SingletonBase<Robot>.Instance.transform)
			{
				_parentForReGroup = bo.transform.parent;
				Group group = _parentForReGroup.GetComponent<Group>();
				if (group != null)
				{
					isSingle |= needRegroup;
				}
			}
			else
			{
				bo.SaveTransform();
			}

			// GetComponentsInChildren includes the object's own events. Those on the object get
			// absolute view values, while those on descendants are shifted by viewCorrection.
			AniSlideEvent[] _aniSlideEvent = bo.GetComponentsInChildren<AniSlideEvent>();
			foreach (AniSlideEvent ase in _aniSlideEvent)
			{
				if(ase == null)
				{
					continue;
				}

				if(ase.transform == bo.transform)
				{
					// Soldiers built with the constructors that take no view data leave these
					// vectors at zero, and such moves keep the existing view.
					if (newLookAt != Vector3.zero || newView != Vector3.zero)
					{
						ase.viewLookAtPos = newLookAt;
						ase.viewPos = newView;
					}
					else
					{
						Debug.Log("View Data is wrong.");
					}
					
					if(ase.type == AniSlideEvent.Type.Move)
					{
						ase.SaveMoveChange(ase.transform.localPosition, ase.transform.localRotation);
					}
				}
				else
				{
					ase.SaveViewMove(viewCorrection);
				}
			}
		}

		// Regrouping happens only when exactly one Soldier was moved; the parent used is the last
		// grouped parent seen in the loop.
		if (isSingle && _army.Length == 1
			&& _parentForReGroup != null)
		{
			SingletonBase<Robot>.Instance.ReGroup(_parentForReGroup);
			_parentForReGroup.GetComponent<BaseObject>().LoadTransform();
		}

		(GUIMainBase.Instance as GUIMain2013).gameObject.SendMessage("RestOfUndo", SendMessageOptions.DontRequireReceiver);
	}

	
	/// <summary>
	/// Reactivates a_go as a selectable group and reparents each non-null object under it as
	/// unselectable with a saved transform. It then adjusts slideshow events and reinserts the
	/// group's own events.
	/// </summary>
	public void Group(BaseObject[] a_bos, GameObject a_go)
	{
		a_go.SetActive(true);
		a_go.GetComponent<BaseObject>().selectable = true;

		Group group = a_go.GetComponent<Group>();
		for (int i = 0; i < a_bos.Length; i++)
		{
			if(a_bos[ i ] == null)
			{
				continue;
			}

			a_bos[i].transform.parent = group.transform;
			a_bos[i].selectable = false;
			a_bos[i].SaveTransform();

			SnapObject snap = a_bos[i].GetComponent<SnapObject>();
			snap.Refresh();
		}

		Vector3 delta = Vector3.zero;
		ArrayList aseList = new ArrayList();
		bool isVisibleAll = false;
		bool newAni = false;
		AniSlideEvent[] group_AniSlideEvents = group.GetComponents<AniSlideEvent>();
		// _idx starts at the last event index and drops to the smallest non-negative index among
		// the group's own events, e.g. eventCount 10 with group events at 4 and 7 gives 4.
		int _idx = (GUIMainBase.Instance as GUIMain2013).robot.aniSlideShow.eventCount - 1;
		foreach (AniSlideEvent group_ase in group_AniSlideEvents)
		{
			if(group_ase.Index < _idx && group_ase.Index >= 0)
			{
				_idx = group_ase.Index;
			}
			
			if(group_ase.type == AniSlideEvent.Type.VisibleAll)
			{
				isVisibleAll = true;
			}

			if(group_ase != null)
			{
				if(group_ase.type == AniSlideEvent.Type.Move)
				{
					delta += group_ase.endMovePos - group_ase.startMovePos;
				}
			}

			aseList.Add(group_ase);

			// A negative Index marks an event held out of the slideshow by the encoding below.
			if(group_ase.Index < 0)
			{
				newAni = true;
			}
		}

		AniSlideEvent[] _ase = group.GetComponentsInChildren<AniSlideEvent>();
		BaseObject[] _bo = group.GetComponentsInChildren<BaseObject>();

		// The search includes the group object itself; each BaseObject at level 0 or above goes up
		// one level, while -1 stays unchanged.
		foreach(BaseObject _newBO in _bo)
		{
			if(_newBO._copiedLevel > -1)
			{
				_newBO._copiedLevel ++;
			}
		}

		// With a VisibleAll event and no held-out events, child events at or after _idx whose
		// object is at level 1 or more leave the order. Their Index is stored as -(Index + 2),
		// e.g. 3 becomes -5 and 0 becomes -2, which keeps them below zero.
		if(isVisibleAll)
		{
			if(!newAni)
			{
				foreach(AniSlideEvent ase in _ase)
				{
					if(ase.transform == group.transform || ase.Index < _idx)
					{
						continue;
					}
					if(ase.GetComponent<BaseObject>()._copiedLevel < 1)
					{
						continue;
					}
					
					(GUIMainBase.Instance as GUIMain2013).robot.aniSlideShow.eventOrders.Remove(ase);
					ase.Index += 2;
					ase.Index *= -1;
				}
				
				(GUIMainBase.Instance as GUIMain2013).robot.aniSlideShow.Refresh();
			}
		}
		else
		{
			// Without VisibleAll, child events at or after _idx get their view shifted by -delta,
			// cancelling the group's own Move displacement. Move events of direct children re-save
			// their pose in group-local terms.
			foreach(AniSlideEvent ase in _ase)
			{
				if(ase.transform == group.transform || ase.Index < _idx)
				{
					continue;
				}
				
				ase.SaveViewMove(-delta);
				// Move
				if(ase.transform.parent == group.transform && ase.type == AniSlideEvent.Type.Move)
				{
					ase.SaveMoveChange(ase.transform.localPosition, ase.transform.localRotation);
				}
			}
		}


		// The group's own events are reinserted at their stored Index after sorting with
		// mySortClass, so insertion follows that comparer's order.
		aseList.Sort(new mySortClass());

		foreach (AniSlideEvent ase in aseList)
		{
			(GUIMainBase.Instance as GUIMain2013).robot.aniSlideShow.InsertEvent(ase.Index, ase);
		}

		(GUIMainBase.Instance as GUIMain2013).gameObject.SendMessage("RestOfUndo", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Reverses Group: it pulls the group's own events from the order and lowers copy levels. It
	/// restores or shifts child events, moves direct children to the group's parent, and
	/// deactivates the group object.
	/// </summary>
	public void UnGroup(BaseObject a_bo)
	{
		Group group = a_bo.GetComponent<Group>();

		Vector3 delta = Vector3.zero;
		bool isVisibleAll = false;

		// AniSlideEvents
		int _idx = (GUIMainBase.Instance as GUIMain2013).robot.aniSlideShow.eventCount-1;
		AniSlideEvent[] group_AniSlideEvents = group.GetComponents<AniSlideEvent>();
		foreach (AniSlideEvent group_ase in group_AniSlideEvents)
		{
			(GUIMainBase.Instance as GUIMain2013).robot.aniSlideShow.eventOrders.Remove(group_ase);
			if(group_ase != null)
			{
				if(group_ase.type == AniSlideEvent.Type.Move)
				{
					delta += group_ase.endMovePos - group_ase.startMovePos;
				}
			}

			if(group_ase != null)
			{
				if(group_ase.type == AniSlideEvent.Type.VisibleAll)
				{
					isVisibleAll = true;
				}
			}

			if(group_ase.Index < _idx && group_ase.Index >=0)
			{
				_idx = group_ase.Index;
			}
		}

		BaseObject[] _bo = group.GetComponentsInChildren<BaseObject>();
		foreach(BaseObject _newBO in _bo)
		{
			if(_newBO._copiedLevel > 0)
			{
				_newBO._copiedLevel --;
			}
		}
		AniSlideEvent[] group_children = group.GetComponentsInChildren<AniSlideEvent>();
		ArrayList pArray = new ArrayList();
		if(isVisibleAll)
		{
			foreach (AniSlideEvent ase in group_children)
			{
				// Events held out with a negative Index are not skipped here. Those whose object
				// is back at level 0 return to the slideshow at _idx.
				if (ase.transform == group.transform || (ase.Index < _idx && ase.Index >= 0))
				{
					continue;
				}
				BaseObject _bob = ase.gameObject.GetComponent<BaseObject>();
				if(_bob._copiedLevel > 0)
				{
					continue;
				}
				pArray.Add(ase);
			}

			pArray.Sort(new mySortClass());
			foreach (AniSlideEvent ase in pArray)
			{
				(GUIMainBase.Instance as GUIMain2013).robot.aniSlideShow.InsertEvent(_idx, ase);
				ase.SaveMoveChange(ase.transform.localPosition, ase.transform.localRotation);
			}
		}
		else
		{
			foreach (AniSlideEvent ase in group_children)
			{
				if (ase.transform == group.transform || ase.Index < _idx)
				{
					continue;
				}

				// Adds back the displacement that Group subtracted with -delta.
				ase.SaveViewMove(delta);
			}
		}

		// Children are collected first so that the reparenting below does not alter the child list
		// being enumerated.
		ArrayList pArray2 = new ArrayList();
		foreach (Transform to in group.transform)
		{
			BaseObject part = to.GetComponent<BaseObject>();
			if (part != null)
			{
				pArray2.Add(part);
			}
		}
		
		foreach (BaseObject part in pArray2)
		{
			part.transform.parent = group.transform.parent;
			part.selectable = true;
			part.SaveTransform();

			SnapObject snap = part.GetComponent<SnapObject>();
			if (snap != null)
			{
				snap.Refresh();
			}

			AniSlideEvent[] part_ase = part.GetComponents<AniSlideEvent>();
			foreach (AniSlideEvent ase in part_ase)
			{
				if (ase.type == AniSlideEvent.Type.Move)
				{
					ase.SaveMoveChange(ase.transform.localPosition, ase.transform.localRotation);
				}
			}
		}

		// Deactivated rather than destroyed, so a later Group call can reactivate and refill the
		// same object.
		group.gameObject.SetActive(false);

		(GUIMainBase.Instance as GUIMain2013).robot.aniSlideShow.Refresh();
		(GUIMainBase.Instance as GUIMain2013).gameObject.SendMessage("RestOfUndo", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Reactivates each object and its Hole children. Events with a non-negative Index go back into
	/// the slideshow at that Index, which DeleteObject leaves unchanged when it removes them.
	/// </summary>
	public void AddObject(Soldier[] a_army)
	{
		bool needRegroup = true;
		Transform _parentForReGroup = null;

		ArrayList ase_Array = new ArrayList();

		foreach (Soldier soldier in a_army)
		{
			BaseObject bo = soldier._baseObject;
			if (bo == null)
			{
				continue;
			}

			bo.gameObject.SetActive(true);

			foreach (Transform to in bo.transform)
			{
				Hole hole = to.GetComponent<Hole>();
				if (hole != null)
				{
					to.gameObject.SetActive(true);
				}
			}

			AniSlideEvent[] _aniSlideEvent = bo.GetComponents<AniSlideEvent>();
			foreach (AniSlideEvent ase in _aniSlideEvent)
			{
				if(ase != null)
				{
					if(ase.Index >= 0)
					{
						ase_Array.Add(ase);
					}
				}
			}

			// An object sitting directly under the Robot clears needRegroup for the rest of the
			// loop. Otherwise the first grouped parent is recorded, and a different grouped parent
			// replaces it only when CompareParent returns a negative value.
			if (bo.transform.parent != SingletonBase<Robot>.Instance.transform && needRegroup)
			{
				Transform parent = bo.transform.parent;
				Group group = parent.GetComponent<Group>();
				if (group != null && _parentForReGroup == null)
				{
					
					needRegroup = true;
					_parentForReGroup = parent;
				}
				else if (group != null && _parentForReGroup == parent)
				{
					needRegroup = true;
				}
				else if (group != null && _parentForReGroup != parent)
				{
					if(SingletonBase<Robot>.Instance.CompareParent(_parentForReGroup, parent) < 0)
					{
						_parentForReGroup = parent;
						needRegroup = true;
					}
					else if (SingletonBase<Robot>.Instance.CompareParent(_parentForReGroup, parent) > 0)
					{
						needRegroup = true;
					}
				}
			}
			else
			{
				needRegroup = false;
			}
		}

		ase_Array.Sort(new mySortClass());

		foreach (AniSlideEvent ase in ase_Array)
		{
			(GUIMainBase.Instance as GUIMain2013).robot.aniSlideShow.InsertEvent(ase.Index, ase);
		}

		// After regrouping, the group's BaseObject reloads its transform.
		if ( needRegroup && _parentForReGroup != null ) 
		{
			SingletonBase<Robot>.Instance.ReGroup( _parentForReGroup);
			_parentForReGroup.GetComponent< BaseObject>().LoadTransform( );
		}
		(GUIMainBase.Instance as GUIMain2013).gameObject.SendMessage("RestOfUndo", SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Mirror of AddObject: it removes each object's events from the slideshow order, deactivates
	/// its Hole children and the object itself, then regroups the chosen parent.
	/// </summary>
	public void DeleteObject(Soldier[] a_army)
	{
		// step is constant true, so needRegroup | step leaves needRegroup true; only the else
		// branch clears it.
		bool step = true;
		bool needRegroup = true;
		Transform _parentForReGroup = null;
		
		foreach (Soldier soldier in a_army)
		{
			BaseObject bo = soldier._baseObject;
			if (bo == null)
			{
				continue;
			}

			AniSlideEvent[] _aniSlideEvent = bo.GetComponents<AniSlideEvent>();
			foreach (AniSlideEvent ase in _aniSlideEvent)
			{
				(GUIMainBase.Instance as GUIMain2013).robot.aniSlideShow.eventOrders.Remove(ase);
			}
			(GUIMainBase.Instance as GUIMain2013).robot.aniSlideShow.Refresh();

			foreach(Transform to in bo.transform)
			{
				Hole hole = to.GetComponent<Hole>();
				if(hole != null)
				{
					to.gameObject.SetActive(false);
				}
			}

			if (bo.transform.parent != SingletonBase<Robot>.Instance.transform && needRegroup == true)
			{
				Transform parent = bo.transform.parent;
				Group group = parent.GetComponent<Group>();
				if(group != null && _parentForReGroup == null)
				{
					needRegroup = needRegroup | step;
					_parentForReGroup = parent;
				}
				else if (group != null && _parentForReGroup == parent)
				{
					needRegroup = needRegroup | step;
				}
				else if (group != null && _parentForReGroup != parent)
				{
					if(SingletonBase<Robot>.Instance.CompareParent(_parentForReGroup, parent) < 0)
					{
						_parentForReGroup = parent;
						needRegroup = needRegroup | step;
					}
					else if (SingletonBase<Robot>.Instance.CompareParent(_parentForReGroup, parent) > 0)
					{
						needRegroup = needRegroup | step;
					}
				}
			}
			else
			{
				needRegroup = false;
			}

			bo.gameObject.SetActive(false);
		}

		if (needRegroup && _parentForReGroup != null)
		{
			SingletonBase<Robot>.Instance.ReGroup(_parentForReGroup);
			_parentForReGroup.GetComponent<BaseObject>().LoadTransform();
		}

		(GUIMainBase.Instance as GUIMain2013).gameObject.SendMessage("RestOfUndo", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Parts are swapped through the robot, while Fixers and Cables change their XML in place. With
	/// none of the three, it returns without sending RestOfUndo.
	/// </summary>
	public void ChangeObject(GameObject a_go, TextAsset a_asset)
	{
		Part part = a_go.GetComponent<Part>();
		Fixer fixer = a_go.GetComponent<Fixer>();
		Cable cable = a_go.GetComponent<Cable>();
		if (part != null)
		{
			(GUIMainBase.Instance as GUIMain2013).robot.ChangePart(part, a_asset);
		}
		else if (fixer != null)
		{
			fixer.xml = a_asset;
			fixer.Change(LoadOption.Design);
		}
		else if (cable != null)
		{
			cable.xml = a_asset;
			cable.Change(LoadOption.Design);
		}
		else
		{
			Debug.Log("Nothing to Change");
			return;
		}

		(GUIMainBase.Instance as GUIMain2013).gameObject.SendMessage("RestOfUndo", SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>
/// Pose and view record for one object in a command. Fields that a constructor does not set keep
/// their default values.
/// </summary>
class Soldier
{
	public BaseObject _baseObject;
	public Vector3 _fromPosition;
	public Quaternion _fromRotation;
	public Vector3 _toPosition;
	public Quaternion _toRotation;

	public Vector3 _fromViewPosition;
	public Vector3 _toViewPosition;
	public Vector3 _fromLookAtPosition;
	public Vector3 _toLookAtPosition;

	public Soldier(BaseObject a_bo, Vector3 a_fromPosition, Quaternion a_fromRotation, Vector3 a_toPosition, Quaternion a_toRotation, Vector3 a_fromView, Vector3 a_fromLookAt, Vector3 a_toView, Vector3 a_toLookAt)
	{
		_baseObject = a_bo;

		_fromPosition = a_fromPosition;
		_fromRotation = a_fromRotation;

		_toPosition = a_toPosition;
		_toRotation = a_toRotation;

		_fromViewPosition = a_fromView;
		_fromLookAtPosition = a_fromLookAt;

		_toViewPosition = a_toView;
		_toLookAtPosition = a_toLookAt;
	}

	public Soldier(BaseObject a_bo, Vector3 a_fromPosition, Quaternion a_fromRotation, Vector3 a_toPosition, Quaternion a_toRotation)
	{
		_baseObject = a_bo;

		_fromPosition = a_fromPosition;
		_fromRotation = a_fromRotation;

		_toPosition = a_toPosition;
		_toRotation = a_toRotation;
	}

	/// <summary>
	/// The from-only constructors pair with SetDestination, which fills in the to-pose later.
	/// </summary>
	public Soldier(BaseObject a_bo, Vector3 a_fromPosition, Quaternion a_fromRotation, Vector3 a_fromView, Vector3 a_fromLookAt)
	{
		_baseObject = a_bo;

		_fromPosition = a_fromPosition;
		_fromRotation = a_fromRotation;

		_fromViewPosition = a_fromView;
		_fromLookAtPosition = a_fromLookAt;
	}

	public Soldier(BaseObject a_bo, Vector3 a_fromPosition, Quaternion a_fromRotation)
	{
		_baseObject = a_bo;

		_fromPosition = a_fromPosition;
		_fromRotation = a_fromRotation;
	}

	/// <summary>
	/// Returns false when the move is negligible: under 0.01 units of travel with equal rotation,
	/// e.g. (0,0,0) to (0,0.005,0) unrotated. Callers can use this to skip recording the move.
	/// </summary>
	public bool SetDestination(Vector3 a_toPosition, Quaternion a_toRotation)
	{
		_toPosition = a_toPosition;
		_toRotation = a_toRotation;

		if((_toPosition - _fromPosition).magnitude < 0.01 && _toRotation == _fromRotation )
		{
			return false;
		}

		return true;
	}
}



class MoveCommand : methodCommand
{
	undoManager _manager;

	public MoveCommand(undoManager a_manager, Soldier[] a_army)
	{
		_manager = a_manager;

		_army = a_army;

		_state = UndoStatus.Move;
	}

	public override void Execute()
	{
		_manager.MoveObject(_army, true);
	}

	public override void UnExecute()
	{
		_manager.MoveObject(_army, false);
	}
}

class GroupCommand : methodCommand
{
	undoManager _manager;
	
	public GroupCommand(undoManager a_manager, Soldier[] a_army, GameObject a_gameObject)
	{
		_manager = a_manager;

		_army = a_army;
		_gameObject = a_gameObject;

		_state = UndoStatus.Group;
	}

	/// <summary>
	/// The manager takes BaseObjects, so they are pulled out of the stored Soldiers in order.
	/// </summary>
	public override void Execute()
	{
		BaseObject[] _bos = new BaseObject[_army.Length];
		for (int i = 0; i < _army.Length; i++)
		{
			_bos[i] = _army[i]._baseObject;
		}
		_manager.Group(_bos, _gameObject);
	}

	/// <summary>
	/// Undoing a group ungroups the same group object that Execute filled.
	/// </summary>
	public override void UnExecute()
	{
		BaseObject _bo = _gameObject.GetComponent<BaseObject>();
		_manager.UnGroup(_bo);
	}
}

class UnGroupCommand : methodCommand
{
	undoManager _manager;

	public UnGroupCommand(undoManager a_manager, Soldier[] a_army, GameObject a_gameObject)
	{
		_manager = a_manager;

		_army = a_army;
		_gameObject = a_gameObject;

		_state = UndoStatus.UnGroup;
	}

	public override void Execute()
	{
		BaseObject _bo = _gameObject.GetComponent<BaseObject>();
		_manager.UnGroup(_bo);
	}

	/// <summary>
	/// Rebuilds the group from the Soldiers recorded when the command was created, using the same
	/// group object.
	/// </summary>
	public override void UnExecute()
	{
		BaseObject[] _bos = new BaseObject[_army.Length];
		for(int i=0; i<_army.Length; i++)
		{
			_bos[i] = _army[i]._baseObject;
		}
		_manager.Group(_bos, _gameObject);
	}
}

class AddCommand : methodCommand
{
	undoManager _manager;

	public AddCommand(undoManager a_manager, Soldier[] a_army)
	{
		_manager = a_manager;

		_army = a_army;

		_state = UndoStatus.Add;
	}

	/// <summary>
	/// The extra object is only stored; Execute and UnExecute work from the army alone.
	/// </summary>
	public AddCommand(undoManager a_manager, Soldier[] a_army, GameObject a_go)
	{
		_manager = a_manager;

		_army = a_army;

		_gameObject = a_go;

		_state = UndoStatus.Add;
	}

	public override void Execute()
	{
		_manager.AddObject(_army);
	}

	public override void UnExecute()
	{
		_manager.DeleteObject(_army);
	}
}

class DeleteCommand : methodCommand
{
	undoManager _manager;

	public DeleteCommand(undoManager a_manager, Soldier[] a_army)
	{
		_manager = a_manager;

		_army = a_army;

		_state = UndoStatus.Delete;
	}

	public DeleteCommand(undoManager a_manager, Soldier[] a_army, GameObject a_go)
	{
		_manager = a_manager;

		_army = a_army;

		_gameObject = a_go;

		_state = UndoStatus.Delete;
	}

	public override void Execute()
	{
		_manager.DeleteObject(_army);
	}

	public override void UnExecute()
	{
		_manager.AddObject(_army);
	}
}

class ChangeCommand : methodCommand
{
	undoManager _manager;

	/// <summary>
	/// Assets before and after the swap; UnExecute reapplies _before and Execute reapplies _after.
	/// </summary>
	TextAsset _before;
	TextAsset _after;

	public ChangeCommand(undoManager a_manager, GameObject a_go, TextAsset a_before, TextAsset a_after)
	{
		_manager = a_manager;

		_gameObject = a_go;

		_before = a_before;
		_after = a_after;

		_state = UndoStatus.Change;
	}

	public override void Execute()
	{
		_manager.ChangeObject(_gameObject, _after);
	}

	public override void UnExecute()
	{
		_manager.ChangeObject(_gameObject, _before);
	}
}
