/*
 * Keeps a robot assembly as a hierarchy under this Unity object, where each part, fixer, cable or
 * group is a child GameObject with a BaseComponent subtype, a BaseObject that remembers its saved
 * transform, a mesh collider, a padded ShapeObject box and usually a SnapObject. The editing calls
 * add, attach, copy, group, ungroup and delete objects in that hierarchy and take fresh ids from
 * Common.GUID. Deleting and ungrouping deactivate objects instead of destroying them, and
 * ReadyToEdit restores saved transforms and reactivates holes and ports. Loading parses XML and
 * rebuilds the hierarchy in a coroutine that sets DoneLoad when it finishes, and Save and Export
 * walk the active hierarchy back into the same XML layout. AniSlideEvent components sit on the
 * objects and register with the AniSlideShow on this object, so grouping, ungrouping and copying
 * rewrite their stored move positions to suit the new parent.
 */
using System;
using System.Collections;
using System.Xml;
using UnityEngine;


public class Robot
    :SingletonBase<Robot>
{
	/// <summary>
	/// Robot title written to and read from the General element's name attribute; it is separate
	/// from the game object's name, which _Load sets only in Graphic mode.
	/// </summary>
	public string name;
	public string author;
	public string description;
	/// <summary>
	/// Source asset used by Load(LoadOption); Load(TextAsset, ...) replaces it after a successful
	/// parse.
	/// </summary>
	public TextAsset xml;
	/// <summary>
	/// Preview picture stored as base64 PNG in the Image element; New clears it, and _Load reuses
	/// an existing texture when one is already set.
	/// </summary>
	[HideInInspector]public Texture2D image;

	/// <summary>
	/// Camera position and look-at target stored in the General/View element; _Load sets both only
	/// when that element exists, and New leaves them as they are.
	/// </summary>
	[HideInInspector]public Vector3 viewPos;
	[HideInInspector]public Vector3 viewLookAtPos;
	[HideInInspector]public AniSlideShow aniSlideShow;
	/// <summary>
	/// Set false when _Load starts and true when it ends, or by Load(path) when the file cannot be
	/// parsed, so callers can poll until loading is over.
	/// </summary>
	[HideInInspector]public bool DoneLoad;

	/// <summary>
	/// Caches the slide show on the same object; most methods here use aniSlideShow without a null
	/// check, so it must exist before they run.
	/// </summary>
	protected override void OnAwake()
	{
		aniSlideShow = GetComponent<AniSlideShow>();
	}

	/// <summary>
	/// Creates a design-mode part as a direct child of the robot, with a new guid, a collider and a
	/// selection box built from the mesh that the part's Load produces.
	/// </summary>
	public Part AddPart(TextAsset xmlPart)
	{
		GameObject go = new GameObject();
		go.transform.parent = transform;
		go.layer = LayerMask.NameToLayer("Part");
		go.AddComponent<SnapObject>();
		Part part = go.AddComponent<Part>();
		part.guid = Common.GUID++;
		part.xml = xmlPart;
		// Load must run before the collider and ShapeObject are made, since both read part.mesh.
		part.Load(LoadOption.Design);
		go.AddComponent<MeshCollider>().sharedMesh = part.mesh;
		ShapeObject shape = go.AddComponent<ShapeObject>();
		// The box is the mesh bounds grown by 0.1 on every side; bounds max (1, 2, 1) gives
		// shape.max (1.1, 2.1, 1.1).
		shape.max = part.mesh.bounds.max + new Vector3(0.1f, 0.1f, 0.1f);
		shape.min = part.mesh.bounds.min + new Vector3(-0.1f, -0.1f, -0.1f);
		BaseObject bo = go.AddComponent<BaseObject>();
		bo.SaveLayer();
		return part;
	}

	/// <summary>
	/// Clones the given objects, gives every copied part, fixer, cable and group a new guid and
	/// name, and returns the copies wrapped in a group, or the cloned group itself when a single
	/// group was copied.
	/// </summary>
	public Group CopyObjects(BaseObject[] a_bos)
	{
		GameObject[] newObjects = new GameObject[a_bos.Length];
		BaseObject[] newBOs = new BaseObject[a_bos.Length];

		ArrayList temp = new ArrayList();
		int eventIndex = 0;
		bool singleGroupObject = false;

		// A lone group is copied as itself and not wrapped in a new group, so its members' copy
		// levels are left unchanged below.
		if (a_bos.Length == 1 && a_bos[0].GetComponent<Group>() != null)
		{
			singleGroupObject = true;
			AniSlideEvent thisEvent = a_bos[0].GetComponent<AniSlideEvent>();
			if (thisEvent != null)
			{
				eventIndex = thisEvent.Index;
			}
		}

		for (int i = 0; i < a_bos.Length; i++)
		{
			// Each clone includes its whole subtree; the clone's root BaseObject is cleared of
			// selection so the copy does not begin selected.
			newObjects[i] = (GameObject)GameObject.Instantiate(a_bos[i].gameObject);
			newBOs[i] = newObjects[i].GetComponent<BaseObject>();
			newBOs[i].selected = false;

			BaseObject[] copiedBos = newObjects[i].GetComponentsInChildren<BaseObject>();

			foreach (BaseObject bo in copiedBos)
			{
				if (bo == null)
				{
					continue;
				}

				if (singleGroupObject == false)
				{
					// Counts how many copy generations an object has gone through: an uncopied
					// object at -1 becomes 1, and an object at 2 becomes 3.
					bo._copiedLevel = (bo._copiedLevel == -1) ? 1 : (bo._copiedLevel + 1);
				}

				AniSlideEvent[] aue = bo.GetComponents<AniSlideEvent>();
				foreach (AniSlideEvent ae in aue)
				{
					ae.CopiedEvent(false);
				}

				if (bo == null)
				{
					continue;
				}

				BaseComponent bc = bo.GetComponent<BaseComponent>();
				Fixer fixer = bc as Fixer;
				// A fixer whose collider is disabled is destroyed at once, so the guid pass below
				// never sees it.
				if (fixer != null && fixer.GetComponent<MeshCollider>().enabled == false)
				{
					GameObject.DestroyImmediate(fixer.gameObject);
					continue;
				}

				if (bc != null)
				{
					temp.Add(bc);
				}
			}
		}

		// The collected components are sorted with mySortClass before any ids are handed out, so
		// guids are assigned in that order.
		temp.Sort(new mySortClass());

		// Every copied component gets a new guid, and the object is renamed as key[guid], or
		// Group[guid] for groups, so copies never share ids with their originals.
		foreach (BaseComponent bc in temp)
		{
			Part part = bc as Part;
			if (part != null)
			{
				part.guid = Common.GUID++;
				part.gameObject.name = string.Format("{0}[{1:d}]", part.key, part.guid);
			}

			Fixer fixer = bc as Fixer;
			if (fixer != null)
			{
				fixer.guid = Common.GUID++;
				fixer.gameObject.name = string.Format("{0}[{1:d}]", fixer.key, fixer.guid);
			}

			Cable cable = bc as Cable;
			if (cable != null)
			{
				// A cable with a disabled collider is removed with the deferred Destroy, gets no
				// guid and is skipped.
				if (cable.GetComponent<MeshCollider>().enabled == false)
				{
					GameObject.Destroy(cable.gameObject);
					continue;
				}

				cable.guid = Common.GUID++;
				cable.gameObject.name = string.Format("{0}[{1:d}]", cable.key, cable.guid);
			}

			Group group = bc as Group;
			if (group != null)
			{
				group.guid = Common.GUID++;
				group.gameObject.name = string.Format("Group[{0:d}]", group.guid);
			}
		}

		Group newGo = newObjects[0].GetComponent<Group>();
		// More than one object, or one object that is not a group, is wrapped in a new group under
		// the robot, and every event inside then records its group view.
		if (newObjects.Length > 1 || newGo == null)
		{
			newGo = CreateGroup(newBOs);

			AniSlideEvent[] newGoAniSlide = newGo.GetComponentsInChildren<AniSlideEvent>();
			foreach (AniSlideEvent asEvent in newGoAniSlide)
			{
				asEvent.SaveGroupView();
			}
		}
		else
		{
			// Sums the start-to-end movement of the copied group's own Move events; for example
			// (0,0,0)->(1,0,0) and (0,0,0)->(0,2,0) give (1,2,0).
			Vector3 grpViewMove = Vector3.zero;
			AniSlideEvent[] aevents = newGo.GetComponents<AniSlideEvent>();
			foreach (AniSlideEvent ae in aevents)
			{
				if (ae != null && ae.type == AniSlideEvent.Type.Move)
				{
					grpViewMove += ae.endMovePos - ae.startMovePos;
				}
			}

			aevents = newGo.GetComponentsInChildren<AniSlideEvent>();
			foreach (AniSlideEvent aevent in aevents)
			{
				// The group's own events are skipped here because they are destroyed below; only
				// descendants receive the summed move.
				if (aevent.transform == newGo.transform)
				{
					continue;
				}

				aevent.SaveViewMove(grpViewMove);
				aevent.SaveGroupView();
			}

			// Puts the cloned group root on the Part layer.
			newObjects[0].layer = LayerMask.NameToLayer("Part");
			// 그룹에 복제시 이벤트 삭제
			AniSlideEvent[] events = newGo.GetComponents<AniSlideEvent>();
			for (int i = 0; i < events.Length; i++)
			{
				Destroy(events[i]);
			}
		}

		return newGo;
	}

	/// <summary>
	/// Clones one object that must carry a Part, gives it a new guid and name, and strips fixers,
	/// cables and every slide event out of the clone.
	/// </summary>
	public Part CopyObjects(BaseObject a_bo)
	{
		GameObject newObject = (GameObject)GameObject.Instantiate(a_bo.gameObject);
		Part part = newObject.GetComponent<Part>();
		part.guid = Common.GUID++;
		part.gameObject.name = string.Format("{0}[{1:d}]", part.key, part.guid);

		// GetComponentsInChildren includes the clone's root, so the root is deselected as well.
		BaseObject[] copiedBos = newObject.GetComponentsInChildren<BaseObject>();
		foreach (BaseObject bo in copiedBos)
		{
			bo.selected = false;
			Fixer fixer = bo.GetComponent<Fixer>();
			Cable cable = bo.GetComponent<Cable>();
			if (fixer != null || cable != null)
			{
				// Destroy is deferred until the end of the frame, so the removed fixers and cables
				// are still in the hierarchy when this method returns.
				GameObject.Destroy(bo.gameObject);
			}
		}

		newObject.layer = LayerMask.NameToLayer("Part");
		// 부품 복제시 이벤트 삭제
		AniSlideEvent[] events = newObject.GetComponentsInChildren<AniSlideEvent>();
		for (int i = 0; i < events.Length; i++)
		{
			Destroy(events[i]);
		}

		return part;
	}

	/// <summary>
	/// Replaces a part's definition in place and reloads it in design mode through Part.Change.
	/// </summary>
	public void ChangePart(Part part, TextAsset xmlPart)
	{
		part.xml = xmlPart;
		part.Change(LoadOption.Design);
	}

	/// <summary>
	/// Creates a fixer, turns and moves it so one of its snap points meets snapPoint, parents it
	/// beside the target's owner, and returns it; if the diameters do not fit it destroys the fixer
	/// and returns null.
	/// </summary>
	public Fixer AttachFixer(TextAsset xmlFixer, SnapPoint snapPoint, ref Vector3 snapDepth, bool fully)
	{
		GameObject go = new GameObject();
		go.transform.parent = transform;
		go.layer = LayerMask.NameToLayer("Part");

		Fixer fixer = go.AddComponent<Fixer>();
		fixer.guid = Common.GUID++;
		fixer.xml = xmlFixer;
		SnapObject po = null;
		po = go.AddComponent<SnapObject>();
		fixer.Load(LoadOption.Design);
		go.AddComponent<MeshCollider>().sharedMesh = fixer.mesh;
		ShapeObject shape = go.AddComponent<ShapeObject>();
		shape.max = fixer.mesh.bounds.max + new Vector3(0.1f, 0.1f, 0.1f);
		shape.min = fixer.mesh.bounds.min + new Vector3(-0.1f, -0.1f, -0.1f);
		BaseObject bo = go.AddComponent<BaseObject>();
		bo.SaveLayer();

		// The fixer's snap point is found among the snap points under its holes, and the largest
		// diameter seen along the way is recorded.
		SnapPoint findSnapPoint = null;
		float maxDiameter = 0;
		float minDiameter = snapPoint.diameter;
		// The break leaves only the inner loop at the first snap point with no collider; the outer
		// loop goes on, so findSnapPoint ends as the point chosen in the last hole.
		foreach (Hole hole in fixer.holes)
		{
			foreach (Transform child in hole.transform)
			{
				findSnapPoint = child.GetComponent<SnapPoint>();
				if (findSnapPoint.diameter > maxDiameter)
				{
					maxDiameter = findSnapPoint.diameter;
				}

				if (findSnapPoint.collider == null)
				{
					break;
				}
			}
		}

		// The smallest diameter on the target side is the target point or whatever it is already
		// snapped to; the largest on the fixer side may come from the chosen point's partner.
		if (snapPoint.otherSnapPoint != null && snapPoint.otherSnapPoint.diameter < minDiameter)
		{
			minDiameter = snapPoint.otherSnapPoint.diameter;
		}

		if (findSnapPoint.otherSnapPoint != null && findSnapPoint.otherSnapPoint.diameter > maxDiameter)
		{
			maxDiameter = findSnapPoint.otherSnapPoint.diameter;
		}

		// Refusal case: for example a target diameter of 3 against a fixer diameter of 4 gives min
		// 3 < max 4, so nothing is attached.
		if (minDiameter < maxDiameter)
		{
			go.transform.parent = snapPoint.transform.parent.parent;
			Destroy(go);
			return null;
		}

		//회전
		go.transform.rotation = Quaternion.FromToRotation(findSnapPoint.transform.up, -snapPoint.transform.up) * go.transform.rotation;

		//외적을 이용한 회전 해결책.
		Vector3 acrossDirection = Vector3.Cross(findSnapPoint.transform.forward, snapPoint.transform.forward);
		// After the fixer's up is turned to face opposite the target's up, the axis for the second
		// turn is the cross product of the two forwards; parallel or opposite forwards give a zero
		// vector, so the fixer's up is used instead.
		if (acrossDirection == Vector3.zero)
		{
			acrossDirection = findSnapPoint.transform.up;
		}
		else
		{
			acrossDirection.Normalize();
		}

		// Rotating by the angle between the forwards about that axis lines the forwards up while
		// keeping the up axes opposed.
		float angle2 = Vector3.Angle(findSnapPoint.transform.forward, snapPoint.transform.forward);
		go.transform.Rotate(acrossDirection, angle2, Space.World);

		// Moves the whole fixer by the gap between the two snap points so that they coincide.
		go.transform.position += snapPoint.transform.position - findSnapPoint.transform.position;

		// A negative difference pushes the fixer along its snap point's up by that amount; for
		// example 0.2 - 0.5 = -0.3 moves it 0.3 against its up. This is skipped only when the
		// target snaps to open and fully is true.
		float depth = snapPoint.snapDepth - findSnapPoint.snapDepth;
		if (depth < 0)
		{
			if (snapPoint.snapToOpen == false)
			{
				go.transform.position += findSnapPoint.transform.up * depth;
			}
			else if (fully == false)
			{
				go.transform.position += findSnapPoint.transform.up * depth;
			}
		}

		// The fixer joins the target point's grandparent, which is the object that owns the
		// target's hole.
		go.transform.parent = snapPoint.transform.parent.parent;

		// Gives the caller the insertion offset in world space: sideways along -right by the width
		// when both points allow side insertion, otherwise along -up by the depth.
		if (snapPoint.sideInsert && findSnapPoint.sideInsert)
		{
			snapDepth = -findSnapPoint.transform.right * Mathf.Abs(findSnapPoint.width);
		}
		else
		{
			snapDepth = -findSnapPoint.transform.up * Mathf.Abs(findSnapPoint.depth);
		}

		// Refresh runs after the fixer is parented, so it sees the fixer's final place in the
		// hierarchy.
		po.Refresh();

		// save depth
		GameObject tempGo = new GameObject();
		// A temporary object placed at parent.position + snapDepth and then parented turns the
		// world offset into the parent's local space, so Depth stays correct when the parent
		// moves.
		tempGo.transform.position = snapDepth + go.transform.parent.position;
		tempGo.transform.rotation = go.transform.parent.rotation;
		tempGo.transform.parent = go.transform.parent;
		fixer.Depth = tempGo.transform.localPosition;
		Destroy(tempGo);

		return fixer;
	}

	/// <summary>
	/// Creates a cable and snaps its first port onto the given port's attach point, then parents it
	/// to that port's owner and returns the insertion offset through snapDepth.
	/// </summary>
	public Cable AttachCable(TextAsset xmlCable, Port port, ref Vector3 snapDepth)
	{
		GameObject go = new GameObject();
		go.transform.parent = transform;
		go.layer = LayerMask.NameToLayer("Part");

		Cable cable = go.AddComponent<Cable>();
		cable.guid = Common.GUID++;
		cable.xml = xmlCable;
		cable.Load(LoadOption.Design);

		go.AddComponent<MeshCollider>().sharedMesh = cable.mesh;

		ShapeObject shape = go.AddComponent<ShapeObject>();
		shape.max = cable.mesh.bounds.max + new Vector3(0.1f, 0.1f, 0.1f);
		shape.min = cable.mesh.bounds.min + new Vector3(-0.1f, -0.1f, -0.1f);
		BaseObject bo = go.AddComponent<BaseObject>();
		bo.SaveLayer();

		// The cable's first port is the one aligned; both ports must already have a SnapObject
		// with an AttachSnapPoint.
		Port basePort = (Port)cable.ports[0];
		SnapObject poBasePort = basePort.GetComponent<SnapObject>();
		SnapObject poPort = port.GetComponent<SnapObject>();
		SnapPoint baseSnapPoint = poBasePort.AttachSnapPoint;
		SnapPoint sp = poPort.AttachSnapPoint;

		// Uses the same two-step alignment as AttachFixer: up against up first, then a turn about
		// the forwards' cross product, falling back to the base point's up when that product is
		// zero.
		go.transform.rotation = Quaternion.FromToRotation(baseSnapPoint.transform.up, -sp.transform.up) * go.transform.rotation;

		//외적을 이용한 회전 해결책.
		Vector3 acrossDirection = Vector3.Cross(baseSnapPoint.transform.forward, sp.transform.forward);
		if (acrossDirection == Vector3.zero)
		{
			acrossDirection = baseSnapPoint.transform.up;
		}
		else
		{
			acrossDirection.Normalize();
		}

		float angle2 = Vector3.Angle(baseSnapPoint.transform.forward, sp.transform.forward);
		go.transform.Rotate(acrossDirection, angle2, Space.World);

		// Translates so the two attach points coincide; unlike AttachFixer there is no depth
		// adjustment or diameter check.
		go.transform.position += sp.transform.position - baseSnapPoint.transform.position;
		go.transform.parent = port.owner.transform;

		// The offset runs along the target point's up scaled by minus its depth; a depth of 0.5
		// gives -0.5 * up.
		snapDepth = sp.transform.up * -sp.depth;

		// save depth
		GameObject tempGo = new GameObject();
		// Converts the world offset into the owner's local space through a temporary object, as
		// AttachFixer does.
		tempGo.transform.position = snapDepth + go.transform.parent.position;
		tempGo.transform.rotation = go.transform.parent.rotation;
		tempGo.transform.parent = go.transform.parent;
		cable.Depth = tempGo.transform.localPosition;
		Destroy(tempGo);

		return cable;
	}

	/// <summary>
	/// Shifts the active direct children so the assembly sits around this object's position, using
	/// the average of two centers: the mean child position and the middle of a box around the
	/// children's meshes.
	/// </summary>
	public void MoveToCenter()
	{
		if (transform.childCount == 0)
		{
			return;
		}

		// Starting values far outside any expected coordinate, so the first mesh corner replaces
		// them.
		Vector3 max = new Vector3(-1000000, -1000000, -1000000);
		Vector3 min = new Vector3(1000000, 1000000, 1000000);
		Vector3 sum = Vector3.zero;
		int count = 0;

		foreach (Transform child in transform)
		{
			if (child.gameObject.activeSelf == false)
			{
				continue;
			}

			sum += child.transform.position;
			count++;

			MeshFilter mf = child.GetComponent<MeshFilter>();
			if (mf != null)
			{
				Mesh m = mf.sharedMesh;
				if (m != null)
				{
					// Only the mesh's local min and max corners are rotated and compared, not all
					// eight corners, and scale is not applied.
					Vector3 maxPos = child.transform.position + child.transform.rotation * m.bounds.max;
					if (max.x < maxPos.x)
					{
						max.x = maxPos.x;
					}

					if (max.y < maxPos.y)
					{
						max.y = maxPos.y;
					}

					if (max.z < maxPos.z)
					{
						max.z = maxPos.z;
					}

					Vector3 minPos = child.transform.position + child.transform.rotation * m.bounds.min;
					if (min.x > minPos.x)
					{
						min.x = minPos.x;
					}

					if (min.y > minPos.y)
					{
						min.y = minPos.y;
					}

					if (min.z > minPos.z)
					{
						min.z = minPos.z;
					}
				}
			}
		}

		// Example: children at x=0 and x=4 give a mean of 2; a box from -1 to 5 gives 2; the
		// average is 2, so with the robot at x=0 every child moves by -2.
		Vector3 sumCenter = sum / count;
		Vector3 maxMinCenter = (max + min) / 2.0f;
		Vector3 offset = (maxMinCenter + sumCenter) / 2.0f;

		// Makes the offset relative to the robot's own position before it is applied to local
		// positions.
		offset -= transform.position;

		foreach (Transform child in transform)
		{
			if (child.gameObject.activeSelf == false)
			{
				continue;
			}

			// Each moved child stores its new transform through SaveTransform, so LoadTransform
			// later restores the centered pose.
			child.localPosition -= offset;
			BaseObject bo = child.GetComponent<BaseObject>();
			if (bo != null)
			{
				bo.SaveTransform();
			}
		}
	}

	/// <summary>
	/// Groups the objects directly under the robot.
	/// </summary>
	public Group CreateGroup(BaseObject[] bos)
	{
		return CreateGroup(transform, bos);
	}

	/// <summary>
	/// Builds a new group object whose collider is the merged mesh of the members, moves the
	/// members under it, and places it under a_parent; returns null for an empty array.
	/// </summary>
	public Group CreateGroup(Transform a_parent, BaseObject[] bos)
	{
		// An empty selection creates nothing and returns null.
		if (bos.Length == 0)
		{
			return null;
		}

		GameObject go = new GameObject();
		go.layer = LayerMask.NameToLayer("Part");
		SnapObject po = go.AddComponent<SnapObject>();
		Group group = go.AddComponent<Group>();
		group.guid = Common.GUID++;
		go.name = string.Format("Group[{0:d}]", group.guid);
		MeshCollider mc = go.AddComponent<MeshCollider>();

		Mesh combinedMesh = new Mesh();
		Vector3 combinedMeshPos = Vector3.zero;

		// Members without a MeshCollider add nothing to the position sum or the mesh list, but
		// they still count in the divisor below.
		CombineInstance[] combine = new CombineInstance[bos.Length];
		for (int i = 0; i < bos.Length; i++)
		{
			MeshCollider tempMc = bos[i].GetComponent<MeshCollider>();
			if (tempMc != null)
			{
				combinedMeshPos += tempMc.transform.position;
				combine[i].mesh = tempMc.sharedMesh;
				combine[i].transform = tempMc.transform.localToWorldMatrix;
			}
		}
		// The group sits at the mean of the member positions; members at (0,0,0) and (2,0,0) put
		// it at (1,0,0).
		combinedMeshPos /= bos.Length;
		go.transform.position = combinedMeshPos;

		// Each member's world matrix is shifted by the group position, so the merged mesh is
		// expressed around the group's origin; the new group still has no rotation at this point.
		for (int i = 0; i < combine.Length; i++)
		{
			Matrix4x4 matrix = combine[i].transform;
			matrix[0, 3] -= combinedMeshPos.x;
			matrix[1, 3] -= combinedMeshPos.y;
			matrix[2, 3] -= combinedMeshPos.z;
			combine[i].transform = matrix;
		}

		// The mesh is merged into one submesh and becomes the group collider; the selection box
		// gets the same 0.1 padding used for single parts.
		combinedMesh.CombineMeshes(combine, true);
		mc.sharedMesh = combinedMesh;

		ShapeObject shape = go.AddComponent<ShapeObject>();
		shape.max = combinedMesh.bounds.max + new Vector3(0.1f, 0.1f, 0.1f);
		shape.min = combinedMesh.bounds.min + new Vector3(-0.1f, -0.1f, -0.1f);

		BaseObject bo = go.AddComponent<BaseObject>();
		bo.SaveLayer();

		// Reparenting keeps each member's world pose; SaveTransform then records the new local
		// values, and members stop being selectable on their own.
		for (int i = 0; i < bos.Length; i++)
		{
			bos[i].transform.parent = group.transform;

			// 그룹맴버의 position, rotation, localPosition, localRotation, localScale 설정
			bos[i].SaveTransform();
			bos[i].selectable = false;
		}

		// The group is parented last, so its local position is relative to a_parent.
		group.transform.parent = a_parent;

		po.Refresh();

		// Move events of direct members are rewritten to be relative to the group; a start of
		// (3,0,0) with the group at (1,0,0) becomes (2,0,0). DestroyGroup adds this back.
		Vector3 localGrpPos = group.transform.localPosition;

		foreach (Transform child in group.transform)
		{
			AniSlideEvent[] aevents = child.GetComponents<AniSlideEvent>();
			foreach (AniSlideEvent ae in aevents)
			{
				if (ae.type == AniSlideEvent.Type.Move)
				{
					ae.startMovePos -= localGrpPos;
					ae.endMovePos -= localGrpPos;
				}
				else if (ae.type == AniSlideEvent.Type.Visible)
				{
				}
				else if (ae.type == AniSlideEvent.Type.VisibleAll)
				{
				}
			}
		}

		// Adds every BaseObject under the group to GroupMember, including the group's own and
		// those of nested groups.
		group.GroupMember.AddRange(group.GetComponentsInChildren<BaseObject>());
		return group;
	}

	/// <summary>
	/// Rebuilds an existing group's merged collider and box from its active children, and hides the
	/// group when it has none left or shows it again when it has some.
	/// </summary>
	public void ReGroup(Transform a_group)
	{
		if (a_group == null)
		{
			return;
		}

		ArrayList arr = new ArrayList();
		// Inactive (deleted) children are left out; a child without a BaseObject still contributes
		// a null entry.
		foreach (Transform child in a_group)
		{
			if (child.gameObject.activeSelf == false)
			{
				continue;
			}

			arr.Add(child.GetComponent<BaseObject>());
		}

		BaseObject[] bos = (BaseObject[])arr.ToArray(typeof(BaseObject));
		// A group with no active members is deactivated and left unchanged; an inactive group that
		// has members again is reactivated first.
		if (a_group.gameObject.activeSelf && bos.Length == 0)
		{
			a_group.gameObject.SetActive(false);
			return;
		}
		else if (a_group.gameObject.activeSelf == false && bos.Length > 0)
		{
			a_group.gameObject.SetActive(true);
		}

		// The rotation is kept so it can be restored; while rebuilding, the group is set to its
		// grandparent's rotation if it is nested, or to identity if it sits directly under the
		// robot.
		Quaternion rot = a_group.rotation;

		// When a_group.parent is the robot, the first test is false and the identity branch runs.
		if (a_group.parent != transform && a_group.parent.parent != null)
		{
			a_group.rotation = a_group.parent.parent.rotation;
		}
		else
		{
			a_group.rotation = Quaternion.identity;
		}

		// The pose is read after the rotation change and before the recentering; the mesh matrices
		// below are shifted by this earlier position.
		Vector3 nowPosition = a_group.position;
		Vector3 nowLocalPosition = a_group.localPosition;

		MeshCollider mc = a_group.GetComponent<MeshCollider>();

		Mesh combinedMesh = new Mesh();
		Vector3 combinedMeshPos = Vector3.zero;

		CombineInstance[] combine = new CombineInstance[bos.Length];
		for (int i = 0; i < bos.Length; i++)
		{
			MeshCollider tempMc = bos[i].GetComponent<MeshCollider>();
			if (tempMc != null)
			{
				combinedMeshPos += tempMc.transform.position;
				combine[i].mesh = tempMc.sharedMesh;
				combine[i].transform = tempMc.transform.localToWorldMatrix;
			}
		}

		// A group with no members skips the division, so combinedMeshPos stays at zero.
		if (bos.Length != 0)
		{
			combinedMeshPos /= bos.Length;
		}

		a_group.position = combinedMeshPos;

		// Member matrices are read while the group holds its temporary rotation, so the merged
		// mesh is in that orientation.
		for (int i = 0; i < combine.Length; i++)
		{
			Matrix4x4 matrix = combine[i].transform;
			matrix[0, 3] -= nowPosition.x;
			matrix[1, 3] -= nowPosition.y;
			matrix[2, 3] -= nowPosition.z;
			combine[i].transform = matrix;
		}

		combinedMesh.CombineMeshes(combine, true);
		mc.sharedMesh = combinedMesh;

		ShapeObject shape = a_group.GetComponent<ShapeObject>();
		shape.max = combinedMesh.bounds.max + new Vector3(0.1f, 0.1f, 0.1f);
		shape.min = combinedMesh.bounds.min + new Vector3(-0.1f, -0.1f, -0.1f);

		// Members store their transforms while the group is still recentered and temporarily
		// rotated.
		foreach (BaseObject bc in bos)
		{
			bc.SaveTransform();
		}

		SnapObject po = a_group.GetComponent<SnapObject>();
		po.Refresh();

		// 회전을 원래 자리로
		a_group.rotation = rot;
		// Restores the rotation, and for a nested group also the previous local position, so only
		// a group directly under the robot keeps the recentered position.
		if (a_group.parent != transform)
		{
			a_group.localPosition = nowLocalPosition;
		}

		// Appends every BaseObject under the group, its own included, to GroupMember.
		a_group.GetComponent<Group>().GroupMember.AddRange(a_group.GetComponentsInChildren<BaseObject>());
	}

	/// <summary>
	/// Releases a group's direct members to the group's parent, reverses the offset CreateGroup
	/// applied to their Move events, deactivates the group and refreshes the slide show.
	/// </summary>
	public void DestroyGroup(Group group)
	{
		ArrayList objs = new ArrayList();

		Vector3 localGrpPos = group.transform.localPosition;

		foreach (Transform child in group.transform)
		{
			BaseObject bc = child.GetComponent<BaseObject>();
			if (bc != null)
			{
				objs.Add(bc);
			}
		}

		foreach (BaseObject bc in objs)
		{
			// Reparenting keeps world poses; the member becomes selectable again and stores its
			// new local transform.
			bc.transform.parent = group.transform.parent;
			bc.selectable = true;

			bc.SaveTransform();

			// 다른 객체와 스냅되어 있다면 이전 부모(그룹)의 Transform에 기초한 변형값을 다 지워버림.
			SnapObject po = bc.GetComponent<SnapObject>();
			if (po != null)
			{
				po.Refresh();
			}

			AniSlideEvent[] aevents = bc.GetComponents<AniSlideEvent>();
			foreach (AniSlideEvent ae in aevents)
			{
				// Adds the group's local position back to start and end, and sets both move
				// rotations to the member's current local rotation.
				if (ae.type == AniSlideEvent.Type.Move)
				{
					ae.startMovePos += localGrpPos;
					ae.endMovePos += localGrpPos;
					ae.startMoveRot = bc.transform.localRotation;
					ae.endMoveRot = bc.transform.localRotation;
				}
				else if (ae.type == AniSlideEvent.Type.Visible)
				{
				}
				else if (ae.type == AniSlideEvent.Type.VisibleAll)
				{
				}
			}
		}

		// The group object is only deactivated, so its components stay and SaveObject skips it
		// because it is inactive.
		group.gameObject.SetActive(false);

		aniSlideShow.Refresh();
	}

	/// <summary>
	/// Deletes each object and refreshes the slide show once afterwards instead of once per object.
	/// </summary>
	public void DeleteObject(BaseObject[] bos)
	{
		foreach (var bo in bos)
		{
			DeleteObject(bo);
		}

		aniSlideShow.Refresh();
	}

	/// <summary>
	/// Deletion is deactivation of the object and every BaseObject under it, which ReadyToEdit and
	/// SaveObject both respect; this overload does not refresh the slide show.
	/// </summary>
	public void DeleteObject(BaseObject bo)
	{
		BaseObject[] objs = bo.GetComponentsInChildren<BaseObject>();
		foreach (BaseObject ob in objs)
		{
			foreach (Transform child in ob.transform)
			{
				Hole hole = child.GetComponent<Hole>();
				if (hole != null)
				{
					// Hole을 비활성화
					child.gameObject.SetActive(false);
				}
			}
			// Hole children are deactivated on their own as well, so a later reactivation of the
			// object does not bring its holes back.
			ob.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Resets the slide show to no current step and restores every object under the robot to its
	/// editable saved state.
	/// </summary>
	public void ReadyToEdit()
	{
		aniSlideShow.currentIndex = -1;

		foreach (Transform child in transform)
		{
			ReadyToEditObject(child.gameObject);
		}
	}

	/// <summary>
	/// Walks down from go, making objects visible and restoring their saved transforms, and
	/// reactivates holes and ports; inactive objects that are not holes or ports are left alone
	/// together with their subtrees.
	/// </summary>
	private void ReadyToEditObject(GameObject go)
	{
		Hole hole = go.GetComponent<Hole>();
		Port port = go.GetComponent<Port>();

		// Deleted objects stay hidden because the walk stops at them, and holes or ports below
		// them are never reached.
		if (go.activeSelf == false && hole == null && port == null)
		{
			return;
		}

		BaseObject bo = go.GetComponent<BaseObject>();
		if (bo != null)
		{
			if (bo.visible == false)
			{
				bo.visible = true;
			}

			bo.LoadTransform();
		}

		// Holes and ports are turned back on after their parent was visited, undoing what
		// DeleteObject or the slide show switched off.
		if (hole != null || port != null)
		{
			go.gameObject.SetActive(true);
		}

		foreach (Transform child in go.transform)
		{
			ReadyToEditObject(child.gameObject);
		}
	}

	#region Open, Save & Export
	/// <summary>
	/// Clears the scene for a fresh robot: removes all slide events, destroys every child, clears
	/// the metadata and image, and restarts guid numbering at 0.
	/// </summary>
	public void New()
	{
		if (aniSlideShow != null)
		{
			aniSlideShow.RemoveEventAll();
		}

		// Children are copied into a list first, because destroying them while looping over the
		// transform would change what the loop iterates.
		ArrayList arr = new ArrayList();
		foreach (Transform child in transform)
		{
			arr.Add(child);
		}

		foreach (Transform t in arr)
		{
			GameObject.DestroyImmediate(t.gameObject);
		}

		name = string.Empty;
		author = string.Empty;
		description = string.Empty;
		image = null;
		// Resetting the counter is fine only because every object that held a guid was destroyed
		// just above.
		Common.GUID = 0;
	}

	/// <summary>
	/// Reads an XML file and starts the asynchronous rebuild; a null or empty path does nothing.
	/// </summary>
	public void Load(string path, LoadOption option)
	{
		if (path == null)
		{
			return;
		}

		if (path.Length == 0)
		{
			return;
		}

		XmlDocument xmldoc = new XmlDocument();
		// With no resolver, external DTDs and entities named in the file are not fetched.
		xmldoc.XmlResolver = null;

		try
		{
			xmldoc.Load(path);
			Load(xmldoc, option);
		}
		catch (Exception ex)
		{
			Debug.Log(ex.Message);
			// Nothing more will load: the screen's open waits for this, then frees file input.
			DoneLoad = true;
		}
	}

	/// <summary>
	/// Reloads from the asset kept in the xml field.
	/// </summary>
	public void Load(LoadOption option)
	{
		Load(xml, option);
	}

	/// <summary>
	/// Parses an asset's text and starts the rebuild; on a parse failure this overload only logs
	/// and leaves DoneLoad as it was.
	/// </summary>
	public void Load(TextAsset asset, LoadOption option)
	{
		if (asset == null)
		{
			return;
		}

		XmlDocument xmldoc = new XmlDocument();

		try
		{
			System.IO.StringReader stringReader = new System.IO.StringReader(asset.text);
			// The asset is read through an XmlReader over its text, and no XmlResolver is set on
			// the document here.
			xmldoc.Load(System.Xml.XmlReader.Create(stringReader));

			Load(xmldoc, option);

			// The field changes only after the coroutine has started, so a failed parse leaves the
			// previous asset in place.
			xml = asset;
		}
		catch (Exception ex)
		{
			Debug.Log(ex.Message);
		}
	}

	/// <summary>
	/// Every load path ends here; the work runs as a coroutine, so the robot is not complete when
	/// this returns.
	/// </summary>
	public void Load(XmlDocument xmldoc, LoadOption option)
	{
		StartCoroutine(_Load(xmldoc, option));
	}

	/// <summary>
	/// Rebuilds the robot from a parsed document, spreading object creation across frames, then
	/// registers the events, numbers them, sets the copy levels and sets DoneLoad.
	/// </summary>
	private IEnumerator _Load(XmlDocument xmldoc, LoadOption option)
	{
		// The existing hierarchy and events are cleared and guid numbering restarts; LoadObject
		// then raises Common.GUID past any saved guid.
		New();

		DoneLoad = false;
		XmlElement xmlGeneral = (XmlElement)xmldoc.SelectSingleNode("/Robot/General");
		// The General element and its name attribute are required; author and desc fall back to
		// empty strings.
		name = xmlGeneral.Attributes["name"].Value;

		// Only Graphic mode renames the game object after the robot.
		if (option == LoadOption.Graphic)
		{
			gameObject.name = name;
		}


		if (xmlGeneral.Attributes["author"] != null)
		{
			author = xmlGeneral.Attributes["author"].Value;
		}
		else
		{
			author = string.Empty;
		}

		if (xmlGeneral.Attributes["desc"] != null)
		{
			description = xmlGeneral.Attributes["desc"].Value;
		}
		else
		{
			description = string.Empty;
		}

		AniSlideEvent[] events;
		if (option == LoadOption.Design || option == LoadOption.Full)
		{
			// eventNum sets the size of the event table; each saved event index must lie below it,
			// and indices not filled leave null slots.
			events = new AniSlideEvent[int.Parse(xmlGeneral.Attributes["eventNum"].Value)];
		}
		else
		{
			events = new AniSlideEvent[0];
		}

		XmlElement xmlView = (XmlElement)xmldoc.SelectSingleNode("/Robot/General/View");
		if (xmlView != null)
		{
			viewPos = Common.StringToVector(xmlView.Attributes["position"].Value);
			viewLookAtPos = Common.StringToVector(xmlView.Attributes["target"].Value);
		}

		XmlElement xmlImage = (XmlElement)xmldoc.SelectSingleNode("/Robot/General/Image");
		// An empty Image element keeps the current image, which New has already cleared.
		if (xmlImage != null && !string.IsNullOrEmpty(xmlImage.InnerXml))
		{
			if (image == null)
			{
				// The 160 by 160 size is only a starting size, because LoadImage resizes the
				// texture to the decoded image.
				image = new Texture2D(160, 160, TextureFormat.RGB24, false);
			}

			image.LoadImage(Convert.FromBase64String(xmlImage.InnerXml));
		}

		XmlNodeList xmlNodes = xmldoc.SelectNodes("/Robot/Objects/object");
		if (xmlNodes != null)
		{
			// Each top-level object and all its descendants load in one frame, then the coroutine
			// yields until the next frame.
			foreach (XmlElement xmlObject in xmlNodes)
			{
				LoadObject(xmlObject, gameObject.transform, events, option);
				yield return null;
			}
		}

		if (option == LoadOption.Design || option == LoadOption.Full)
		{
			aniSlideShow.AddEvents(events);
		}

		aniSlideShow.SetEventIndex();
		// Copy levels are recomputed for the whole tree, starting from the robot with level -1.
		InitCopiedLevel(transform, -1);

		DoneLoad = true;
		yield break;
	}

	/// <summary>
	/// Sets _copiedLevel on every BaseObject below _trans from its slide events, passing a level
	/// one higher into the subtree of any object that has a VisibleAll event.
	/// </summary>
	private void InitCopiedLevel(Transform _trans, int _level)
	{
		// A negative starting level counts as 0 when it is increased, so the first VisibleAll
		// found under the robot passes 1 down.
		int level = (_level < 0) ? 0 : _level;
		bool isHasViewAllEvent = false;
		bool isAllZero = true;

		foreach (Transform t in _trans)
		{
			BaseObject bo = t.GetComponent<BaseObject>();
			if (bo == null)
				continue;

			AniSlideEvent[] evts = t.GetComponents<AniSlideEvent>();
			foreach (AniSlideEvent evt in evts)
			{
				if (evt.type == AniSlideEvent.Type.VisibleAll)
					isHasViewAllEvent = true;

				if (evt.Index < 0)
					isAllZero = false;
			}

			// An object with an event of negative index gets _level; any other gets -1.
			bo._copiedLevel = (isAllZero == true) ? -1 : _level;

			// Example: under the robot (level -1), an object with a VisibleAll event passes 1 to
			// its children, and a child there whose event has index -1 receives 1; an object
			// without VisibleAll passes -1 on unchanged.
			if (isHasViewAllEvent)
				InitCopiedLevel(t, level + 1);
			else
				InitCopiedLevel(t, _level);

			isHasViewAllEvent = false;
			isAllZero = true;
		}
	}

	/// <summary>
	/// Creates one saved object under parent, restores its guid, definition, collider, box, events
	/// and control values, recurses into nested object elements, and for a group builds the merged
	/// collider from the loaded children.
	/// </summary>
	private void LoadObject(XmlElement xmlObject, Transform parent, AniSlideEvent[] events, LoadOption option)
	{
		GameObject go = new GameObject();
		go.layer = LayerMask.NameToLayer("Part");
		go.transform.parent = parent;
		go.transform.localPosition = Common.StringToVector(xmlObject.Attributes["position"].Value);
		go.transform.localRotation = Common.StringToQuaternion(xmlObject.Attributes["rotation"].Value);

		SnapObject po = null;
		// Graphic mode loads only what is needed to draw, so snapping, colliders, boxes,
		// BaseObject and events are set up only in Design and Full.
		if (option == LoadOption.Design || option == LoadOption.Full)
		{
			po = go.AddComponent<SnapObject>();
		}

		Group group = null;

		string type = xmlObject.Attributes["type"].Value;

		int guid = -1;
		try
		{
			// A saved guid keeps Common.GUID above every id in use: guid 7 with GUID at 3 moves
			// GUID to 8. A missing or unreadable guid takes the next free number.
			guid = int.Parse(xmlObject.Attributes["guid"].Value);
			if (guid >= Common.GUID)
			{
				Common.GUID = guid + 1;
			}
		}
		catch (Exception)
		{
			// A missing attribute raises NullReferenceException and bad text raises
			// FormatException; either one is caught here.
			guid = Common.GUID++;
		}

		if (type.Equals("part"))
		{
			try
			{
				Part part = go.AddComponent<Part>();
				part.guid = guid;

				// 컴포넌트 생성은 무조건 해야한다... 애니메이션때문에... 
				if (option == LoadOption.Design || option == LoadOption.Full)
				{
					go.AddComponent<MeshCollider>();
				}

				// Part definitions are looked up in Resources by category and key; a missing asset
				// is logged and Load is still called.
				string path = "XML/Part/" + xmlObject.Attributes["category"].Value + "/" + xmlObject.Attributes["key"].Value;
				part.xml = (TextAsset)Resources.Load(path, typeof(TextAsset));

				if (part.xml == null)
				{
					Debug.Log("Can not find " + path + ", guid : " + guid);
				}

				// Part.Load runs before the MeshFilter is read below, since the box is built from
				// the mesh it leaves on the object.
				part.Load(option);

				if (option == LoadOption.Design || option == LoadOption.Full)
				{
					MeshFilter mf = go.GetComponent<MeshFilter>();
					Mesh mesh = mf.sharedMesh;

					ShapeObject shape = go.AddComponent<ShapeObject>();
					shape.max = mesh.bounds.max + new Vector3(0.1f, 0.1f, 0.1f);
					shape.min = mesh.bounds.min + new Vector3(-0.1f, -0.1f, -0.1f);

					BaseObject bo = go.AddComponent<BaseObject>();
					bo.SaveLayer();
				}

				if (option == LoadOption.Graphic)
				{
					// Graphic mode keeps only the mesh and drops the Part component itself.
					DestroyImmediate(part);
				}
			}
			catch (Exception ex)
			{
				Debug.Log("Error : " + ex.Message + ", guid : " + guid);
			}
		}
		else if (type.Equals("fixer"))
		{
			// Fixers are built like parts but are looked up by key alone, and no try block
			// surrounds them, so an error here ends the loading coroutine.
			Fixer fixer = go.AddComponent<Fixer>();
			fixer.guid = guid;
			if (option == LoadOption.Design || option == LoadOption.Full)
			{
				go.AddComponent<MeshCollider>();
			}

			string path = "XML/Fixer/" + xmlObject.Attributes["key"].Value;
			fixer.xml = (TextAsset)Resources.Load(path, typeof(TextAsset));

			if (fixer.xml == null)
			{
				Debug.Log("Can not find " + path + ", guid : " + guid);
			}

			fixer.Load(option);

			if (option == LoadOption.Design || option == LoadOption.Full)
			{
				MeshFilter mf = go.GetComponent<MeshFilter>();
				Mesh mesh = mf.sharedMesh;

				ShapeObject shape = go.AddComponent<ShapeObject>();
				shape.max = mesh.bounds.max + new Vector3(0.1f, 0.1f, 0.1f);
				shape.min = mesh.bounds.min + new Vector3(-0.1f, -0.1f, -0.1f);

				BaseObject bo = go.AddComponent<BaseObject>();
				bo.SaveLayer();
			}

			if (option == LoadOption.Graphic)
			{
				DestroyImmediate(fixer);
			}
		}
		else if (type.Equals("cable"))
		{
			Cable cable = go.AddComponent<Cable>();
			cable.guid = guid;
			if (option == LoadOption.Design || option == LoadOption.Full)
			{
				go.AddComponent<MeshCollider>();
			}

			// Cables are looked up by key under XML/Cable and, like fixers, have no local error
			// handling.
			string path = "XML/Cable/" + xmlObject.Attributes["key"].Value;
			cable.xml = (TextAsset)Resources.Load(path, typeof(TextAsset));
			if (cable.xml == null)
			{
				Debug.Log("Can not find " + path + ", guid : " + guid);
			}
			cable.Load(option);

			if (option == LoadOption.Design || option == LoadOption.Full)
			{
				MeshFilter mf = go.GetComponent<MeshFilter>();
				Mesh mesh = mf.sharedMesh;

				ShapeObject shape = go.AddComponent<ShapeObject>();
				shape.max = mesh.bounds.max + new Vector3(0.1f, 0.1f, 0.1f);
				shape.min = mesh.bounds.min + new Vector3(-0.1f, -0.1f, -0.1f);

				BaseObject bo = go.AddComponent<BaseObject>();
				bo.SaveLayer();
			}

			if (option == LoadOption.Graphic)
			{
				DestroyImmediate(cable);
			}
		}
		else if (type.Equals("group"))
		{
			// In Graphic mode a group becomes a plain named container with no Group component.
			if (option == LoadOption.Design || option == LoadOption.Full)
			{
				group = go.AddComponent<Group>();
				group.guid = guid;
				go.name = string.Format("Group[{0:d}]", group.guid);
			}
			else
			{
				go.name = "Group";
			}
		}

		// Events and control values are restored only in Design and Full modes.
		if (option == LoadOption.Design || option == LoadOption.Full)
		{
			XmlNodeList xmlEvents = xmlObject.SelectNodes("event");
			foreach (XmlElement xmlEvent in xmlEvents)
			{
				int index = int.Parse(xmlEvent.Attributes["index"].Value);
				AniSlideEvent ae = go.AddComponent<AniSlideEvent>();
				ae.master = aniSlideShow;
				ae.viewPos = Common.StringToVector(xmlEvent.Attributes["viewPos"].Value);
				ae.viewLookAtPos = Common.StringToVector(xmlEvent.Attributes["viewLookAtPos"].Value);

				string strType = xmlEvent.Attributes["type"].Value;
				if (strType.Equals("move"))
				{
					ae.type = AniSlideEvent.Type.Move;
					ae.startMovePos = Common.StringToVector(xmlEvent.Attributes["startPos"].Value);
					ae.startMoveRot = Common.StringToQuaternion(xmlEvent.Attributes["startRot"].Value);
					ae.endMovePos = Common.StringToVector(xmlEvent.Attributes["endPos"].Value);
					ae.endMoveRot = Common.StringToQuaternion(xmlEvent.Attributes["endRot"].Value);
				}
				else if (strType.Equals("visible"))
				{
					ae.type = AniSlideEvent.Type.Visible;
				}
				else if (strType.Equals("visibleAll"))
				{
					ae.type = AniSlideEvent.Type.VisibleAll;
				}

				ae.Index = index;
				// Only events with an index of zero or more enter the ordered table; a negative
				// index stays on the component and is used by InitCopiedLevel.
				if (index >= 0)
				{
					events[index] = ae;
				}
			}

			// Saved default values are written onto the control table that Load created for this
			// object, matched by address.
			XmlNodeList xmlCtrlItems = xmlObject.SelectNodes("item");
			if (xmlCtrlItems.Count > 0)
			{
				CtrlTable table = go.GetComponent<CtrlTable>();
				if (table != null)
				{
					foreach (XmlElement xmlItem in xmlCtrlItems)
					{
						CtrlItem item = table.GetItem(int.Parse(xmlItem.Attributes["address"].Value));
						item.initValue = int.Parse(xmlItem.Attributes["default"].Value);
					}
				}
			}
		}

		// Children are loaded before the group's collider below, because that collider is built
		// from their meshes.
		XmlNodeList xmlChildren = xmlObject.SelectNodes("object");
		foreach (XmlElement xmlChild in xmlChildren)
		{
			LoadObject(xmlChild, go.transform, events, option);
		}

		if (group != null)
		{
			if (option == LoadOption.Design || option == LoadOption.Full)
			{
				// The array has a slot for each child, but only children with a collider fill one;
				// i counts those that did.
				CombineInstance[] combine = new CombineInstance[go.transform.childCount];
				int i = 0;

				foreach (Transform xfChild in go.transform)
				{
					MeshCollider mc = xfChild.GetComponent<MeshCollider>();
					if (mc != null)
					{
						combine[i].mesh = mc.sharedMesh;
						// Local TRS matrices put the merged mesh in the group's own space, unlike
						// CreateGroup, which uses world matrices minus the group position.
						combine[i].transform = Matrix4x4.TRS(mc.transform.localPosition, mc.transform.localRotation, mc.transform.localScale);
						i++;
					}
				}

				Mesh combinedMesh = new Mesh();
				combinedMesh.CombineMeshes(combine, true);
				MeshCollider gmc = go.AddComponent <MeshCollider>();
				gmc.sharedMesh = combinedMesh;

				ShapeObject shape = go.AddComponent<ShapeObject>();
				shape.max = combinedMesh.bounds.max + new Vector3(0.1f, 0.1f, 0.1f);
				shape.min = combinedMesh.bounds.min + new Vector3(-0.1f, -0.1f, -0.1f);

				BaseObject bo = go.AddComponent<BaseObject>();
				bo.SaveLayer();

				// Direct members of a loaded group cannot be selected alone, matching CreateGroup.
				foreach (Transform child in go.transform)
				{
					BaseObject cbo = child.GetComponent<BaseObject>();
					if (cbo != null)
					{
						cbo.selectable = false;
					}
				}

				po.Refresh();
			}
		}
	}

	/// <summary>
	/// Writes the robot to an XML file; a null or empty path does nothing, and only the file write
	/// is inside the try.
	/// </summary>
	public void Save(string path)
	{
		if (path == null)
		{
			return;
		}

		if (path.Length == 0)
		{
			return;
		}

		Debug.Log("Save Path : " + path);

		// The document is built first, so an exception thrown while building it is not caught
		// here.
		XmlDocument xmldoc = new XmlDocument();
		Save(xmldoc);

		try
		{
			xmldoc.Save(path);
		}
		catch (Exception ex)
		{
			Debug.LogError(ex.Message);
		}
	}

	/// <summary>
	/// Appends the declaration and the Robot element, with General metadata, view, image and the
	/// object tree, to an empty document.
	/// </summary>
	public void Save(XmlDocument xmldoc)
	{
		XmlDeclaration xmldecl;
		xmldecl = xmldoc.CreateXmlDeclaration("1.0", null, null);
		xmldecl.Encoding = "UTF-8";
		xmldecl.Standalone = "yes";
		xmldoc.AppendChild(xmldecl);

		XmlElement xmlRobot = xmldoc.CreateElement("Robot");
		XmlElement xmlGeneral = xmldoc.CreateElement("General");
		XmlAttribute xmlAttr = null;

		xmlAttr = xmldoc.CreateAttribute("name");
		xmlAttr.Value = name;
		xmlGeneral.Attributes.Append(xmlAttr);

		xmlAttr = xmldoc.CreateAttribute("author");
		xmlAttr.Value = author;
		xmlGeneral.Attributes.Append(xmlAttr);


		xmlAttr = xmldoc.CreateAttribute("desc");
		xmlAttr.Value = description;
		xmlGeneral.Attributes.Append(xmlAttr);

		// eventNum is the slide show's event count, which _Load uses to size its event table.
		xmlAttr = xmldoc.CreateAttribute("eventNum");
		xmlAttr.Value = aniSlideShow.eventCount.ToString();
		xmlGeneral.Attributes.Append(xmlAttr);

		XmlElement xmlView = xmldoc.CreateElement("View");
		xmlAttr = xmldoc.CreateAttribute("position");
		xmlAttr.Value = Common.VectorToString(viewPos);
		xmlView.Attributes.Append(xmlAttr);

		xmlAttr = xmldoc.CreateAttribute("target");
		xmlAttr.Value = Common.VectorToString(viewLookAtPos);
		xmlView.Attributes.Append(xmlAttr);
		xmlGeneral.AppendChild(xmlView);

		XmlElement xmlImage = xmldoc.CreateElement("Image");

		// With no image the Image element is written empty, which _Load treats as no image.
		if (image != null)
		{
			xmlImage.InnerXml = Convert.ToBase64String(image.EncodeToPNG());
		}

		xmlGeneral.AppendChild(xmlImage);

		xmlRobot.AppendChild(xmlGeneral);

		XmlElement xmlObjects = xmldoc.CreateElement("Objects");
		// Each direct child is saved through SaveObject, which skips inactive, hole, port and
		// non-BaseObject children.
		foreach (Transform child in transform)
		{
			SaveObject(xmldoc, xmlObjects, child);
		}
		xmlRobot.AppendChild(xmlObjects);

		xmldoc.AppendChild(xmlRobot);
	}

	/// <summary>
	/// Writes one object and its subtree as nested object elements; inactive objects, holes, ports
	/// and objects without a BaseObject are skipped along with everything under them.
	/// </summary>
	private void SaveObject(XmlDocument xmldoc, XmlElement xmlParent, Transform obj)
	{
		// activeInHierarchy is false for deleted objects and for anything inside a deactivated
		// group.
		if (obj.gameObject.activeInHierarchy == false)
		{
			return;
		}

		Hole hole = obj.GetComponent<Hole>();
		if (hole != null)
		{
			return;
		}

		Port port = obj.GetComponent<Port>();
		if (port != null)
		{
			return;
		}

		BaseObject bo = obj.GetComponent<BaseObject>();
		if (bo == null)
		{
			return;
		}

		XmlAttribute xmlAttr = null;
		XmlElement xmlChild = xmldoc.CreateElement("object");

		xmlAttr = xmldoc.CreateAttribute("position");
		// The saved transform from BaseObject is written instead of the live transform, so poses
		// changed by a slide show that were not stored are not saved.
		xmlAttr.Value = Common.VectorToString(bo.position);
		xmlChild.Attributes.Append(xmlAttr);

		xmlAttr = xmldoc.CreateAttribute("rotation");
		xmlAttr.Value = Common.QuaternionToString(bo.rotation);
		xmlChild.Attributes.Append(xmlAttr);

		// The type attribute is appended only for a part, fixer, cable or group; other objects are
		// written without one.
		xmlAttr = xmldoc.CreateAttribute("type");
		Part part = obj.GetComponent<Part>();
		if (part != null)
		{
			xmlAttr.Value = "part";
			xmlChild.Attributes.Append(xmlAttr);

			xmlAttr = xmldoc.CreateAttribute("category");
			xmlAttr.Value = part.category;
			xmlChild.Attributes.Append(xmlAttr);

			xmlAttr = xmldoc.CreateAttribute("key");
			xmlAttr.Value = part.key;
			xmlChild.Attributes.Append(xmlAttr);

			xmlAttr = xmldoc.CreateAttribute("guid");
			xmlAttr.Value = part.guid.ToString();
			xmlChild.Attributes.Append(xmlAttr);
		}
		else
		{
			Fixer fixer = obj.GetComponent<Fixer>();
			if (fixer != null)
			{
				xmlAttr.Value = "fixer";
				xmlChild.Attributes.Append(xmlAttr);

				xmlAttr = xmldoc.CreateAttribute("key");
				xmlAttr.Value = fixer.key;
				xmlChild.Attributes.Append(xmlAttr);

				xmlAttr = xmldoc.CreateAttribute("guid");
				xmlAttr.Value = fixer.guid.ToString();
				xmlChild.Attributes.Append(xmlAttr);
			}
			else
			{
				Cable cable = obj.GetComponent<Cable>();
				if (cable != null)
				{
					xmlAttr.Value = "cable";
					xmlChild.Attributes.Append(xmlAttr);

					xmlAttr = xmldoc.CreateAttribute("key");
					xmlAttr.Value = cable.key;
					xmlChild.Attributes.Append(xmlAttr);

					xmlAttr = xmldoc.CreateAttribute("guid");
					xmlAttr.Value = cable.guid.ToString();
					xmlChild.Attributes.Append(xmlAttr);
				}
				else
				{
					Group group = obj.GetComponent<Group>();
					if (group != null)
					{
						xmlAttr.Value = "group";
						xmlChild.Attributes.Append(xmlAttr);

						xmlAttr = xmldoc.CreateAttribute("guid");
						xmlAttr.Value = group.guid.ToString();
						xmlChild.Attributes.Append(xmlAttr);
					}
				}
			}
		}

		AniSlideEvent[] aevents = obj.GetComponents<AniSlideEvent>();
		foreach (AniSlideEvent ae in aevents)
		{
			XmlElement xmlEvent = xmldoc.CreateElement("event");

			xmlAttr = xmldoc.CreateAttribute("index");
			// Events are renumbered by their place in the slide show's order; an event not in that
			// list keeps its own Index, for example a negative one.
			int tempIdx = aniSlideShow.eventOrders.IndexOf(ae);
			if (tempIdx != -1)
			{
				xmlAttr.Value = tempIdx.ToString();
			}
			else
			{
				xmlAttr.Value = ae.Index.ToString();
			}
			xmlEvent.Attributes.Append(xmlAttr);

			xmlAttr = xmldoc.CreateAttribute("viewPos");
			xmlAttr.Value = Common.VectorToString(ae.viewPos);
			xmlEvent.Attributes.Append(xmlAttr);

			xmlAttr = xmldoc.CreateAttribute("viewLookAtPos");
			xmlAttr.Value = Common.VectorToString(ae.viewLookAtPos);
			xmlEvent.Attributes.Append(xmlAttr);

			xmlAttr = xmldoc.CreateAttribute("type");
			if (ae.type == AniSlideEvent.Type.Move)
			{
				xmlAttr.Value = "move";
				xmlEvent.Attributes.Append(xmlAttr);

				xmlAttr = xmldoc.CreateAttribute("startPos");
				xmlAttr.Value = Common.VectorToString(ae.startMovePos);
				xmlEvent.Attributes.Append(xmlAttr);

				xmlAttr = xmldoc.CreateAttribute("startRot");
				xmlAttr.Value = Common.QuaternionToString(ae.startMoveRot);
				xmlEvent.Attributes.Append(xmlAttr);

				xmlAttr = xmldoc.CreateAttribute("endPos");
				xmlAttr.Value = Common.VectorToString(ae.endMovePos);
				xmlEvent.Attributes.Append(xmlAttr);

				xmlAttr = xmldoc.CreateAttribute("endRot");
				xmlAttr.Value = Common.QuaternionToString(ae.endMoveRot);
				xmlEvent.Attributes.Append(xmlAttr);
			}
			else if (ae.type == AniSlideEvent.Type.Visible)
			{
				xmlAttr.Value = "visible";
				xmlEvent.Attributes.Append(xmlAttr);
			}
			else if (ae.type == AniSlideEvent.Type.VisibleAll)
			{
				xmlAttr.Value = "visibleAll";
				xmlEvent.Attributes.Append(xmlAttr);
			}

			xmlChild.AppendChild(xmlEvent);
		}

		// Every control item is written with its address and default value, which LoadObject
		// matches by address.
		CtrlTable table = obj.GetComponent<CtrlTable>();
		if (table != null)
		{
			for (int i = 0; i < table.items.Length; i++)
			{
				XmlElement xmlCtrlItem = xmldoc.CreateElement("item");

				xmlAttr = xmldoc.CreateAttribute("address");
				xmlAttr.Value = table.items[i].address.ToString();
				xmlCtrlItem.Attributes.Append(xmlAttr);

				xmlAttr = xmldoc.CreateAttribute("default");
				xmlAttr.Value = table.items[i].initValue.ToString();
				xmlCtrlItem.Attributes.Append(xmlAttr);

				xmlChild.AppendChild(xmlCtrlItem);
			}
		}

		// The element is attached to its parent before the children are added, so nesting in the
		// file follows the hierarchy.
		xmlParent.AppendChild(xmlChild);

		foreach (Transform child in obj)
		{
			SaveObject(xmldoc, xmlChild, child);
		}
	}

	/// <summary>
	/// Writes the robot through the private Export(XmlDocument); a null or empty path does nothing,
	/// and file errors are logged.
	/// </summary>
	public void Export(string path)
	{
		if (path == null)
		{
			return;
		}

		if (path.Length == 0)
		{
			return;
		}

		XmlDocument xmldoc = new XmlDocument();
		Export(xmldoc);

		try
		{
			xmldoc.Save(path);
		}
		catch (Exception ex)
		{
			Debug.LogError(ex.Message);
		}
	}

	/// <summary>
	/// Builds the same document layout as Save(XmlDocument): metadata, view, image and the object
	/// tree written by SaveObject.
	/// </summary>
	private void Export(XmlDocument xmldoc)
	{
		XmlDeclaration xmldecl;
		xmldecl = xmldoc.CreateXmlDeclaration("1.0", null, null);
		xmldecl.Encoding = "UTF-8";
		xmldecl.Standalone = "yes";
		xmldoc.AppendChild(xmldecl);

		XmlElement xmlRobot = xmldoc.CreateElement("Robot");
		XmlElement xmlGeneral = xmldoc.CreateElement("General");
		XmlAttribute xmlAttr = null;

		xmlAttr = xmldoc.CreateAttribute("name");
		xmlAttr.Value = name;
		xmlGeneral.Attributes.Append(xmlAttr);

		xmlAttr = xmldoc.CreateAttribute("author");
		xmlAttr.Value = author;
		xmlGeneral.Attributes.Append(xmlAttr);


		xmlAttr = xmldoc.CreateAttribute("desc");
		xmlAttr.Value = description;
		xmlGeneral.Attributes.Append(xmlAttr);

		xmlAttr = xmldoc.CreateAttribute("eventNum");
		xmlAttr.Value = aniSlideShow.eventCount.ToString();
		xmlGeneral.Attributes.Append(xmlAttr);

		XmlElement xmlView = xmldoc.CreateElement("View");
		xmlAttr = xmldoc.CreateAttribute("position");
		xmlAttr.Value = Common.VectorToString(viewPos);
		xmlView.Attributes.Append(xmlAttr);

		xmlAttr = xmldoc.CreateAttribute("target");
		xmlAttr.Value = Common.VectorToString(viewLookAtPos);
		xmlView.Attributes.Append(xmlAttr);
		xmlGeneral.AppendChild(xmlView);

		XmlElement xmlImage = xmldoc.CreateElement("Image");
		if (image != null)
		{
			xmlImage.InnerXml = Convert.ToBase64String(image.EncodeToPNG());
		}

		xmlGeneral.AppendChild(xmlImage);

		xmlRobot.AppendChild(xmlGeneral);

		XmlElement xmlObjects = xmldoc.CreateElement("Objects");
		foreach (Transform child in transform)
		{
			SaveObject(xmldoc, xmlObjects, child);
		}
		xmlRobot.AppendChild(xmlObjects);

		xmldoc.AppendChild(xmlRobot);
	}

	/// <summary>
	/// Reads only the preview image from a saved file without rebuilding the robot; returns null on
	/// a null or empty path or on a failure before the texture is created.
	/// </summary>
	public static Texture2D PreviewImageFromFile(string path)
	{
		if (path == null)
		{
			return null;
		}

		if (path.Length == 0)
		{
			return null;
		}

		XmlDocument xmldoc = new XmlDocument();
		xmldoc.XmlResolver = null;
		Texture2D image = null;

		try
		{
			xmldoc.Load(path);
			XmlElement xmlImage = (XmlElement)xmldoc.SelectSingleNode("/Robot/General/Image");
			if (xmlImage != null && xmlImage.InnerXml != null)
			{
				// A new texture is made on each call; LoadImage resizes it to the decoded image,
				// and a decoding exception is logged and whatever texture exists is returned.
				image = new Texture2D(160, 160, TextureFormat.RGB24, false);
				image.LoadImage(Convert.FromBase64String(xmlImage.InnerXml));
			}
		}
		catch (Exception ex)
		{
			Debug.Log(ex.Message);
		}

		return image;
	}

	public static Texture2D PreviewImageFromAsset(TextAsset asset)
	{
		if (asset == null)
		{
			return null;
		}

		XmlDocument xmldoc = new XmlDocument();
		Texture2D image = null;

		try
		{
			System.IO.StringReader stringReader = new System.IO.StringReader(asset.text);
			xmldoc.Load(System.Xml.XmlReader.Create(stringReader));

			XmlElement xmlImage = (XmlElement)xmldoc.SelectSingleNode("/Robot/General/Image");
			if (xmlImage != null && xmlImage.InnerXml != null)
			{
				image = new Texture2D(160, 160, TextureFormat.RGB24, false);
				image.LoadImage(Convert.FromBase64String(xmlImage.InnerXml));
			}
		}
		catch (Exception ex)
		{
			Debug.Log("Failed to load from asset!");
			Debug.Log(ex.Message);
		}

		return image;
	}

	/// <summary>
	/// Same as PreviewImageFromAsset except that the starting texture is 100 by 100, which
	/// LoadImage replaces with the decoded size.
	/// </summary>
	public static Texture2D SmallImageFromAsset(TextAsset asset)
	{
		if (asset == null)
		{
			return null;
		}

		XmlDocument xmldoc = new XmlDocument();
		Texture2D image = null;

		try
		{
			System.IO.StringReader stringReader = new System.IO.StringReader(asset.text);
			var xmlReader = System.Xml.XmlReader.Create(stringReader);
			xmldoc.Load(xmlReader);

			XmlElement xmlImage = (XmlElement)xmldoc.SelectSingleNode("/Robot/General/Image");
			if (xmlImage != null && xmlImage.InnerXml != null)
			{
				image = new Texture2D(100, 100, TextureFormat.RGB24, false);
				image.LoadImage(Convert.FromBase64String(xmlImage.InnerXml));
			}
		}
		catch (Exception ex)
		{
			Debug.Log("Failed to load from asset!");
			Debug.Log(ex.Message);
		}

		return image;
	}

	/// <summary>
	/// Returns the name attribute from a saved file's General element: null for a null or empty
	/// path, an empty string if the element or attribute is missing or the file cannot be parsed.
	/// </summary>
	public static string PreviewNameFromFile(string path)
	{
		if (path == null)
		{
			return null;
		}

		if (path.Length == 0)
		{
			return null;
		}

		XmlDocument xmldoc = new XmlDocument();
		xmldoc.XmlResolver = null;
		string name = string.Empty;

		try
		{
			xmldoc.Load(path);
			XmlElement xmlGeneral = (XmlElement)xmldoc.SelectSingleNode("/Robot/General");
			if (xmlGeneral != null)
			{
				name = xmlGeneral.Attributes["name"].Value;
			}
		}
		catch (Exception ex)
		{
			Debug.Log(ex.Message);
		}

		return name;
	}

	/// <summary>
	/// Same as PreviewNameFromFile but reads from an asset's text and logs an extra line on
	/// failure.
	/// </summary>
	public static string PreviewNameFromAsset(TextAsset asset)
	{
		if (asset == null)
		{
			return null;
		}

		XmlDocument xmldoc = new XmlDocument();
		string name = string.Empty;

		try
		{
			System.IO.StringReader stringReader = new System.IO.StringReader(asset.text);
			xmldoc.Load(System.Xml.XmlReader.Create(stringReader));

			XmlElement xmlGeneral = (XmlElement)xmldoc.SelectSingleNode("/Robot/General");
			if (xmlGeneral != null)
			{
				name = xmlGeneral.Attributes["name"].Value;
			}
		}
		catch (Exception ex)
		{
			Debug.Log("Failed to load from asset!");
			Debug.Log(ex.Message);
		}

		return name;
	}
	#endregion

	/****************************************************************
							SnapObject관련 함수
    ****************************************************************/


	/// <summary>
	/// 형제관계이면 0, a_trans가 b_trans의 부모이면 1 또는 2.. 의 형태 a_trans가 b_trans의 자식이면 -1 또는 -2.. 의 형태
	/// </summary>
	/// <param name="a_trans"></param>
	/// <param name="b_trans"></param>
	/// <returns></returns>
	public int CompareParent(Transform a_trans, Transform b_trans)
	{
		// The result is only -1, 0 or 1: depth starts at zero before each ++ or --, so the
		// distance between the two transforms is not counted.
		int depth = 0;

		if (a_trans == b_trans)
		{
			return 0;
		}

		// a_trans가 b_trans의 부모
		if (a_trans == b_trans.parent)
		{
			return ++depth;
		}

		// a_trans가 b_trans의 자식
		if (a_trans.parent == b_trans)
		{
			return --depth;
		}

		// a_trans가 b_trans의 자식
		Transform tempTrans = a_trans.parent;
		// Looks for b_trans among a_trans's ancestors, returning -1 when found; the climb stops at
		// this robot's transform, so ancestors above it are not searched.
		while (tempTrans != null && tempTrans != transform)
		{
			if (tempTrans == b_trans)
			{
				return --depth;
			}

			tempTrans = tempTrans.parent;
		}

        // a_trans가 b_trans의 부모
        tempTrans = b_trans.parent;
		depth = 0;
		// Then looks for a_trans among b_trans's ancestors, returning 1 when found; unrelated
		// transforms fall through to 0 like siblings.
		while (tempTrans != null && tempTrans != transform)
		{
			if (tempTrans == a_trans)
			{
				return ++depth;
			}

			tempTrans = tempTrans.parent;
		}

		// 형제관계 0
		return 0;
	}
}
