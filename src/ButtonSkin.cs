/*
 * Applies the button style named in styleName to this object through the button library whenever
 * it is refreshed.
 */
using UnityEngine;
using System.Xml.Serialization;

public class ButtonSkin : StyleBase<ButtonSkin>
{
    public override void Refresh()
    {
        ButtonLibrary.Instance.SetStyleByName(styleName, gameObject);
    }
}
