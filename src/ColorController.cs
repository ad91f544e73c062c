/*
 * Paints the UIWidget on the same object with the color ColorLibrary returns for the current key.
 * SetColorKey and SetSkinColor store a key and repaint at once. Outside play mode, Update repaints
 * whenever the serialized key differs from the last applied one, so edits made in the inspector
 * show up.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ColorController : MonoBehaviour
{
    private UIWidget _widget = null;
    protected UIWidget _Widget
    {
        get
        {
            // Finds the widget on first use and keeps the reference for later reads.
            if (_widget == null)
            {
                _widget = GetComponent<UIWidget>();
            }
            return _widget;
        }
    }

    [SerializeField] protected string _colorKey = string.Empty;
    [SerializeField, HideInInspector] private string _prevColorKey = string.Empty;

    void Refresh()
    {
        ForceUpdate();   
    }

    void Update()
    {
        if (Application.isPlaying) return;
        if (!_colorKey.Equals(_prevColorKey))
        {
            ForceUpdate();
        }
    }

    public void SetColorKey(string key)
    {
        _colorKey = key;
        ForceUpdate();
    }

    public void SetSkinColor(string key, int idx)
    {
        SetColorKey(ColorLibrary.Instance.FindKey(key, idx));
    }

    public virtual void ForceUpdate()
    {
        UIWidget widget = _Widget;
        widget.color = ColorLibrary.Instance.Find(_colorKey);
        _prevColorKey = _colorKey;
    }
}
