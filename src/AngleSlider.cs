/// <summary>
/// Callback type that takes a single float angle and returns nothing.
/// </summary>
public delegate void AngleSliderEvent(float angle);
