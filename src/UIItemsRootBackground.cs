/*
 * Forwards input on the background area to the linked items root control: a press stops scrolling
 * and takes key focus, hover takes hover focus, and a wheel scroll scrolls the list unless
 * GUIMainBase.IsPressCtrl is set.
 */
using UnityEngine;

public class UIItemsRootBackground : UIStateButton
{
    public UIItemsRootControl itemsRootControl;

    protected override void OnPress(bool pressed)
    {
        base.OnPress(pressed);
        if (pressed)
        {
			itemsRootControl.StopScrolling();
			itemsRootControl.KeyFocus();
        }
    }

    protected override void OnHover(bool hovered)
    {
        base.OnHover(hovered);
        if (hovered)
        {
            itemsRootControl.HoverFocus();
        }
    }
    
    protected override void OnScroll(float delta)
    {
        base.OnScroll(delta);
		
		if( !GUIMainBase.IsPressCtrl )
		{
			itemsRootControl.Scroll(delta);
		}
    }
    
}
