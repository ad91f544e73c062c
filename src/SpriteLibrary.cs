/*
 * Copies a sprite's name and color into a SpriteStyle and back. FindStyle reads the sprite on the
 * registered prefab's root object. SetStyle expects the sprite component on the target object
 * itself, which is how the button and checkbox libraries pass it.
 */
using UnityEngine;

public class SpriteLibrary : LibraryBase<SpriteLibrary>
{
    protected override StyleData FindStyle(string styleName)
    {
        GameObject prefab = _FindPrefab(styleName);

        if(prefab == null)
        {
            return null;
        }

        UISprite sprite = prefab.GetComponent<UISprite>();

        return GetStyle(sprite);
    }

    public override StyleData GetStyle(Component widget)
    {
        UISprite sprite = widget as UISprite;

        SpriteStyle toret = new SpriteStyle
        {
            spriteName = sprite.spriteName, color = sprite.color
        };

        return toret;
    }

    public override void SetStyle(StyleData style, GameObject targetObject)
    {
        UISprite sprite = targetObject.GetComponent<UISprite>();

        var spriteData = style as SpriteStyle;

        sprite.spriteName = spriteData.spriteName;

        sprite.color = spriteData.color;
    }
}
