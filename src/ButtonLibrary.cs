/*
 * Reads and writes a composite button style made of three parts: a color effect, a background
 * sprite and a label text style. FindStyle looks up the prefab registered under a style name and
 * reads it through GetStyle. SetStyle hands each part to the matching library singleton, so the
 * prefab and the target object must have the same component layout.
 */
using UnityEngine;

public class ButtonLibrary : LibraryBase<ButtonLibrary>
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
        UIButtonColor button = widget.GetComponent<UIButtonColor>();

        // The background is whatever object the color component tweens, not a named child.
        UISprite bgSprite = button.tweenTarget.GetComponent<UISprite>();

        // Reading needs a direct child named "Label", while SetStyle takes the first label found
        // on the target or anywhere below it.
        UILabel label = widget.transform.FindChild("Label").GetComponent<UILabel>();

        ButtonStyle toret = new ButtonStyle
        {           
            colorEffectStyle = ColorEffectLibrary.Instance.GetStyle(button) as ColorEffectStyle,
            backgroundStyle = SpriteLibrary.Instance.GetStyle(bgSprite) as SpriteStyle,
            textStyle = TextLibrary.Instance.GetStyle(label) as TextStyle
        };

        return toret;
    }

    public override void SetStyle(StyleData style, GameObject targetObject)
    {
        UIButtonColor button = targetObject.GetComponent<UIButtonColor>();

        UISprite bgSprite = button.tweenTarget.GetComponent<UISprite>();

        UILabel label = targetObject.GetComponentInChildren<UILabel>();

        var buttonData = style as ButtonStyle;

        TextLibrary.Instance.SetStyle(buttonData.textStyle, label.gameObject);

        SpriteLibrary.Instance.SetStyle(buttonData.backgroundStyle, bgSprite.gameObject);

        ColorEffectLibrary.Instance.SetStyle(buttonData.colorEffectStyle, button.gameObject);        
    }
    
}
