using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Window that spins one or two objects while it is open. Awake ties the open and close events to a
/// flag and starts a coroutine that runs every frame. While the flag is set, the coroutine rotates
/// spinner by speed and spinner2 by speed2 each frame.
/// </summary>
public class UIProgressWindow : Window
{
    public UILabel contentLabel;

    public GameObject spinner;
    public GameObject spinner2;

    bool _isSpinning;
    public float speed = 5;
    public float speed2 = -5;

    protected override void Awake()
    {
        base.Awake();

        onOpen += _StartProgress;
        onClose += _StopProgress;

        StartCoroutine(_Spin());
    }

    void _StartProgress()
    {
        _isSpinning = true;
    }

    void _StopProgress()
    {
        _isSpinning = false;
    }

    IEnumerator _Spin()
    {
        while (true)
        {
            if(_isSpinning)
            {
                // Vector3.back is (0,0,-1), so speed 5 takes 5 degrees off the z angle each frame,
                // while speed2 of -5 adds 5, turning the two spinners opposite ways.
                spinner.transform.localEulerAngles += Vector3.back * speed;

                if (spinner2 != null)
                {
                    spinner2.transform.localEulerAngles += Vector3.back * speed2;
                }
            }

            yield return null;
        }
    }
}
