/*
 * Applies the color effect style named in styleName to this object through the color effect
 * library when refreshed.
 */
using UnityEngine;
using System.Xml.Serialization;

public class ColorEffectSkin : StyleBase<ButtonSkin>
{
    public override void Refresh()
    {
        ColorEffectLibrary.Instance.SetStyleByName(styleName, gameObject);
    }
}
