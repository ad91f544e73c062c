/*
 * A state button that makes its tab group select it when pressed while enabled.
 */
using UnityEngine;

public class UITabButton2 : UIStateButton
{
	public Window targetWindow;
	public UITabButtonGroup tabGroup;

	protected override void OnPress(bool pressed)
    {
        base.OnPress(pressed);
        
        if( IsEnabled && pressed)
		{
			tabGroup.Tab(this);
		}
    }
}
