/*
 * Copies a button color component's default, hover and pressed colors into a ColorEffectStyle and
 * back. FindStyle reads them from the component on the registered prefab's root object, and
 * SetStyle writes all three onto the target's component.
 */
using UnityEngine;

public class ColorEffectLibrary : LibraryBase<ColorEffectLibrary>
{
    protected override StyleData FindStyle(string styleName)
    {
        GameObject prefab = _FindPrefab(styleName);

        if (prefab == null)
        {
            return null;
        }

        UIButtonColor button = prefab.GetComponent<UIButtonColor>();

        return GetStyle(button);
    }

    public override StyleData GetStyle(Component widget)
    {
        // The widget must itself be the color component, as the button library passes it; a
        // component of another type casts to null.
        UIButtonColor button = widget as UIButtonColor;

        ColorEffectStyle toret = new ColorEffectStyle
        {
            color = button.defaultColor,
            pressed = button.pressed,
            hover = button.hover
        };

        return toret;
    }

    public override void SetStyle(StyleData style, GameObject targetObject)
    {
        UIButtonColor button = targetObject.GetComponent<UIButtonColor>();

        var colorEffectData = style as ColorEffectStyle;

        button.defaultColor = colorEffectData.color;

        button.pressed = colorEffectData.pressed;

        button.hover = colorEffectData.hover;
    }
}
