using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// UISprite에 대해 런타임 시 
/// 스킨을 적용합니다.
/// </summary>
public class SpriteSkin : StyleBase<ButtonSkin>
{
    public override void Refresh()
    {
        SpriteLibrary.Instance.SetStyleByName(styleName, gameObject);
    }
}
