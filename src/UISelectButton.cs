/*
 * Cycles a selection state on click. Releasing the left button toggles between Selected1 and
 * Deselected, and releasing the right button toggles between Selected2 and Deselected. onSelect
 * then receives the resulting state.
 */
using System;
using UnityEngine;

// 상태변경버튼 : 클릭하면 계속해서 상태가 바뀜
public class UISelectButton : UICommonButton
{
    public System.Action<SelectedState> onSelect;

	protected override void OnClick()
    {
        base.OnClick();
    	if (UnityEngine.Input.GetMouseButtonUp (0)) 
        {
			if (SelectedState == SelectedState.Selected1) {
				SelectedState = SelectedState.Deselected;
			} else {
				SelectedState = SelectedState.Selected1;
			}
		} else if (UnityEngine.Input.GetMouseButtonUp (1)) {
			if (SelectedState == SelectedState.Selected2) {
				SelectedState = SelectedState.Deselected;
			} else {
				SelectedState = SelectedState.Selected2;
			}
		}

        if (onSelect != null) onSelect(SelectedState);
    }

    /// <summary>
    /// Skips base handling, so hovering never changes the event state or the colors.
    /// </summary>
    protected override void OnHover(bool hovered)
    {
        // do nothing.
    }
}
