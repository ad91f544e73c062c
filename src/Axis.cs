/*
 * Declares shared enums and float-callback delegates for button, enable and selection states,
 * input event and modifier masks, load options, command names and motor resolutions.
 */
using UnityEngine;

public enum ButtonState
{
    Idle, MouseOvered, Pressed
}

public delegate void ControlValueEvent(float value);

public enum EnableState
{
    Enabled, Disabled
}

[System.Flags]
public enum EventMask
{
    /// <summary>
    /// Each single event owns one bit, and each combined member is the OR of those bits, e.g.
    /// Hover_Drag = 1 | 8 = 9.
    /// </summary>
    None = 0,
    Hover = 1,
    Press = 2,
    Scroll = 4,
    Drag = 8,

    Hover_Press = 3,
    Hover_Scroll = 5,
    Hover_Drag = 9,
    Press_Scroll = 6,
    Press_Drag = 10,
    Scroll_Drag = 12,

    Hover_Press_Scroll = 7,
    Press_Scroll_Drag = 14,
    Scroll_Drag_Hover = 13,
    All = 15    
}

[System.Flags]
public enum KeyCombine {
    /// <summary>
    /// The single keys use decimal 1, 10 and 100, whose bits don't overlap, so each combined member
    /// equals their OR, e.g. 10 | 100 = 110.
    /// </summary>
    None = 0,
    Alt = 1,
    Ctrl = 10,
    Shift = 100,

    Alt_Ctrl = 11,
    Alt_Shift = 101,
    Ctrl_Shift = 110,
    Alt_Ctrl_Shift = 111
}

public enum KeyOption
{
    None, Down, Press, Up
}

public enum LoadOption {
    Graphic, Design, Skeleton, Full
}

public enum MethodName
{
    NewFile,
    OpenFile,
    SaveFile,
    SaveAsFile,
    Gallery,
    Option,
    Help,
    About,
    Quit,
    Info,
    AddPart,
    ChangePart,
    Delete,
    Copy,
    Attach,
    Move,
    CenterToOrigin,
    LookAtThis,
    Undo,
    Redo,
    Import,
    Export,
    Hide,
    Grouping,
    Ungrouping,
    GroupEdit,
    AddEvent,
    AddMoveEvent,
    AddHideEvent,
    InsertMoveEvent,
    InsertHideEvent,
    SaveEvent,
    LoadEvent,
    DeleteEvent,
    DeleteAllEvent,
    ResetEvent,
    LookAtOrigin,
    ViewAlignPrev,
    ViewAlignNext,
    EditEvent,
    ExitEventEdit,
    SaveView,
    PrevSlide,
    PlaySlide,
    StopSlide,
    NextSlide,
    ExportPlay,
    TransformToWorld,
    TransformToLocal,
    MakeHistory,    
    /// <summary>
    /// None comes last, so its integer value equals the number of commands listed before it.
    /// </summary>
    None
}

public enum MotorResolution
{
    /// <summary>
    /// Each value is two raised to the named bit count, e.g. 0x400 = 1024.
    /// </summary>
    Bits12 = 0x1000,
    Bits11 = 0x800,
    Bits10 = 0x400,
    Bits9 = 0x200
}

public enum SelectedState
{
    Deselected, Selected1, Selected2
}

public enum SelectionType
{
    Event, ToEditEvent, EventEdited,
    SinglePart, MultiPart, Group,
    SingleFixer, MultiFixer, SingleCable, MultiCable,
    SingleHole, MultiHole, SinglePort, MultiPort,
    None
}
