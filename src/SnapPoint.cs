/*
 * Pairs this snap point with another one through trigger contacts and derives the corrections that
 * would bring the pair together. OnTriggerStay records the touched SnapPoint in snapTo and links
 * it back when that point is not triggered, ignoring parts of the same assembly or of another
 * layer. OnTriggerExit, Awake and Update clear the link. The snap properties turn the two
 * transforms into an offset, a rotation axis and angle, and joint rounding, which SnapObject
 * reads. Through otherSnapPoint, snapToOpen and snapDepth can follow a chain of linked points.
 */
using UnityEngine;

[ExecuteInEditMode]

public class SnapPoint : MonoBehaviour
{
    public enum SnapType
    {
        Surface = 0,   //면 대 면으로 붙는 snap
        Axis = 1,      //축 정렬로 붙는 snap
        Match = 2      //면 대면으로 붙으나 회전을 하지 않고 붙인다.
    }

    //표면으로 붙일 때는 diameter, depth를 이용한다.
    public float diameter = 1.0f;
    /// <summary>
    /// Used as the length of the gizmo line along -up and as this point's share of snapDepth.
    /// </summary>
    public float depth = 1.0f;
    public SnapPoint otherSnapPoint;
    public SnapType snapType;
    /// <summary>
    /// The step, in degrees, to which rotation about forward is rounded; zero or less disables
    /// joint rounding.
    /// </summary>
    public float unitJointAngle;
    public bool sideInsert;
    public float width;
    public SnapPoint snapTo;

    /// <summary>
    /// The first child found with a BaseObject, looked up in Start; its focused flag marks a
    /// pending pairing.
    /// </summary>
    private BaseObject _baseObject;
    private bool _snapTrigger;

    void Awake()
    {
        ResetSnapTo();
    }

    void Start()
    {
        foreach (Transform childTrs in transform)
        {
            _baseObject = childTrs.GetComponent<BaseObject>();
            if (_baseObject != null)
                break;
        }
    }

    void Update()
    {
        // The link is dropped only when neither side is triggered.
        if (snapTo != null && !snapTo.snapTrigger && !snapTrigger)
        {
            ResetSnapTo();
        }
    }
    void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireSphere(transform.position, 0.1f);
        Gizmos.DrawLine(transform.position, transform.position + transform.up * -depth);
        if (sideInsert)
        {
            Gizmos.DrawLine(transform.position, transform.position + transform.right * -width);
        }
    }
    void OnTriggerStay(Collider other)
    {
        SnapObject so = other.GetComponent<SnapObject>();
        SnapObject thisSnapObject = GetComponent<SnapObject>();
        if (so != null)
        {
            // Both colliders resolve to the same top node under the GUI's base transform, meaning
            // they belong to one assembly.
            if (SnapObject.GetFinalParent(so, ((SingletonBase < GUIMainBase >.Instance as GUIMain2013)._BaseTransform)) == SnapObject.GetFinalParent(thisSnapObject, ((SingletonBase < GUIMainBase >.Instance as GUIMain2013)._BaseTransform)))
            {
                return;
            }
            if (so.gameObject.layer != gameObject.layer)
            {
                return;
            }
        }
        // This is overwritten even when the other collider has no SnapPoint, which then clears the
        // link.
        snapTo = other.GetComponent<SnapPoint>();
        if (snapTo != null)
        {
            if (!snapTo.snapTrigger)
            {
                snapTo.snapTo = this;

                if (_baseObject != null)
                    _baseObject.focused = true;
                if (otherSnapPoint != null)
                {
                    if (otherSnapPoint._baseObject != null)
                    {
                        otherSnapPoint._baseObject.focused = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clears both sides of the link and removes the focus from both ends.
    /// </summary>
    void OnTriggerExit()
    {
        if (snapTo != null)
            snapTo.snapTo = null;
        snapTo = null;
        if (_baseObject != null)
            _baseObject.focused = false;
        if (otherSnapPoint != null)
        {
            if (otherSnapPoint._baseObject != null)
            {
                otherSnapPoint._baseObject.focused = false;
            }
        }
    }


    private void ResetSnapTo()
    {

        if (snapTo != null)
        {
            // The partner's link is cleared only if it still points here, so a link the partner
            // has made to another point is kept.
            if (snapTo.snapTo == this)
            {
                snapTo.snapTo = null;
            }
        }
        snapTo = null;
    }

    /// <summary>
    /// Returns true only while linked to a partner that is not triggered and whose up vector passes
    /// the facing test below.
    /// </summary>
    public bool IsNeedSnap()
    {
        if (snapTo == null)
            return false;
        //이미 붙어있으면 무시
        if (snapTo.snapTrigger)
        {
            return false;
        }

        // Ups must point roughly apart: a dot product above 0.2 (under about 78.5 degrees apart)
        // blocks the snap.
        if (Vector3.Dot(transform.up, snapTo.transform.up) > 0.2f)  //최소 78.5도 이상은 되어야 붙일 수 있다.
        {
            return false;
        }
        return true;
    }


    public bool snapTrigger
    {
        set
        {
            _snapTrigger = value;
            // Clearing the flag re-links the partner to this point and removes the focus.
            if (!_snapTrigger)
            {
                if (snapTo != null)
                    snapTo.snapTo = this;
                if (_baseObject != null)
                    _baseObject.focused = false;
                if (otherSnapPoint != null)
                {
                    if (otherSnapPoint._baseObject != null)
                    {
                        otherSnapPoint._baseObject.focused = false;
                    }
                }
            }
            // The collider becomes a trigger exactly when the flag is set, which lets
            // OnTriggerStay and OnTriggerExit fire for it.
            if (this.collider != null)
                this.collider.isTrigger = value;
        }
        get
        {
            return _snapTrigger;
        }
    }

    //현재 transform 기준 snapTo의 위치
    public Vector3 snapOffsetPosition
    {
        get
        {
            Vector3 offset = Vector3.zero;


            if (snapTo != null)
            {
                //기본 snap
                //기본 snap일 경우는 현재 snap에서의 forward, right 방향의 차이는 무시한다.
                offset = snapTo.transform.position - transform.position;

                //축이 붙는 snap이면 정확한 축 offset을 계산해 줘야 한다.
                if (snapType == SnapType.Axis || snapTo.snapType == SnapType.Axis)
                {
                    // For an Axis snap, the component along the partner's up is dropped. For
                    // example, with the partner's forward on z and right on x, an offset of
                    // (1,2,3) becomes (1,0,3).
                    Vector3 offsetFW = Vector3.Project(offset, snapTo.transform.forward);
                    Vector3 offsetRT = Vector3.Project(offset, snapTo.transform.right);
                    offset = offsetFW + offsetRT;
                }
            }
            return offset;
        }
    }
    public Vector3 snapRotationAxis
    {
        get
        {
            Vector3 axis = Vector3.zero;
            // Match keeps both ups pointing the same way, while other types turn them to face each
            // other. A zero cross product normalizes to zero, so SnapMove then skips the rotation.
            if (snapType == SnapType.Match)
            {
                axis = Vector3.Cross(transform.up, snapTo.transform.up);
            }
            else
            {
                axis = Vector3.Cross(transform.up, -snapTo.transform.up);
            }
            axis.Normalize();
            return axis;
        }
    }
    public float snapRotationAngle
    {
        get
        {
            float angle = 0.0f;
            if (snapType == SnapType.Match)
            {
                angle = Vector3.Angle(transform.up, snapTo.transform.up);
            }
            else
            {
                // For example, a Surface point whose up equals its partner's up gets 180 degrees.
                angle = Vector3.Angle(transform.up, -snapTo.transform.up);
            }

            return angle;
        }
    }

    public float snapJointAngle
    {
        get
        {
            float angle = 0.0f;
            if (snapTo != null && unitJointAngle > 0.0f)
            {
                float jointAngle = 0;
                // An Axis point follows the chain of snapTo and otherSnapPoint links until it
                // finds a point with an equal step. A Surface point needs its direct partner to
                // have an equal step. A Match point gets no rounding.
                if (snapType == SnapType.Axis)
                {
                    SnapPoint snapPt = this;
                    while (true)
                    {
                        snapPt = snapPt.snapTo;
                        if (snapPt == null)
                            break;
                        if (snapPt.unitJointAngle == unitJointAngle)
                        {
                            jointAngle = unitJointAngle;
                            break;
                        }
                        snapPt = snapPt.otherSnapPoint;
                        if (snapPt == null)
                            break;
                        if (snapPt.unitJointAngle == unitJointAngle)
                        {
                            jointAngle = unitJointAngle;
                            break;
                        }
                    }

                }
                else if (snapType == SnapType.Surface)
                {
                    if (snapTo.unitJointAngle == unitJointAngle)
                    {
                        jointAngle = unitJointAngle;
                    }
                }

                if (jointAngle > 0)
                {
                    angle = Vector3.Angle(snapTo.transform.forward, transform.forward);
                    // Vector3.Angle returns 0 to 180 degrees. With a step of 22.5, an angle of 70
                    // gives a remainder of 2.5, which is kept, while 85 gives 17.5, which is at or
                    // above the 11.25 half step and so becomes -5.
                    float angleRemain = angle % jointAngle;
                    float angleHalf = jointAngle / 2.0f;
                    if (angleRemain >= angleHalf)
                    { //예를 들어 22.5도의 jointangle에서 75도 일 경우 90도에서 75도를 뺀 가장 가까운 각도로 돌린다.
                        angle = -(jointAngle - angleRemain);
                    }
                    else if (angleRemain >= 0)
                    { //예를 들어 22.5도의 jointangle에서 20도 일 경우 가장 가까운 각도로 20을 사용
                        angle = angleRemain;
                    }
                    else if (angleRemain < 0)
                    { //예를 들어 22.5도의 jointangle에서 -15도 일 경우 가장 가까운 각도로 15을 사용
                        angle = -angleRemain;
                    }
                    else
                    {//예를 들어 22.5도의 jointangle에서 -75도 일 경우 가장 가까운 각도로 -45을 사용
                        angle = jointAngle - angleRemain;
                    }
                }
            }
            return angle;
        }
    }
    public Vector3 snapJointAxis
    {
        get
        {
            Vector3 axis = Vector3.zero;
            if (snapTo != null && unitJointAngle > 0.0f)
            {
                // The axis lies perpendicular to both forward vectors. It is zero when the point
                // has no partner or no step.
                axis = Vector3.Cross(transform.forward, snapTo.transform.forward);
                if (axis == Vector3.zero)
                {
                    //forward가 일치할 경우 up 축을 회전 측으로 한다.
                    axis = transform.up;
                }
                else
                {
                    axis.Normalize();
                }
            }
            return axis;
        }
    }
    //snap되면서 지나가는 구멍이냐?
    public bool snapToOpen
    {
        get
        {
            bool open = false;
            if (otherSnapPoint != null)
            {
                // A through point counts as open unless its far end needs a snap, in which case
                // the answer comes recursively from that far end's partner. A point with no
                // otherSnapPoint is closed.
                open = true;
                if (otherSnapPoint.IsNeedSnap())
                {
                    open = otherSnapPoint.snapTo.snapToOpen;
                }
            }
            return open;
        }
    }
    //snap 순환을 돌면서 snap된 object를 돌면서 깊이를 계산한다.
    public float snapDepth
    {
        get
        {
            float depth = Mathf.Abs(this.depth);

            if (otherSnapPoint != null)
            {
                if (otherSnapPoint.IsNeedSnap())
                {
                    // Adds the chained depth. For example, a depth of 1 linked through to a
                    // partner chain totalling 0.5 gives 1.5.
                    depth += otherSnapPoint.snapTo.snapDepth;
                }
            }
            return depth;
        }
    }
    /// <summary>
    /// Returns null before Start has run or when no child has a BaseObject.
    /// </summary>
    public BaseObject childBaseObject
    {
        get
        {
            return _baseObject;
        }
    }

}
