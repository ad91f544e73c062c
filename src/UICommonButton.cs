/*
 * Mirrors pointer input into the button's event state. Hovering sets MouseOvered, pressing sets
 * Pressed, and leaving or releasing returns to Idle. Each change repaints the button through the
 * EventState setter.
 */
using UnityEngine;

/// <summary>
/// 버튼    
/// </summary>
[ExecuteInEditMode]
public class UICommonButton : UIStateButton
{
    protected override void OnUpdate()
    {
        base.OnUpdate();
    }

    protected override void OnClick()
    {
        base.OnClick();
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

    protected override void OnPress(bool pressed)
    {
        base.OnPress(pressed);
        if (pressed)
        {
            EventState = ButtonState.Pressed;
        }
        else
        {
            EventState = ButtonState.Idle;
        }
    }
	
	
}
