/*
 * Reads and writes a checkbox style made of a background sprite, a checkmark sprite and a label
 * text style. GetStyle reads a prefab or widget into a CheckboxStyle, and SetStyle pushes each
 * part through the sprite and text library singletons. Both methods expect direct children named
 * "Background" and "Label", and a checkbox component whose checkSprite is set.
 */
using UnityEngine;

public class CheckboxLibrary : LibraryBase<CheckboxLibrary>
{
    protected override StyleData FindStyle(string styleName)
    {
        GameObject prefab = _FindPrefab(styleName);

        if (prefab == null)
        {
            return null;
        }

        return GetStyle(prefab.transform);
    }

    public override StyleData GetStyle(Component widget)
    {
        UICheckbox checkbox = widget.GetComponent<UICheckbox>();

        UISprite bgSprite =  widget.transform.FindChild("Background").GetComponent<UISprite>();

        // The checkmark comes from the checkbox's own reference, so it can sit anywhere in the
        // hierarchy, unlike the two named children.
        UISprite markSprite = checkbox.checkSprite;

        UILabel label = widget.transform.FindChild("Label").GetComponent<UILabel>();

        CheckboxStyle toret = new CheckboxStyle
        {
            backgroundStyle = SpriteLibrary.Instance.GetStyle(bgSprite) as SpriteStyle,
            checkmarkStyle = SpriteLibrary.Instance.GetStyle(markSprite) as SpriteStyle,
            textStyle = TextLibrary.Instance.GetStyle(label) as TextStyle
        };

        return toret;
    }

    public override void SetStyle(StyleData style, GameObject targetObject)
    {
        UICheckbox checkbox = targetObject.GetComponent<UICheckbox>();

        UISprite bgSprite = targetObject.transform.FindChild("Background").GetComponent<UISprite>();

        UISprite markSprite = checkbox.checkSprite;

        UILabel label = targetObject.transform.FindChild("Label").GetComponent<UILabel>();

        var checkboxData = style as CheckboxStyle;

        TextLibrary.Instance.SetStyle(checkboxData.textStyle, label.gameObject);

        // The sprite library is used twice, once for the background and once for the checkmark,
        // each time on its own object.
        SpriteLibrary.Instance.SetStyle(checkboxData.backgroundStyle, bgSprite.gameObject);

        SpriteLibrary.Instance.SetStyle(checkboxData.checkmarkStyle, markSprite.gameObject);
    }
}
