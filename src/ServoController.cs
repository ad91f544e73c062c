/*
 * Drives a simulated servo by turning this transform about its local Z axis in proportion to an
 * integer position value. Setting GoalValue clamps the value, rotates by the difference from the
 * present value and records it as the new present value. When fixedBody is false, the parent also
 * turns about this joint. Refresh does the reverse: it reads the current local Z angle back into a
 * value and makes the goal match it.
 */
using UnityEngine;

public class ServoController : MonoBehaviour
{
    public int minValue = 0;
    public float angleRange = 360;
    public float maxSpeed = 60;  //단위 RPM
    public int valueRange = 1024;
    public int centerValue = 512;
    public int maxValue = 1023;
    public bool fixedBody = true;
    private int _goalValue;
    private int _presentValue;

    void Start()
    {

    }
    void Update()
    {
    }

    public int GoalValue
    {
        get
        {
            return _goalValue;
        }
        set
        {
            _goalValue = Mathf.Clamp(value, minValue, maxValue);
            // The value difference is scaled to degrees. With the defaults, moving from 512 to 768
            // gives 256 * 360 / 1024 = 90 degrees.
            float angleDiff = (_goalValue - _presentValue) * angleRange / valueRange;
            transform.Rotate(0, 0, -angleDiff, Space.Self);

            //fixed가 아니면 앞 body 도 회전
            if (!fixedBody)
            {
                transform.parent.transform.RotateAround(transform.position, transform.forward, angleDiff);
            }
            // The present value is updated last, so the next set rotates only by the new
            // difference.
            _presentValue = _goalValue;
        }
    }
    public int PresentValue
    {
        get
        {
            return _presentValue;
        }
    }

    public void Refresh()
    {
        // The angle is negated to match the -angleDiff sign used by the setter. For example, z =
        // 90 gives -256, so the present value becomes 512 - 256 = 256.
        float newValue = -transform.localEulerAngles.z * valueRange / angleRange;
        float rem = newValue % 1;
        // Rounds to the nearest whole value. For example, -3.7 has rem -0.7, and subtracting 0.3
        // gives -4.
        if (rem > -0.5 && rem < 0.5)
        {
            newValue -= rem;
        }
        else
        {
            if (rem >= 0.5)
                newValue += (1 - rem);
            else
                newValue -= (1 + rem);
        }
        _presentValue = centerValue + (int)newValue;
        _goalValue = _presentValue;
    }


}
