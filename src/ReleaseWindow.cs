/*
 * A window that, on Awake, copies an assigned text asset's whole text into its viewer's label.
 */
using UnityEngine;
public class ReleaseWindow : Window
{
    public TextAsset asset;
    public UITextViewer viewer;

    protected override void Awake()
    {
        base.Awake();
        if (asset != null)
        {
            viewer.label.text = asset.text;
        }
    }
}
