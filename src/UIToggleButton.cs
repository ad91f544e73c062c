/*
 * A toggle button whose checked state is stored as the selection state: Selected2 means checked
 * and Selected1 means unchecked. Setting IsChecked repaints the button and raises onCheck unless
 * IgnoreCallback is set. With autoChangeState, a click on an enabled button flips it. In play
 * mode, each repaint shows one set of shapes by restoring their cached scales and hides the other
 * set by scaling it to hideSizeVector.
 */
using UnityEngine;
using System;

/// <summary>
/// 버튼
/// </summary> 
public class UIToggleButton : UIStateButton
{
    public System.Action<bool> onCheck;

    public bool autoChangeState;
    public GameObject[] onStateShapes;
    public GameObject[] offStateShapes;
    public Vector3[] cacheOnShapeScales;
    public Vector3[] cacheOffShapeScales;

    public bool IsChecked {
        get {
            return SelectedState == SelectedState.Selected2;
        }
        set {
            if( value )
                SelectedState = SelectedState.Selected2;
            else
                SelectedState = SelectedState.Selected1;

            if( this.IgnoreCallback ) return;
            if( this.onCheck != null ) this.onCheck( value );
        }
    }

    public override void Refresh ()
    {
        base.Refresh();
        // Caches the shapes' current scales, so Refresh must run while every shape is at its
        // visible scale; otherwise a hidden scale would be restored later.
        cacheOnShapeScales = new Vector3[onStateShapes.Length];
        cacheOffShapeScales = new Vector3[offStateShapes.Length];
        for (int i = 0, imax = onStateShapes.Length; i < imax; i++)
        {
            cacheOnShapeScales[i] = onStateShapes[i].transform.localScale;
        }
        for (int i = 0, imax = offStateShapes.Length; i < imax; i++)
        {
            cacheOffShapeScales[i] = offStateShapes[i].transform.localScale;
        }
        // A Deselected button is promoted to unchecked, since only Selected1 and Selected2 drive
        // the shapes.
        if (SelectedState == SelectedState.Deselected)
        {
            SelectedState = SelectedState.Selected1;
        }
        _UpdateToggleShape();
    }

    protected override void OnStart ()
    {
        base.OnStart ();
        _UpdateToggleShape();
    }

    protected override void OnHover(bool hovered)
    {
        base.OnHover(hovered);
        if (hovered)
        {
            EventState = ButtonState.MouseOvered;
        }
        else
        {
            EventState = ButtonState.Idle;
        }

    }

    protected override void OnClick()
    {
        base.OnClick();
        // A disabled toggle, or one without autoChangeState, keeps its state on click.
        if (EnabledState == EnableState.Enabled && autoChangeState)
        {
            IsChecked = !IsChecked;
        }
    }

    /// <summary>
    /// Determines all shapes state
    /// </summary>
    protected override void _UpdateShape()
    {
        base._UpdateShape();
        _UpdateToggleShape();
    }

    void _UpdateToggleShape()
    {
        // Shape scales change only in play mode, so repaints in the editor leave the authored
        // scales alone.
        if (!Application.isPlaying)
        {
            return;
        }
        // The cached scale arrays must be as long as the shape arrays, which Refresh ensures;
        // Deselected changes neither set.
        if (SelectedState == SelectedState.Selected2)
        {
            for (int i = 0, imax = onStateShapes.Length; i < imax; i++)
            {
                onStateShapes[i].transform.localScale = cacheOnShapeScales[i];
            }
            for (int i = 0, imax = offStateShapes.Length; i < imax; i++)
            {
                offStateShapes[i].transform.localScale = hideSizeVector;
            }
        }
        else if (SelectedState == SelectedState.Selected1)
        {
            for (int i = 0, imax = onStateShapes.Length; i < imax; i++)
            {
                onStateShapes[i].transform.localScale = hideSizeVector;
            }
            for (int i = 0, imax = offStateShapes.Length; i < imax; i++)
            {
                offStateShapes[i].transform.localScale = cacheOffShapeScales[i];
            }
        }
    }
}
