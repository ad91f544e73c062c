/*
 * Moves and rotates a group of selected BaseObject instances through nine GizmoAxis handles.
 * AddObject and ClearObject maintain the selection, the mode, coordinate and visible setters
 * choose which handles are active and how the gizmo is oriented, and Refresh places the gizmo on
 * the selection. Setting mouseDrag to true records the mouse and pushes an undo snapshot.
 * MouseDragMove, called while dragging, projects the mouse motion onto the selected handle's axes
 * and applies it to every selected object. Undo pops that snapshot back, and Update scales the
 * gizmo with camera distance.
 */
using UnityEngine;
using System.Collections;

public class GizmoController : MonoBehaviour
{

    /// <summary>
    /// Root of the visible handles. Update and the mode setter treat its activeInHierarchy as the
    /// gizmo's shown state.
    /// </summary>
    public GameObject pivot;

    public GizmoAxis x_Translate;
    public GizmoAxis y_Translate;
    public GizmoAxis z_Translate;
    public GizmoAxis x_Rotate;
    public GizmoAxis y_Rotate;
    public GizmoAxis z_Rotate;
    public GizmoAxis xy_Translate;
    public GizmoAxis yz_Translate;
    public GizmoAxis zx_Translate;

    /// <summary>
    /// Gives the centre and up direction for Pivot mode. Refresh aligns the gizmo to it, and
    /// Pivot-mode drags and SlideMove rotate around its position.
    /// </summary>
    public GameObject pivotObject;


    public enum Coordinate
    {
        Global,
        Local
    }

    /// <summary>
    /// Translate shows the six translate handles and Rotate the three rings around the gizmo
    /// position. Pivot shows only the y ring and rotates around pivotObject instead.
    /// </summary>
    public enum Mode
    {
        Translate,
        Rotate,
        Pivot
    }



    /// <summary>
    /// Changed only through mouseDrag, whose setter takes the start snapshot.
    /// </summary>
    private bool _mouseDrag = false;
    private Vector2 _dragStartPos;
    /// <summary>
    /// Screen position from the previous MouseDragMove call, so each call applies only the motion
    /// made since then.
    /// </summary>
    private Vector2 _dragPrevPos;
    /// <summary>
    /// Last value given to SlideMove, so each call rotates only by the change; AddObject resets it
    /// to 0.
    /// </summary>
    private float _prevAngle;

    /// <summary>
    /// Camera distance at which the gizmo has unit scale: at distance 600 with the default 300, the
    /// scale is 2.
    /// </summary>
    public float ratioViewSize = 300f;
    public float unitLength = 10f;
    public float unitAngle = 5f;
   

    
    private bool _visible = true;
    private Coordinate _coordinate = Coordinate.Local;
    private Mode _mode = Mode.Rotate;

    // Movable object history
    System.Collections.ArrayList _movableObjects = new System.Collections.ArrayList();
    /// <summary>
    /// Each snapshot holds one rotation and one position per selected object, so Undo depends on
    /// the selection being the same as when the snapshot was pushed. AddObject and ClearObject
    /// clear it whenever the selection changes.
    /// </summary>
    System.Collections.Stack _movableObjectsHistory = new System.Collections.Stack();
    
    // 실행
    void Awake()
    {

    }

    // 시작
    void Start()
    {
        // Starts with an empty selection and hidden, since ClearObject sets visible to false,
        // which deactivates every handle.
        ClearObject();
    }

    // 갱신
    void Update()
    {
        // Runs only while shown, rescaling by distance so the handles keep about the same screen
        // size as the camera moves.
        if( pivot.activeInHierarchy )
        {
            float distance = Mathf.Abs(Vector3.Distance((GUIMainBase.Instance as GUIMain2013)._3Dcamera.transform.position, transform.position));
            transform.localScale = new Vector3(1f, 1f, 1f) * (distance / ratioViewSize);
        }
    }

    /// <summary>
    /// Restores the latest snapshot, writes each object back with SaveTransform, then moves the
    /// gizmo with Refresh. With objects A and B, the stack holds B.rot, B.pos, A.rot, A.pos from
    /// the bottom up, and this loop pops A.pos, A.rot, B.pos, B.rot.
    /// </summary>
    public void Undo()
    {
        if( _movableObjectsHistory.Count > 0 )
        {
            for (int i = 0; i < _movableObjects.Count; i++)
            {
                BaseObject bo = (BaseObject)_movableObjects[i];

                bo.transform.position = (Vector3)_movableObjectsHistory.Pop();
                bo.transform.rotation = (Quaternion)_movableObjectsHistory.Pop();

                bo.SaveTransform();
            }

            Refresh();
        }
    }

    /// <summary>
    /// Called before each change Undo can reverse: drag start, ResetRotation and RotateOffset.
    /// SlideMove does not push a snapshot.
    /// </summary>
    private void PushStack()
    {
        // Reverse order, with rotation pushed under position, so Undo's forward loop pops each
        // object's position and then its rotation.
        for (int i = _movableObjects.Count - 1; i >= 0; i--)
        {
            BaseObject bo = (BaseObject)_movableObjects[i];

            _movableObjectsHistory.Push(bo.transform.rotation);
            _movableObjectsHistory.Push(bo.transform.position);
        }
    }


    // 마우스 드래그에 의한 기즈모 이동
    public void MouseDragMove()
    {
        Vector2 pos = Input.mousePosition;

        // 이전 위치와 현재 위치를 3d 좌표계로 변환
        Vector3 distance = Root3D.Instance.camera3D.transform.position - transform.position;
        // Both screen points become world points at the camera-to-gizmo distance, so the mouse
        // motion is measured in world units near the gizmo.
        Vector3 worldPrevPos = Root3D.Instance.camera3D.ScreenToWorldPoint(new Vector3(_dragPrevPos.x, _dragPrevPos.y, distance.magnitude));
        Vector3 worldPos = Root3D.Instance.camera3D.ScreenToWorldPoint(new Vector3(pos.x, pos.y, distance.magnitude));

        // Stay zero unless a selected handle sets them. axis2 is set only for the plane handles.
        Vector3 axis1 = Vector3.zero;
        Vector3 axis2 = Vector3.zero;

        // The checks run in a fixed order, so if several handles were selected the first one wins,
        // as in selectedGizmoAxis.
        switch (_mode)
        {
            // Translate 모드
            case Mode.Translate:
                if (x_Translate.selected)
                {
                    axis1 = transform.right;
                }
                else if (y_Translate.selected)
                {
                    axis1 = transform.up;
                }
                else if (z_Translate.selected)
                {
                    axis1 = transform.forward;
                }
                else if (xy_Translate.selected)
                {
                    // Plane handles use two axes, and their projected motions are summed below.
                    axis1 = transform.right;
                    axis2 = transform.up;
                }
                else if (yz_Translate.selected)
                {
                    axis1 = transform.up;
                    axis2 = transform.forward;
                }
                else if (zx_Translate.selected)
                {
                    axis1 = transform.forward;
                    axis2 = transform.right;
                }
                break;

            // Rotate mode
            case Mode.Rotate:
                if (x_Rotate.selected)
                {
                    axis1 = transform.right;
                }
                else if (y_Rotate.selected)
                {
                    axis1 = transform.up;
                }
                else if (z_Rotate.selected)
                {
                    axis1 = transform.forward;
                }
                break;

            // Pivot mode uses only the y ring.
            case Mode.Pivot:
                if (y_Rotate.selected)
                {
                    axis1 = transform.up;
                }
                break;

        } // switch( _mode )



        // Keeps only the motion along the axis. With axis1 = (1,0,0), prev (0,0,0) and current
        // (2,1,0), delta is (2,0,0). For the xy plane with axis2 = (0,1,0), (0,1,0) is added,
        // giving (2,1,0), while motion off the plane is dropped.
        Vector3 prevProj = Vector3.Project(worldPrevPos, axis1);
        Vector3 curProj = Vector3.Project(worldPos, axis1);
        Vector3 delta = curProj - prevProj;

        if (axis2 != Vector3.zero)
        {
            prevProj = Vector3.Project(worldPrevPos, axis2);
            curProj = Vector3.Project(worldPos, axis2);
            delta += (curProj - prevProj);
        }

        // 이동 처리
        switch (_mode)
        {
            case Mode.Translate:
                // The gizmo moves with the objects, so it stays on the selection without a
                // Refresh.
                transform.position += delta;

                // 마우스 드래그로 인한 이동
                foreach (BaseObject bo in _movableObjects)
                {
                    bo.transform.position += delta;
                }
                break;

            case Mode.Rotate:
                // Three degrees per world unit dragged, with the sign set by whether the motion
                // runs with or against the axis. A 2-unit drag toward -right on the x ring gives
                // -6 degrees. Only the objects turn; the gizmo keeps its orientation.
                float angle = delta.magnitude * 3.0f;
                if (Vector3.Dot(delta, axis1) < 0)
                {
                    angle *= -1f;
                }

                foreach (BaseObject bo in _movableObjects)
                {
                    bo.transform.RotateAround(transform.position, axis1, angle);
                }
                break;

            case Mode.Pivot:
                // Same rule as Rotate mode, but centred on pivotObject instead of the gizmo.
                angle = delta.magnitude * 3.0f;
                if (Vector3.Dot(delta, axis1) < 0)
                {
                    angle *= -1f;
                }

                foreach (BaseObject bo in _movableObjects)
                {
                    bo.transform.RotateAround(pivotObject.transform.position, axis1, angle);
                }
                break;
        }


        _dragPrevPos = pos;
    }


    /// <summary>
    /// Rotates the selection about the gizmo's up axis, around pivotObject, by previous minus new
    /// slider angle. It returns false when the value is unchanged. Going from 0 to 30 turns the
    /// objects by -30 degrees.
    /// </summary>
    public bool SlideMove(float a_angle)
    {
        if( _prevAngle == a_angle )
        {
            return false;
        }

        Vector3 axis = transform.up;
        float angle = _prevAngle - a_angle;

        _prevAngle = a_angle;

        foreach( BaseObject bo in _movableObjects )
        {
            bo.transform.RotateAround(pivotObject.transform.position, axis, angle);
        }

        return true;

    }


    // 회전 초기화
    public void ResetRotation()
    {
        // Each object gets world rotation identity, and the resulting local rotation is copied
        // into its rotation member. The gizmo's own rotation is not touched.
        PushStack();

        foreach (BaseObject bo in _movableObjects)
        {
            bo.transform.rotation = Quaternion.identity;

            bo.rotation = bo.transform.localRotation;
        }
    }


    // 축 방향으로 회전
    public void RotateOffset(Vector3 axis, float angle)
    {
        // Turns every object by angle degrees about axis through the gizmo position, after pushing
        // a snapshot, and stores each new local rotation in the object's rotation member.
        PushStack();

        foreach (BaseObject bo in _movableObjects)
        {
            bo.transform.RotateAround(transform.position, axis, angle);
            bo.rotation = bo.transform.localRotation;
        }
    }


    /// <summary>
    /// Returns the first selected handle among those the current mode uses, or null. A handle that
    /// is selected but belongs to another mode is not returned.
    /// </summary>
    public GizmoAxis selectedGizmoAxis
    {
        get
        {
            GizmoAxis axis = null;

            switch( _mode )
            {
                case Mode.Translate:
                    if( x_Translate.selected )
                    {
                        axis = x_Translate;
                    }
                    else if( y_Translate.selected )
                    {
                        axis = y_Translate;
                    }
                    else if( z_Translate.selected )
                    {
                        axis = z_Translate;
                    }
                    else if( xy_Translate.selected )
                    {
                        axis = xy_Translate;
                    }
                    else if( yz_Translate.selected )
                    {
                        axis = yz_Translate;
                    }
                    else if( zx_Translate.selected )
                    {
                        axis = zx_Translate;
                    }
                    break;

                case Mode.Rotate:
                    if (x_Rotate.selected)
                    {
                        axis = x_Rotate;
                    }
                    else if (y_Rotate.selected)
                    {
                        axis = y_Rotate;
                    }
                    else if (z_Rotate.selected)
                    {
                        axis = z_Rotate;
                    }
                    break;

                case Mode.Pivot:
                    if (y_Rotate.selected)
                    {
                        axis = y_Rotate;
                    }
                    break;
            }

            return axis;
        }

        // Selection is exclusive. An x, y or z handle selects both its translate handle and its
        // rotate ring, so the axis stays chosen across mode changes, while a plane handle clears
        // all rings. A value matching none of the nine handles changes nothing.
        set
        {
            // -- 선택 해제
            if (value == null)
            {
                x_Translate.selected = false;
                y_Translate.selected = false;
                z_Translate.selected = false;
                xy_Translate.selected = false;
                yz_Translate.selected = false;
                zx_Translate.selected = false;

                x_Rotate.selected = false;
                y_Rotate.selected = false;
                z_Rotate.selected = false;

                return;
            }

            // -- 기즈모를 선택
            if ((x_Translate == value) ||
                (x_Rotate == value))
            {
                x_Translate.selected = true;
                y_Translate.selected = false;
                z_Translate.selected = false;
                xy_Translate.selected = false;
                yz_Translate.selected = false;
                zx_Translate.selected = false;

                x_Rotate.selected = true;
                y_Rotate.selected = false;
                z_Rotate.selected = false;
            }
            else if ((y_Translate == value) ||
                     (y_Rotate == value))
            {
                x_Translate.selected = false;
                y_Translate.selected = true;
                z_Translate.selected = false;
                xy_Translate.selected = false;
                yz_Translate.selected = false;
                zx_Translate.selected = false;

                x_Rotate.selected = false;
                y_Rotate.selected = true;
                z_Rotate.selected = false;
            }
            else if ((z_Translate == value) ||
                     (z_Rotate == value))
            {
                x_Translate.selected = false;
                y_Translate.selected = false;
                z_Translate.selected = true;
                xy_Translate.selected = false;
                yz_Translate.selected = false;
                zx_Translate.selected = false;

                x_Rotate.selected = false;
                y_Rotate.selected = false;
                z_Rotate.selected = true;
            }
            else if (xy_Translate == value)
            {
                x_Translate.selected = false;
                y_Translate.selected = false;
                z_Translate.selected = false;
                xy_Translate.selected = true;
                yz_Translate.selected = false;
                zx_Translate.selected = false;

                x_Rotate.selected = false;
                y_Rotate.selected = false;
                z_Rotate.selected = false;
            }
            else if (yz_Translate == value)
            {
                x_Translate.selected = false;
                y_Translate.selected = false;
                z_Translate.selected = false;
                xy_Translate.selected = false;
                yz_Translate.selected = true;
                zx_Translate.selected = false;

                x_Rotate.selected = false;
                y_Rotate.selected = false;
                z_Rotate.selected = false;
            }
            else if (zx_Translate == value)
            {
                x_Translate.selected = false;
                y_Translate.selected = false;
                z_Translate.selected = false;
                xy_Translate.selected = false;
                yz_Translate.selected = false;
                zx_Translate.selected = true;

                x_Rotate.selected = false;
                y_Rotate.selected = false;
                z_Rotate.selected = false;
            }
        }
    }



    /// <summary>
    /// Only a change to true acts: it records the start and previous mouse positions and pushes one
    /// snapshot, so assigning true again during a drag adds nothing. Setting false only clears the
    /// flag.
    /// </summary>
    public bool mouseDrag
    {
        get { return _mouseDrag; }
        set
        {
            if (_mouseDrag == value) return;

            _mouseDrag = value;

            if (_mouseDrag)
            {
                _dragStartPos = Input.mousePosition;
                _dragPrevPos = _dragStartPos;

                PushStack();
            }
        }
    }

    /// <summary>
    /// Showing applies the same scale as Update at once and activates handles by mode. In Pivot
    /// mode, Global hides everything and Local shows only the y ring. Hiding deactivates all
    /// handles and clears every selection.
    /// </summary>
    public bool visible
    {
        get
        {
            return _visible;
        }
        set
        {
            _visible = value;

            if (_visible)
            {
                float distance = Mathf.Abs(Vector3.Distance((GUIMainBase.Instance as GUIMain2013)._3Dcamera.transform.position, transform.position));
                transform.localScale = new Vector3(1f, 1f, 1f) * (distance / ratioViewSize);

                switch (_mode)
                {
                    case Mode.Translate:    // Translate mode
                        pivot.SetActive(true);
                        SetTranslateActive(true);
                        SetRotateActive(false);
                        break;

                    case Mode.Rotate:       // Rotate mode
                        pivot.SetActive(true);
                        SetTranslateActive(false);
                        SetRotateActive(true);
                        break;

                    case Mode.Pivot:        // Pivot mode
                        if (_coordinate == Coordinate.Global)
                        {
                            pivot.SetActive(false);
                            SetTranslateActive(false);
                            SetRotateActive(false);
                        }
                        else
                        {
                            pivot.SetActive(true);
                            SetTranslateActive(false);
                            x_Rotate.gameObject.SetActive(false);
                            y_Rotate.gameObject.SetActive(true);
                            z_Rotate.gameObject.SetActive(false);
                        }
                        break;
                }
            }
            else
            {
                pivot.SetActive(false);
                SetTranslateActive(false);
                SetRotateActive(false);

                x_Translate.selected = false;
                y_Translate.selected = false;
                z_Translate.selected = false;
                xy_Translate.selected = false;
                yz_Translate.selected = false;
                zx_Translate.selected = false;

                x_Rotate.selected = false;
                y_Rotate.selected = false;
                z_Rotate.selected = false;
            }

        }
    }


    /// <summary>
    /// Toggles all six translate handles, plane handles included.
    /// </summary>
    private void SetTranslateActive(bool active)
    {
        x_Translate.gameObject.SetActive(active);
        y_Translate.gameObject.SetActive(active);
        z_Translate.gameObject.SetActive(active);
        xy_Translate.gameObject.SetActive(active);
        yz_Translate.gameObject.SetActive(active);
        zx_Translate.gameObject.SetActive(active);
    }

    // 이동 가능한 물체 수
    public int MovableObjectCount
    {
        get { return _movableObjects.Count; }
    }

    // 이동 가능한 물체 리스트
    public System.Collections.ArrayList MovableObject
    {
        // Returns the internal list itself rather than a copy, so callers see later changes to the
        // selection.
        get { return _movableObjects; }
    }

    // 물체 하나가 있을 경우만 동작
    public Vector3 xAxis
    {
        get
        {
            return transform.right;
        }
    }

    public Vector3 yAxis
    {
        get
        {
            return transform.up;
        }
    }

    public Vector3 zAxis
    {
        get
        {
            return transform.forward;
        }
    }

    public Coordinate coordinate
    {
        get
        {
            return _coordinate;
        }
        // Outside Pivot mode, Global resets the gizmo to world axes. Local copies the selected
        // object's rotation only when exactly one object is selected and otherwise leaves the
        // rotation as it was. In Pivot mode only the pivot root and y ring are toggled, with Local
        // following the visible flag.
        set
        {
            _coordinate = value;
            switch (_coordinate)
            {
                case Coordinate.Global:      // global coordinate
                    if (_mode == Mode.Pivot)
                    {
                        pivot.SetActive(false);
                        y_Rotate.gameObject.SetActive(false);
                    }
                    else
                    {
                        transform.rotation = Quaternion.identity;
                    }
                    break;

                case Coordinate.Local:      // local coordinate
                    if (_mode == Mode.Pivot)
                    {
                        pivot.SetActive(_visible);
                        y_Rotate.gameObject.SetActive(_visible);
                    }
                    else
                    {
                        // 하나의 물체만 선택했을 경우만 적용
                        if (_movableObjects.Count != 1)
                        {
                            return;
                        }
                        BaseObject bo = (BaseObject)_movableObjects[0];
                        transform.rotation = bo.transform.rotation;
                    }
                    break;
            }
        }
    }

    public Mode mode
    {
        get
        {
            return _mode;
        }
        // Handle activity follows pivot.activeInHierarchy, so a hidden gizmo stays hidden after a
        // mode change. The pivot root is deactivated here only in Pivot mode with Global
        // coordinates, and _mode is assigned after the switch.
        set
        {
            switch (value)
            {
                case Mode.Translate: // Translate mode
                    SetTranslateActive(pivot.activeInHierarchy);
                    SetRotateActive(false);
                    break;


                case Mode.Rotate: // Rotate mode
                    SetTranslateActive(false);
                    SetRotateActive(pivot.activeInHierarchy);
                    break;


                case Mode.Pivot: // Pivot mode
                    SetTranslateActive(false);
                    x_Rotate.gameObject.SetActive(false);
                    if (_coordinate == Coordinate.Global)
                    {
                        pivot.SetActive(false);
                        y_Rotate.gameObject.SetActive(false);
                    }
                    else
                    {
                        y_Rotate.gameObject.SetActive(pivot.activeInHierarchy);
                    }
                    z_Rotate.gameObject.SetActive(false);
                    break;
            }

            _mode = value;
        }
    }

    private void SetRotateActive(bool active)
    {
        x_Rotate.gameObject.SetActive(active);
        y_Rotate.gameObject.SetActive(active);
        z_Rotate.gameObject.SetActive(active);
    }

    // 선택한 객채로 이동한다.
    public void Refresh()
    {
        // An empty selection returns early, which also avoids dividing by a zero count below.
        if( _movableObjects.Count == 0 )
        {
            return;
        }

        // PIVOT 모드
        if( _mode == Mode.Pivot )
        {
            // Applying FromToRotation on the left turns the gizmo by the shortest rotation that
            // carries its up onto pivotObject's up.
            transform.rotation = Quaternion.FromToRotation(transform.up, pivotObject.transform.up) * transform.rotation;
            transform.position = pivotObject.transform.position;
        }
        // 다른 경우
        else
        {
            // 선택된 물체의 중심점으로 기즈모 이동
            Vector3 pos = Vector3.zero;

            // Average position of the selection: objects at (0,0,0) and (4,2,0) put the gizmo at
            // (2,1,0). The gizmo's rotation is left unchanged.
            foreach (BaseObject bo in _movableObjects)
            {
                pos += bo.transform.position;
            }

            pos /= _movableObjects.Count;
            transform.position = pos;
        }
    }

    // 선택한 물체 추가
    public void AddObject(BaseObject bo, bool add)
    {
        // Null or already selected objects are ignored and the history is left intact. Otherwise
        // the history is cleared, since its snapshots pair entries with the old selection, and add
        // false replaces the selection instead of extending it.
        if (bo == null)
        {
            return;
        }

        int index = _movableObjects.IndexOf(bo);
        if (index >= 0)
        {
            return;
        }

        _movableObjectsHistory.Clear();

        if (add == false)
        {
            _movableObjects.Clear();
        }
        _movableObjects.Add(bo);

        // Forces Translate mode and world axes. The mode setter may run while the pivot is
        // inactive, so visible is set after Refresh to activate the handles for the new mode at
        // the new position.
        mode = Mode.Translate;
        coordinate = Coordinate.Global;
        Refresh();

        visible = true;

        // The slider angle restarts at 0 for the new selection.
        _prevAngle = 0f;
    }

    public void ClearObject()
    {
        _movableObjects.Clear();
        _movableObjectsHistory.Clear();
        // Hiding also deselects every handle.
        visible = false;
    }

    /// <summary>
    /// Asks each selected object to save its current transform. MouseDragMove, ResetRotation and
    /// RotateOffset do not do this themselves, while Undo does it per object.
    /// </summary>
    public void SaveTransform()
    {
        foreach (BaseObject bo in _movableObjects)
        {
            bo.SaveTransform();
        }
    }
}
