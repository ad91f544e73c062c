/*
 * Base for buttons that holds the callbacks subclasses raise and turns press events into
 * onPressDown or onPressUp calls. On tooltip requests it shows tooltipText, or clears the tooltip
 * by passing null. Its other input hooks are empty virtuals for subclasses to override.
 */
using UnityEngine;

/// <summary>
/// 버튼    
/// </summary>
[ExecuteInEditMode]
public abstract class UIButtonBase : UIControlBase
{
	public string tooltipText;

    public System.Action onClick, onDoubleClick;
    public System.Action onPressDown, onPressUp;

    protected override void OnAwake()
    {

    }

    protected override void OnStart()
    {

    }

    protected override void OnUpdate()
    {

    }

    protected override void OnLateUpdate()
    {

    }

    protected virtual void OnPress (bool pressed)
	{
        // A press that has no handler for its direction does nothing.
        if (pressed && onPressDown != null) onPressDown();
        if (!pressed && onPressUp != null) onPressUp();
    }

    protected virtual void OnDrag(Vector2 dragAmount)
    {
    }

    protected virtual void OnHover(bool hovered)
    {
    }

    protected virtual void OnScroll(float amount)
    {
    }

    protected virtual void OnClick()
    {
    }

    protected virtual void OnDoubleClick()
    {   
    }

    protected void OnTooltip(bool show)
    {
        if (show)
            UITooltip.ShowText(gameObject, tooltipText);
        else
            UITooltip.ShowText(gameObject, null);
    }
}
