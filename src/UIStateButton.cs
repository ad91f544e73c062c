/*
 * Keeps three separate states, pointer event, enabled and selected, and recolors itself whenever
 * any one is set. Each setter calls _UpdateShape, which picks one color for the main
 * ColorController and one for every label ColorController. A disabled button uses its disable
 * keys. Otherwise hover and press override the selection, and an idle button shows Selected1,
 * Selected2 or plain enable colors. Clicks also record touch positions, so a double-click fires
 * only when both clicks land close together.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 버튼    
/// </summary>
[ExecuteInEditMode]
public abstract class UIStateButton : UIButtonBase
{
    /// <summary>
    /// A negative value makes clicks call PlaySound with the button itself; any other value is
    /// passed on as the sound index.
    /// </summary>
    public int audioIndex = -1;

    /// <summary>
    /// A non-empty skin name switches coloring from the fixed keys below to skin lookups by index:
    /// 0 disabled, 1 idle, 2 hover, 3 press, 4 Selected1, 5 Selected2.
    /// </summary>
    public string skinColor = string.Empty;
    public string labelSkinColor = string.Empty;

    // assign controller
    public ColorController colorController;
    // Using on shape only E.g. Text
    public List<ColorController> labelColorControllers;
    public UILabel label;

    public string colorKeyDisable = "button disable01";
    public string colorKeyEnable = "button enable01";
    public string colorKeyHover = "button hover01";
    public string colorKeyPress = "button press01";
    public string colorKeySelectL = "button selectL01";
    public string colorKeySelectR = "button selectR01";

    /// <summary>
    /// Without a label skin name, labels switch only between these two keys; hover, press and
    /// selection do not change them.
    /// </summary>
    public string labelColorKeyDisable = "dim01";
    public string labelColorKeyEnable = "white";

    /// <summary>
    /// Holds at most the two latest click positions, which are the pair OnDoubleClick compares.
    /// </summary>
    private Queue<Vector2> _clickQueue = new Queue<Vector2>();

    /// <summary>
    /// Lets callers change state without raising callbacks, as UIToggleButton.IsChecked does.
    /// </summary>
    public bool IgnoreCallback { get; set; }

    [SerializeField]
    ButtonState _eventState;
    /// <summary>
    /// Each state setter repaints at once, even when the value is unchanged, so assigning the
    /// current state re-applies the colors.
    /// </summary>
    public ButtonState EventState
    {
        get
        {
            return _eventState;
        }
        set
        {
            _eventState = value;
            _UpdateShape();
        }
    }

    [SerializeField]
    EnableState _enableState;
    protected EnableState EnabledState
    {
        get
        {
            return _enableState;
        }
        set
        {
            _enableState = value;
            _UpdateShape();
        }
    }

    [SerializeField]
    SelectedState _focusState;
    public SelectedState SelectedState
    {
        get { return _focusState; }
        set
        {
            _focusState = value;
            _UpdateShape(); 
        }
    }

    /// <summary>
    /// Maps true to Enabled and false to Disabled. A disabled button still tracks hover and press,
    /// but _UpdateShape ignores them until it is enabled again.
    /// </summary>
    public bool IsEnabled
    {
        get
        {
            return EnabledState == EnableState.Enabled;
        }
        set
        {
            EnabledState = value ? EnableState.Enabled : EnableState.Disabled;
        }
    }

    protected bool _UseSkinColor
    {
        get
        {
            return !string.IsNullOrEmpty(skinColor);
        }
    }

    protected bool _UseLabelSkinColor
    {
        get
        {
            return !string.IsNullOrEmpty(labelSkinColor);
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Resets to Idle so the button does not come back showing hover or press colors; the check
        // skips a repaint when it is already idle.
        if (EventState != ButtonState.Idle)
        {
            // force idle to button state
            EventState = ButtonState.Idle;
        }
    }

    protected override void OnClick()
    {
        base.OnClick();
        // Positions are queued before the enabled check, so clicks on a disabled button still
        // count toward the pair. A third click drops the oldest, which keeps the last two.
        _clickQueue.Enqueue(ScreenResolution.LastTouchPosition);
        if (_clickQueue.Count > 2)
        {
            _clickQueue.Dequeue();
        }

        if (IsEnabled)
        {
            if (audioIndex < 0)
                UIAudioManager.PlaySound(this);
            else
                UIAudioManager.PlaySound(audioIndex);
            if (onClick != null)
            {
                onClick();
            }
        }
    }

    protected override void OnDoubleClick()
    {
        base.OnDoubleClick();
        // Fires only when two clicks are queued and they lie less than 10 units apart; (100, 50)
        // and (106, 58) are exactly 10 apart, so they do not fire. Both entries are removed either
        // way, so the next double-click needs two new clicks.
        if (_clickQueue.Count == 2)
        {
            Vector2 vec0 = _clickQueue.Dequeue();
            Vector2 vec1 = _clickQueue.Dequeue();
            float distance = Vector2.Distance(vec0, vec1);

            if (distance < 10f)
            {
                if (onDoubleClick != null && IsEnabled)
                {
                    onDoubleClick();
                }
            }
        }
    }

    public override void Refresh()
    {
        base.Refresh();
        // Adds the label's own ColorController to labelColorControllers once, then repaints.
        // labelColorControllers must be non-null when a label with a ColorController is assigned.
        if (label != null)
        {
            ColorController cc = label.GetComponent<ColorController>();
            if (cc != null && !labelColorControllers.Contains(cc))
            {
                labelColorControllers.Add(cc);
            }
        }
        _UpdateShape();
    }

    protected virtual void _UpdateShape()
    {
        // Disabled overrides every other state, so only skin index 0 or the disable keys are used
        // here.
        if (EnabledState == EnableState.Disabled) // off
        {
            if (colorController != null)
            {
                if (_UseSkinColor)
                {
                    colorController.SetSkinColor(skinColor, 0);
                }
                else
                {
                    colorController.SetColorKey(colorKeyDisable);
                }
            }

            if (labelColorControllers != null)
            {
                if (_UseLabelSkinColor)
                {
                    foreach (ColorController lcc in labelColorControllers)
                    {
                        lcc.SetSkinColor(labelSkinColor, 0);
                    }
                }
                else
                {
                    foreach (ColorController lcc in labelColorControllers)
                    {
                        lcc.SetColorKey(labelColorKeyDisable);
                    }
                }
            }
        }
        else  // on
        {
            if (labelColorControllers != null)
            {
                if (_UseLabelSkinColor)
                {
                    // An event state other than MouseOvered, Pressed or Idle leaves the label
                    // colors as they were.
                    if (EventState == ButtonState.MouseOvered)
                    { // hover
                        foreach (ColorController lcc in labelColorControllers)
                        {
                            lcc.SetSkinColor(labelSkinColor, 2);
                        }
                    }
                    else if (EventState == ButtonState.Pressed)
                    { // press
                        foreach (ColorController lcc in labelColorControllers)
                        {
                            lcc.SetSkinColor(labelSkinColor, 3);
                        }
                    }
                    else if (EventState == ButtonState.Idle)
                    { // idle
                        if (SelectedState == SelectedState.Selected1)
                        { // selected01
                            foreach (ColorController lcc in labelColorControllers)
                            {
                                lcc.SetSkinColor(labelSkinColor, 4);
                            }
                        }
                        else if (SelectedState == SelectedState.Selected2)
                        { // selected02
                            foreach (ColorController lcc in labelColorControllers)
                            {
                                lcc.SetSkinColor(labelSkinColor, 5);
                            }
                        }
                        else
                        { // idle
                            foreach (ColorController lcc in labelColorControllers)
                            {
                                lcc.SetSkinColor(labelSkinColor, 1);
                            }
                        }
                    }
                }
                else
                {
                    foreach (ColorController lcc in labelColorControllers)
                    {
                        lcc.SetColorKey(labelColorKeyEnable);
                    }
                }
            }

            if (colorController != null)
            {
                // Hover and press take precedence over selection; for example, a hovered Selected1
                // button shows colorKeyHover, and it shows colorKeySelectL only when idle.
                if (EventState == ButtonState.MouseOvered)
                { // hover
                    if (_UseSkinColor)
                    {
                        colorController.SetSkinColor(skinColor, 2);
                    }
                    else
                    {
                        colorController.SetColorKey(colorKeyHover);
                    }
                }
                else if (EventState == ButtonState.Pressed)
                { // press
                    if (_UseSkinColor)
                    {
                        colorController.SetSkinColor(skinColor, 3);
                    }
                    else
                    {
                        colorController.SetColorKey(colorKeyPress);
                    }
                }
                else if (EventState == ButtonState.Idle)
                { // idle
                    if (SelectedState == SelectedState.Selected1)
                    { // selected01
                        if (_UseSkinColor)
                        {
                            colorController.SetSkinColor(skinColor, 4);
                        }
                        else
                        {
                            colorController.SetColorKey(colorKeySelectL);
                        }
                    }
                    else if (SelectedState == SelectedState.Selected2)
                    { // selected02
                        if (_UseSkinColor)
                        {
                            colorController.SetSkinColor(skinColor, 5);
                        }
                        else
                        {
                            colorController.SetColorKey(colorKeySelectR);
                        }
                    }
                    else
                    { // idle
                        if (_UseSkinColor)
                        {
                            colorController.SetSkinColor(skinColor, 1);
                        }
                        else
                        {
                            colorController.SetColorKey(colorKeyEnable);
                        }
                    }
                }
            }
        }
    }
}
