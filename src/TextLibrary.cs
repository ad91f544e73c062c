using UnityEngine;

public class TextLibrary : LibraryBase<TextLibrary>
{
    /// <summary>
    /// The referenced prefab must carry a UILabel.
    /// </summary>
    protected override StyleData FindStyle(string styleName)
    {
        GameObject prefab = _FindPrefab(styleName);

        if (prefab == null)
        {
            return null;
        }

        UILabel label = prefab.GetComponent<UILabel>();

        return GetStyle(label);
    }

    /// <summary>
    /// The widget must itself be a UILabel. The rotation is the label's local rotation.
    /// </summary>
    public override StyleData GetStyle(Component widget)
    {
        UILabel label = widget as UILabel;

        TextStyle toret = new TextStyle
        {
            color = label.color,
            effectColor = label.effectColor,
            effectType = label.effectStyle,
            effectDistance = label.effectDistance,
            rotation = label.transform.localRotation
        };

        return toret;
    }

    /// <summary>
    /// The style must be a TextStyle, and the target must have a UILabel.
    /// </summary>
    public override void SetStyle(StyleData style, GameObject targetObject)
    {
        UILabel label = targetObject.GetComponent<UILabel>();

        var textData = style as TextStyle;

        label.color = textData.color;

        label.effectColor = textData.effectColor;

        label.effectStyle = textData.effectType;

        label.effectDistance = textData.effectDistance;

        label.transform.localRotation = textData.rotation;
    }
}
