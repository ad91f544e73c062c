/*
 * Mirrors the transform hierarchy as a tree of snap-capable parts and moves whole assemblies so
 * that their snap points meet. Refresh links each node to its parent node, its child nodes and any
 * SnapPoint on the same object, recursing downward. FindSnap, GetFinalParent and trigger
 * propagation all rely on those links. SnapMove uses FindSnap to collect the two pending snap
 * points with the smallest offsets, then translates and rotates every assembly root onto the
 * closest one, followed by a joint-alignment rotation. The SnapMove2 overloads leave the part in
 * place and instead return a new GameObject posed where the root would end up.
 */
using UnityEngine;
using System.Collections;

public class SnapObject : MonoBehaviour
{
    bool _snapTrigger;
    SnapObject _parent;
    /// <summary>
    /// Holds only direct transform children that carry a SnapObject; it is rebuilt on every
    /// Refresh.
    /// </summary>
    ArrayList _snapObjects;
    SnapPoint _snapPoint;

    void Awake()
    {
        _snapObjects = new ArrayList();
    }

    void Start()
    {
        Refresh();
    }

    void Update()
    {
    }

    //연결된 물건들을 다시 찾는다.
    public void Refresh()
    {
        if (transform.parent != null)
        {
            // GetComponent yields null when the transform parent has no SnapObject, which makes
            // this node a root.
            _parent = transform.parent.GetComponent<SnapObject>();
        }
        else
        {
            _parent = null;
        }
        // Recreates the list if Refresh is reached before Awake has created it.
        if (_snapObjects == null)
            _snapObjects = new ArrayList();
        _snapObjects.Clear();

        // Only direct children are scanned; deeper nodes are linked when each child's own Refresh
        // runs below.
        foreach (Transform childTrs in transform)
        {
            SnapObject snapObject = childTrs.GetComponent<SnapObject>();

            if (snapObject != null)
            {
                _snapObjects.Add(snapObject);
                snapObject._parent = this;
            }
        }

        _snapPoint = GetComponent<SnapPoint>();

        foreach (SnapObject snapObject in _snapObjects)
        {
            snapObject.Refresh();
        }
    }

    /// <summary>
    /// Only unlinks, and removes no GameObject. For every snap point in the subtree, the partner's
    /// back-link is cleared.
    /// </summary>
    public void Destroy()
    {
        foreach (SnapObject snapObject in _snapObjects)
        {
            snapObject.Destroy();
        }
        if (_snapPoint != null && _snapPoint.snapTo != null)
        {
            _snapPoint.snapTo.snapTo = null;
        }
    }

    //snapObject를 이동시키면서 부딪히는 다른 객체에 맞춰서 위치를 조정한다.
    public static bool SnapMove(SnapObject[] soArray)
    {
        return SnapMove(soArray, null);
    }
    public static bool SnapMove(SnapObject[] soArray , Transform a_base)
    {
        // An empty array moves nothing and reports false.
        if (soArray.Length == 0)
            return false;
 
        SnapPoint snapPt1 = null;
        SnapPoint snapPt2 = null;
        ArrayList roots = new ArrayList();

        foreach (SnapObject so in soArray)
        {
            Debug.Log("Final Parent : " + GetFinalParent(so, a_base));
            // Each part searches from its top-most parent (stopping below a_base) so every snap
            // point in the moved group is considered; the two closest needing a snap are kept.
            // Parts of one assembly share that parent, which is searched and moved once.
            if (roots.Contains(GetFinalParent(so, a_base)))
                continue;
            roots.Add(GetFinalParent(so, a_base));
            // The ref arguments carry the running best pair across all roots, so the closest
            // points of the whole group win.
            GetFinalParent(so, a_base).FindSnap(ref snapPt1, ref snapPt2);
        }
        if (snapPt1 != null)
        {
            Vector3 offset = snapPt1.snapOffsetPosition;
            Vector3 axis = snapPt1.snapRotationAxis;
            float angle = snapPt1.snapRotationAngle;

            foreach (SnapObject so in roots)
            {
                // Every root is moved by the same offset and rotation, so the moved parts keep
                // their placement relative to each other.
                GetFinalParent(so, a_base).transform.Translate(offset, Space.World);

                if (axis != Vector3.zero)
                {
                    // The pivot is snapPt1's position after the translation, so the rotation turns
                    // the parts without undoing the move.
                    GetFinalParent(so, a_base).transform.RotateAround(snapPt1.transform.position, axis, angle);
                }
            }
            Vector3 axisOut = Vector3.zero;
            float angleOut = 0;
            if (snapPt2 == null)
            {
                axisOut = snapPt1.snapJointAxis;
                angleOut = snapPt1.snapJointAngle;

            }
            else
            {
                Vector3 axis1, axis2 = Vector3.zero;
                // axis1 points from the first point to the second; axis2 points from the first
                // point to the second point's partner. For example, if the second point is 1 along
                // x and its partner a further 1 along z, the angle is 45 degrees.
                axis1 = snapPt2.transform.position - snapPt1.transform.position;
                Vector3 offsetPos2 = snapPt2.snapOffsetPosition;
                // If the second point is within 0.1 units of its partner, only joint rounding is
                // applied.
                if (offsetPos2.magnitude > 0.1f)
                {
                    axis2 = axis1 + offsetPos2;
                    axis1.Normalize();
                    axis2.Normalize();
                    axisOut = Vector3.Cross(axis1, axis2);
                    angleOut = Vector3.Angle(axis1, axis2);
                }
                else
                {
                    axisOut = snapPt1.snapJointAxis;
                    angleOut = snapPt1.snapJointAngle;
                }

            }
            foreach (SnapObject so in roots)
            {
                GetFinalParent(so, a_base).transform.RotateAround(snapPt1.transform.position, axisOut, angleOut);
            }
            // Returns true whenever any point needed a snap, even if the resulting move is zero.
            return true;
        }
        return false;
    }

    //두개의 snap point를 중심으로 snap단위로 이동시킨 객체를 만든다.
    public static GameObject SnapMove2(SnapPoint snapPoint1, SnapPoint snapPoint2)
    {
        return SnapMove2(snapPoint1, snapPoint2, (Transform)null);
    }
    public static GameObject SnapMove2(SnapPoint snapPoint1, SnapPoint snapPoint2, Transform a_base)
    {
        if (snapPoint1 == null || snapPoint2 == null)
            return null;

        Vector3 moveVector = snapPoint2.transform.position - snapPoint1.transform.position;
        // The up vectors are made to face each other, because snapPoint2's up is negated.
        Vector3 axis = Vector3.Cross(snapPoint1.transform.up, -snapPoint2.transform.up);
        float angle = Vector3.Angle(snapPoint1.transform.up, -snapPoint2.transform.up);
        // Parallel ups give a zero cross product, so snapPoint1's right axis is used instead; the
        // angle is then 0 or 180 degrees.
        if (axis == Vector3.zero)
        {
            axis = snapPoint1.transform.right;
        }
        else
        {
            axis.Normalize();
        }
        SnapObject finalParent = GetFinalParent(snapPoint1.GetComponent<SnapObject>(), a_base);
        // The real root is left untouched. The caller receives and owns a new object that copies
        // the root's pose and parent.
        GameObject newObj = new GameObject();
        newObj.transform.position = finalParent.transform.position;
        newObj.transform.rotation = finalParent.transform.rotation;
        newObj.transform.parent = finalParent.transform.parent;

        // As a child of newObj, fakeObj is carried along by the Translate, so its position
        // supplies the moved pivot for the rotation.
        GameObject fakeObj = new GameObject();
        fakeObj.transform.position = snapPoint1.transform.position;
        fakeObj.transform.parent = newObj.transform;

		newObj.transform.Translate(moveVector, Space.World);
		newObj.transform.RotateAround(fakeObj.transform.position, axis, angle);
        // The destruction is deferred by Unity, and the pivot position has already been read by
        // this point.
        GameObject.Destroy(fakeObj);
        return newObj;
    }

    //세개의 포인트를 가지고 이동 및 회전을 시켜 주는 것
    public static GameObject SnapMove2(SnapPoint snapPoint1, SnapPoint snapPoint3, SnapPoint snapPoint4)
    {
        return SnapMove2(snapPoint1, snapPoint3, snapPoint4, null);
    }
    public static GameObject SnapMove2(SnapPoint snapPoint1, SnapPoint snapPoint3, SnapPoint snapPoint4, Transform a_base)
    {
        if (snapPoint3 == null || snapPoint4 == null)
            return null;
        Vector3 axis1 = snapPoint3.transform.position - snapPoint1.transform.position;
        Vector3 axis2 = snapPoint4.transform.position - snapPoint1.transform.position;
        // For example, distances of 2.0 and 2.1 pass this check, while 2.0 and 2.2 cancel the
        // move.
        if (Mathf.Abs(axis1.magnitude - axis2.magnitude) > 0.14f) //서로 길이가 snap의 12도, 10도만큼 차이가 나면 취소
            return null;
        axis1.Normalize();
        axis2.Normalize();
        float angle = Vector3.Angle(axis1, axis2);
        // Rotating about this axis through snapPoint1 by the angle swings the direction toward
        // snapPoint3 onto the direction toward snapPoint4; no translation is applied.
        Vector3 axis3 = Vector3.Cross(axis1, axis2);
        Vector3 pivot = snapPoint1.transform.position;

        SnapObject finalParent = GetFinalParent(snapPoint1.GetComponent<SnapObject>() , a_base);
        GameObject newObj = new GameObject();
        newObj.transform.position = finalParent.transform.position;
        newObj.transform.rotation = finalParent.transform.rotation;
        newObj.transform.parent = finalParent.transform.parent;
        // RotateAround는 원복의 중심점 위치 및 축 벡터는 실제 글로벌 좌표 정보임.
        // http://docs.unity3d.com/ScriptReference/Transform.RotateAround.html


        newObj.transform.RotateAround(pivot, axis3, angle);
        return newObj;
    }

    //이동 및 회전 시키면서 다른 object와 snap point 가 만나는지 확인 
    public void FindSnap(ref SnapPoint snapPt1, ref SnapPoint snapPt2)
    {
        // Searches depth-first, children before this node's own point. snapPt1 keeps the smallest
        // pending offset and snapPt2 the next smallest. For example, offsets of 0.3, then 0.2,
        // then 0.1 end with snapPt1 at 0.1 and snapPt2 at 0.2.
        foreach (SnapObject snapObject in _snapObjects)
        {
            snapObject.FindSnap(ref snapPt1, ref snapPt2);
        }
        if (_snapPoint != null)
        {
            if (_snapPoint.IsNeedSnap())
            {
                if (snapPt1 == null)
                {
                    snapPt1 = _snapPoint;
                }
                else if (snapPt1.snapOffsetPosition.magnitude > _snapPoint.snapOffsetPosition.magnitude)
                {
                    // The old best becomes second, and the previous second is dropped.
                    snapPt2 = snapPt1;
                    snapPt1 = _snapPoint;
                }
                else if (snapPt2 == null)
                {
                    snapPt2 = _snapPoint;
                }
                else if (snapPt2.snapOffsetPosition.magnitude > _snapPoint.snapOffsetPosition.magnitude)
                {
                    snapPt2 = _snapPoint;
                }
            }
        }
    }
    public static SnapObject GetFinalParent(SnapObject parent)
    {
        if (parent._parent == null)
        {
            return parent;
        }
        return GetFinalParent(parent._parent);
    }
    /// <summary>
    /// Stops at the node whose parent is a_base, so a_base itself is never returned. With a null
    /// a_base, this walks to the top like the one-argument overload.
    /// </summary>
    public static SnapObject GetFinalParent(SnapObject parent, Transform a_base)
    {
        if (parent._parent == null || parent._parent.transform == a_base)
        {
            return parent;
        }
        return GetFinalParent(parent._parent, a_base);
    }
    private void SetChildSnapTrigger(bool trigger)
    {
        _snapTrigger = trigger;
        foreach (SnapObject snapObject in _snapObjects)
        {
            snapObject.SetChildSnapTrigger(trigger);
        }
        if (_snapPoint != null)
        {
            _snapPoint.snapTrigger = trigger;
        }
    }
    /// <summary>
    /// Propagates from the top node below a_base, so every point in that assembly receives the
    /// flag.
    /// </summary>
    public void SetSnapTrigger(bool _trigger, Transform a_base)
    {
        SnapObject parent = GetFinalParent(this, a_base);
        parent.SetChildSnapTrigger(_trigger);
    }
    /// <summary>
    /// The setter propagates from the unbounded top node; the getter returns only this node's own
    /// flag.
    /// </summary>
    public bool snapTrigger
    {
        set
        {
            SnapObject parent = GetFinalParent(this);
            parent.SetChildSnapTrigger(value);
        }
        get
        {
            return _snapTrigger;
        }
    }
    /// <summary>
    /// A point with no otherSnapPoint is returned as is. A through point is returned only while it
    /// is linked, and if it is unlinked the children are not searched. Otherwise the first child
    /// match found depth-first is returned.
    /// </summary>
    public SnapPoint AttachSnapPoint
    {
        get
        {
            if (_snapPoint != null)
            {
                if (_snapPoint.otherSnapPoint != null)
                {
                    if (_snapPoint.snapTo != null)
                    {
                        return _snapPoint;
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return _snapPoint;
                }
            }

            foreach (SnapObject snapObj in _snapObjects)
            {
                SnapPoint snapPoint = snapObj.AttachSnapPoint;
                if (snapPoint != null)
                    return snapPoint;
            }
            return null;
        }
    }

}
