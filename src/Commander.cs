/*
 * Abstract Unity component that turns NGUI input and lifecycle events into calls to one abstract
 * _Command, fired only for the event chosen by the serialized _trigger. Subclasses supply the
 * action. _started, _highlighted and _lastClickTime carry state between events, and the panel is
 * looked up lazily.
 */
using System;
using UnityEngine;
public abstract class Commander : MonoBehaviour
{
    [Serializable]
    public class CommandOption
    {
        public GameObject target;
        public string functionName;
    }

    public enum Trigger
    {
        OnClick,
        OnMouseOver,
        OnMouseOut,
        OnPress,
        OnRelease,
        OnDoubleClick,
        OnThrow,
        OnDrop,
        OnEnable,
        OnDisable,
        OnScrollUp,
        OnScrollDown
    }
    [SerializeField]
    protected Trigger _trigger;
    bool _started = false;
    bool _highlighted = false;
    UIPanel _panel = null;
    protected UIPanel _Panel {
        // Repeats the lookup from this transform while it is null, then reuses the cached result.
        get{ if(_panel == null) _panel = UIPanel.Find(this.transform); return _panel; }
    }
    float _lastClickTime = 0;
    protected virtual void Awake()
    {}
    protected virtual void Start()
    {
        _started = true;
    }
    protected void OnEnable()
    {
        // Refreshes hover state after re-enabling, but only once Start has run and the object was
        // highlighted before.
        if(_started && _highlighted) OnHover(UICamera.IsHighlighted(gameObject));
        if(_trigger == Trigger.OnEnable) _Command();
    }
    protected void OnDisable()
    {
        if(_trigger == Trigger.OnDisable) _Command();
    }
    protected void OnHover(bool isOver)
    {
        if(enabled)
        {
            // && binds tighter than ||, so either pair fires: entering with OnMouseOver or leaving
            // with OnMouseOut.
            if(isOver && _trigger == Trigger.OnMouseOver || !isOver && _trigger == Trigger.OnMouseOut)
                _Command();
            _highlighted = isOver;
        }
    }
    protected void OnPress(bool isPressed)
    {
        if(enabled)
        {
            if(isPressed)
            {
                if(_trigger == Trigger.OnPress) _Command();
            }
            else
            {
                if(_trigger == Trigger.OnRelease) _Command();
                if(_Panel == null) return;
                // On release, only the throw and drop triggers go on to the panel bounds check.
                if(_trigger != Trigger.OnThrow && _trigger != Trigger.OnDrop) return;
                var relativeWidgetBounds = NGUIMath.CalculateRelativeWidgetBounds(_panel.cachedTransform, transform);
                var constrainOffset = _panel.CalculateConstrainOffset(relativeWidgetBounds.min, relativeWidgetBounds.max);
                var boxCollider = collider as BoxCollider;
                var size = boxCollider.size * 0.6f;
                // Throws when the panel's vertical constrain offset exceeds 60% of the collider
                // height: height 100 gives a limit of 60, so offset 80 throws and 40 drops.
                if(Mathf.Abs(constrainOffset.y) > size.y){ if(_trigger == Trigger.OnThrow) _Command(); }
                else if(_trigger == Trigger.OnDrop) _Command();
            }
        }
    }
    protected void OnClick()
    {
        if(enabled && _trigger == Trigger.OnClick)
            _Command();
        // Two clicks within 0.35 s count as a double click, and the first click still runs OnClick
        // handling.
        if(Time.time - _lastClickTime < 0.35f)
            OnDoubleClick2();
        _lastClickTime = Time.time;
    }
    protected void OnDoubleClick2()
    {
        if(enabled && _trigger == Trigger.OnDoubleClick)
            _Command();
    }
    protected void OnScroll(float delta)
    {
        if(enabled)
        {
            // Fires once per whole 0.1 of delta, truncated: 0.25 gives 2 commands and 0.05 gives
            // none.
            if(delta > 0f && _trigger == Trigger.OnScrollUp)
                for(int i = 0, im = (int)(delta / 0.1f); i < im; ++i) _Command();
            else if(delta < 0f && _trigger == Trigger.OnScrollDown)
                for(int i = 0, im = (int)(delta / -0.1f); i < im; ++i) _Command();
        }
    }
    protected abstract void _Command();
}
