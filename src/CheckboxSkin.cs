using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// Applies the named checkbox style to this object on Refresh.
/// </summary>
public class CheckboxSkin : StyleBase<CheckboxSkin>
{
    public override void Refresh()
    {
        CheckboxLibrary.Instance.SetStyleByName(styleName, gameObject);
    }
}
