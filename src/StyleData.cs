/*
 * Plain data classes for each kind of style, with button and checkbox styles nesting sprite, text
 * and color effect styles, plus the serializable pairing of a style name with its prefab.
 */
using UnityEngine;
using System.Xml.Serialization;

public class StyleData
{
}

public class TextStyle : StyleData
{
    public Color color;
    public Color effectColor;

    public UILabel.Effect effectType;
    public Vector2 effectDistance;

    public Quaternion rotation;
}

public class SpriteStyle : StyleData
{
    public string spriteName;
    public Color color;
}

public class ColorEffectStyle : StyleData
{
    public Color color;
    public Color hover;
    public Color pressed;
}

public class ButtonStyle : StyleData
{
    public TextStyle textStyle;    
    public SpriteStyle backgroundStyle;
    public ColorEffectStyle colorEffectStyle;
}

public class CheckboxStyle : StyleData
{
    public TextStyle textStyle;
    public SpriteStyle backgroundStyle;
    public SpriteStyle checkmarkStyle;
}

[System.Serializable]
public class StyleRef
{
    /// <summary>
    /// This is the key that libraries match a requested style name against, and the key that
    /// LibraryBase.Sort orders by.
    /// </summary>
    public string nameKey;
    public GameObject buttonPrefab;
}
