/*
 * Base for skin components that apply a named style. Setting refeshNow, in the editor or at run
 * time, makes the next Update clear the flag and call Refresh once.
 */
using UnityEngine;
using System.Xml.Serialization;

[ExecuteInEditMode]
public abstract class StyleBase<T> : MonoBehaviour where T : StyleBase<T>
{
    public bool refeshNow;

    public string styleName;

    protected void Awake()
    {
        OnAwake();
    }

    protected void Start()
    {
        OnStart();
    }

    protected void Update()
    {
        if (refeshNow)
        {
            refeshNow = false;

            Refresh();
        }
    }

    protected virtual void OnAwake()
    {
    }
    protected virtual void OnStart()
    {
    }

    public abstract void Refresh();
}
